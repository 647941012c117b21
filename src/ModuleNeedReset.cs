/*
 * On the "ResetModule" notification, the object returns to the pose recorded in Start. Any
 * rigidbody is held kinematic for one frame before defaultKinematic is restored.
 */
using UnityEngine;
using System.Collections;

public class ModuleNeedReset : MonoBehaviour
{
	public bool defaultKinematic;
	public Vector3 startPos;
	public Quaternion startRot;

	void Start ()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"ResetModule");
		startPos = transform.position;
		startRot = transform.rotation;
	}

	private void ResetModule()
	{
		StartCoroutine(ResetIt());
	}
	private IEnumerator ResetIt()
	{
		transform.position = startPos;
		transform.rotation = startRot;
		if(rigidbody)
		{
			rigidbody.isKinematic = true;
			yield return null;
			rigidbody.isKinematic = defaultKinematic;
		}
	}
}
