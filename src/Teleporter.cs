/*
 * Moves a player entering the trigger to one unit above the paired teleporter. The pair is marked
 * unavailable so the arrival does not send the ball back, and it re-enables itself after two
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class Teleporter : MonoBehaviour
{
	public Teleporter relativeTeleporter;
	public bool available = true;
	private float countInactiveTime;
	
	void Start ()
	{
	}

	void Update ()
	{
		if(!available) // can not be teleported into again
		{
			countInactiveTime += Time.deltaTime;
			if(countInactiveTime>2)
			{
				countInactiveTime = 0;
				available = true; // after few seconds, the teleporter will be available
			}
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if(!available)
		{
			return;
		}
		if(col.transform.tag == "Player")
		{
			StartCoroutine(Teleport(col));
		}
	}

	private IEnumerator Teleport(Collider col)
	{
		// Disabling the destination first makes its OnTriggerEnter ignore the arriving ball.
		relativeTeleporter.available = false;
		Rigidbody rb = col.rigidbody;
		rb.position = relativeTeleporter.transform.position+Vector3.up*1;
		// The body is kinematic for one frame around the move and is then woken.
		rb.isKinematic = true;
		yield return null;
		rb.isKinematic = false;
		rb.WakeUp();
	}
}
