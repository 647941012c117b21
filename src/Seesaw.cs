/*
 * Optionally moves the rigidbody's center of mass to a marker, then applies a constant torque of
 * -20 about its local x axis every physics step.
 */
using UnityEngine;

public class Seesaw : MonoBehaviour
{
	private Transform tf;
	private Rigidbody rb;
	public Transform centerOfMass;
	
	void Start ()
	{
		tf = transform;
		rb = rigidbody;
		if(centerOfMass!=null)
		{
			rb.centerOfMass = centerOfMass.localPosition;
		}
	}

	void Update ()
	{
	
	}

	void FixedUpdate ()
	{
		rb.AddRelativeTorque(Vector3.right*-20);
	}
}
