using UnityEngine;

/// <summary>
/// Sets the checkbox's eventReceiver to the object named targetName; it stays unchanged if that
/// object is absent.
/// </summary>
public class SetUICheckBoxTarget : MonoBehaviour
{
	public string targetName="_LevelCenter";
	
	void Start()
	{
		GameObject _LevelCenter=GameObject.Find(targetName);
		if(_LevelCenter)
		{
			GetComponent<UICheckbox>().eventReceiver=_LevelCenter;	
		}else
		{
			print ("Cannot find "+targetName+" for "+gameObject.name+"'s checkbox eventReceiver");	
		}
	}
}
