/*
 * Spins every child of the first child about its own x axis at rotateSpeed degrees per second. A
 * touching player is pushed along this object's forward axis, scaled by mass so the acceleration
 * is the same for any ball.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformRoller : MonoBehaviour
{
	public float rotateSpeed = 90;
	public float force = 10;
	private List<Transform> rollers;
	
	void Start ()
	{
		rollers = new List<Transform>();
		// Rollers are collected once here, so children added later do not spin.
		foreach(Transform child in transform.GetChild(0))
		{
			rollers.Add(child);
		}
	}

	void FixedUpdate ()
	{
		for(int i=0;i<rollers.Count;i++)
		{
			rollers[i].Rotate(rotateSpeed*Time.deltaTime,0,0,Space.Self);
		}
	}
	void OnCollisionStay (Collision col)
	{
		if(col.transform.tag == "Player")
		{
			Rigidbody rb = col.rigidbody;
			rb.AddForce(transform.forward*force*rb.mass);
		}
	}
}
