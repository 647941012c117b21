/*
 * Rotates the platform by rotateSpeed degrees per second about its local axes and parents a
 * touching player to it, so the player turns with it.
 */
using UnityEngine;

public class PlatformRotate : MonoBehaviour
{
	public Vector3 rotateSpeed = new Vector3(0,90,0);

	void Start ()
	{
	
	}

	void FixedUpdate ()
	{
		transform.Rotate(rotateSpeed*Time.deltaTime,Space.Self);
	}
	void OnCollisionStay (Collision col)
	{
		if(col.transform.tag == "Player")
		{
			col.transform.parent = transform;
		}
	}
	void OnCollisionExit (Collision col)
	{
		if(col.transform.tag == "Player")
		{
			col.transform.parent = null;
		}
	}
}
