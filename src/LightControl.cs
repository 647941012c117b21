/*
 * Keeps the spot light hovering spotLightHeight above the player every frame. SwitchLight turns on
 * exactly one of the directional and spot lights, which Start finds by child name.
 */
using UnityEngine;

public class LightControl : MonoBehaviour
{
	public float spotLightHeight = 2;
	public Light directionalLight,spotLight;
	
	void Start ()
	{
		directionalLight = transform.Find("Directional light").light;
		spotLight = transform.Find("Spot light").light;
	}

	void Update ()
	{
		UpdateSpotLight();
	}

	private void UpdateSpotLight()
	{
		if(!LevelCenter.Instance.player)
		{
			return;
		}
		// An inactive spot light is left where it is until it is turned on again.
		if(!spotLight.gameObject.activeInHierarchy)
		{
			return;
		}
		Vector3 pos = LevelCenter.Instance.player.transform.position;
		pos.y += spotLightHeight;
		spotLight.transform.position = pos;
	}
	private void SwitchLight(bool val)
	{
		if(val)
		{
			directionalLight.gameObject.SetActive(true);
			spotLight.gameObject.SetActive(false);
		}
		else
		{
			directionalLight.gameObject.SetActive(false);
			spotLight.gameObject.SetActive(true);
		}
	}
}
