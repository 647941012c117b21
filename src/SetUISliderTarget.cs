/*
 * At Start, points this object's UISlider eventReceiver at the object named targetName, or logs a
 * message if it is missing.
 */
using UnityEngine;

public class SetUISliderTarget : MonoBehaviour
{
	public string targetName="_LevelCenter";
	
	void Start()
	{
		GameObject targetObject=GameObject.Find(targetName);
		if(targetObject)
		{
			GetComponent<UISlider>().eventReceiver=targetObject;	
		}else
		{
			print ("Cannot find "+targetName+" for "+gameObject.name+"'s slider eventReceiver");	
		}
	}
}
