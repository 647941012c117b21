/*
 * Swings the platform between its start and start plus endOffset on a cosine, one full cycle every
 * 1/speed seconds. A touching player is parented to the platform so it rides along.
 */
using UnityEngine;

public class PlatformMove : MonoBehaviour
{
	public float speed = 0.1f;
	public Vector3 endOffset = new Vector3(0,1,0);
	private Vector3 startPos,endPos;
	
	void Start ()
	{
		startPos = transform.position;
		endPos = startPos+endOffset;
	}

	void FixedUpdate ()
	{
		// delta is 1 at time 0, which is the start, and 0 half a cycle later, which is the end;
		// with speed 0.1 that takes 5 seconds.
		float delta = Mathf.Cos(Time.time*speed*2*Mathf.PI)*0.5f+0.5f;
		transform.position = startPos*delta+endPos*(1-delta);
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
