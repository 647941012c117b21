/*
 * At Start, finds the object named targetName and makes it the target of every UIButtonMessage on
 * this object, or logs a message if it is missing. GameObject.Find only sees active objects.
 */
using UnityEngine;

public class SetUIButtonMessageTarget : MonoBehaviour
{
	public string targetName="_LevelCenter";
	
	void Start ()
	{
		GameObject targetObject=GameObject.Find(targetName);
		if(targetObject)
		{
			UIButtonMessage[] btns=GetComponents<UIButtonMessage>();
			foreach(UIButtonMessage ui in btns)
			{
				ui.target=targetObject;
			}
		}else
		{
			print ("Cannot find "+targetName+" for "+gameObject.name+"'s button message target");
		}
	}
}
