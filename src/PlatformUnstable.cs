/*
 * Holds the platform kinematic until the player lands on it. A little over one second later it
 * turns non-kinematic and falls under the gravity that Start already enabled.
 */
using UnityEngine;

public class PlatformUnstable : MonoBehaviour
{
	public bool hasBall;
	public float countTimeToFall;
	
	void Start ()
	{
		rigidbody.isKinematic = true;
		rigidbody.useGravity = true;
	}

	void Update ()
	{
		if(hasBall)
		{
			countTimeToFall += Time.deltaTime;
			// Each new landing resets the count, so the delay runs from the latest touch.
			if(countTimeToFall>1)
			{
				countTimeToFall = 0;
				hasBall = false;
				rigidbody.isKinematic = false;
				rigidbody.WakeUp();
			}
		}
	}
	void OnCollisionEnter (Collision col)
	{
		if(col.transform.tag == "Player")
		{
			hasBall = true;
			countTimeToFall = 0;
		}
	}
}
