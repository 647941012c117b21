/*
 * Stays still until the player touches it at its start, then travels once to start plus endOffset
 * with eased motion and stops there, carrying the player as a child while they touch. The
 * "ResetModule" notification puts it back at the start.
 */
using UnityEngine;

public class PlatformMoveOneWay : MonoBehaviour
{
	public float speed = 0.1f;
	public Vector3 endOffset = new Vector3(0,1,0);
	public bool run;
	public Vector3 velocity;
	private Vector3 startPos,endPos;
	private float countTime;
	
	void Start ()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"ResetModule");
		startPos = transform.position;
		endPos = startPos+endOffset;
	}

	void FixedUpdate ()
	{
		if(run)
		{
			countTime += Time.deltaTime;
			// countTime starts at 0, so delta falls from 1 to 0 over 1/(2*speed) seconds, which is
			// 5 seconds at speed 0.1, easing in and out.
			float delta = Mathf.Cos(countTime*speed*2*Mathf.PI)*0.5f+0.5f;
			transform.position = startPos*delta+endPos*(1-delta);
			// Once it is within 0.01 of the end it stays there, because a new touch only starts a
			// run from the start position.
			if(Vector3.Distance(transform.position,endPos)<0.01)
			{
				run = false;
				countTime = 0;
			}
		}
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

	void OnCollisionEnter (Collision col)
	{
		if(col.transform.tag == "Player")
		{
			// Only a touch while the platform is within 0.01 of its start begins a run.
			if(Vector3.Distance(transform.position,startPos)<0.01)
			{
				run = true;
			}
		}
	}
	/// <summary>
	/// Called through the "ResetModule" notification; the platform is returned to the start and waits for
	/// the next touch.
	/// </summary>
	private void ResetModule()
	{
		transform.position = startPos;
		run = false;
		countTime = 0;
	}
}
