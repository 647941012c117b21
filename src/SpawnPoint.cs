/*
 * A static field tracks the active checkpoint. The point marked initial claims it in Awake, and a
 * player entering another point's trigger moves the effects and light over. SpawnPlayer creates
 * the selected ball above the current point, aims the main camera's follow script at it and
 * registers it with the level.
 */
using UnityEngine;
using System.Collections;

public class SpawnPoint : MonoBehaviour
{
	public static SpawnPoint currentSpawnPoint;
	public GameObject fxSpawnPrefab;
	public GameObject fxActive;
	public GameObject fxLight;
	public GameObject player;
	/// <summary>
	/// The spawn is lifted by height: a point at y 3 spawns the ball at 3.5.
	/// </summary>
	public float height = 0.5f;
	public bool initial;

	void Awake ()
	{
		if(initial)
		{
			currentSpawnPoint = this;
		}
		fxSpawnPrefab = Resources.Load<GameObject>("Prefabs/FX/FX_Spawn");
		fxActive = transform.Find("FX_Active").gameObject;
		fxLight = GetComponentInChildren<Light>().gameObject;
		// Every point that is not the current one starts with its effects and light off.
		if(currentSpawnPoint == this)
		{
			SetActive(true);
		}
		else
		{
			SetActive(false);
		}
	}

	void Update ()
	{
	}
	public void SpawnPlayer()
	{
		StartCoroutine(Spawn());
	}

	private IEnumerator Spawn()
	{
		Vector3 pos = transform.position;
		pos.y += height;
		SoundCenter.Instance.PlayRespawn();
		// ballIndex selects the prefab from the database, so it must be a valid index into
		// ballPrefabs.
		player = Instantiate(BallDatabase.Instance.ballPrefabs[GameDataControl.gameData.userData.ballIndex],pos,Quaternion.identity) as GameObject;
		CameraFollow cf = Camera.main.transform.GetComponent<CameraFollow>();
		cf.target = player.transform;
		if(GameDataControl.gameData.settingData.slideCamera) // slide camera
		{
			cf.ResetCamera();
		}
		LevelCenter.Instance.player = player;
		if(fxSpawnPrefab)
		{
			Instantiate(fxSpawnPrefab,pos,Quaternion.identity);
			// This wait is the coroutine's last step; nothing runs after it.
			yield return new WaitForSeconds(0.1f);
		}
	}
	private void SetActive(bool val)
	{
		if(val)
		{
			fxActive.SetActive(true);
			fxLight.SetActive(true);
		}
		else
		{
			fxActive.SetActive(false);
			fxLight.SetActive(false);
		}
	}
	void OnTriggerEnter (Collider col)
	{
		if(col.transform.tag == "Player" && currentSpawnPoint!=this)
		{
			// The previous point is dimmed before this one takes the static field, so only one
			// point shows as active.
			currentSpawnPoint.SetActive(false);
			currentSpawnPoint = this;
			SetActive(true);
		}
	}
}
