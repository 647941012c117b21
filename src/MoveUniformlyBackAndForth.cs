/*
 * After waitTimeBeforeStart, a coroutine moves the object in local space at constant speed to its
 * start plus endOffset, pauses for stopTimeAtTerminal, returns and pauses again, forever. Each leg
 * snaps to its endpoint once it is within one step, so it never overshoots.
 */
using UnityEngine;
using System.Collections;

public class MoveUniformlyBackAndForth : MonoBehaviour
{
	public float speed = 2;
	public float stopTimeAtTerminal;
	public float waitTimeBeforeStart;
	public Vector3 endOffset = new Vector3(0,0,10);
	private Vector3 startPos,endPos;
	private Transform tf;
	
	void Start ()
	{
		tf = transform;
		startPos = tf.localPosition;
		endPos = tf.localPosition+endOffset;
		StartCoroutine(Move());
	}

	private IEnumerator Move()
	{
		yield return new WaitForSeconds(waitTimeBeforeStart);
		while(true)
		{
			// With speed 2 at 0.02 s per frame the step is 0.04 units, so a remaining gap of 0.03
			// ends the loop and the snap follows.
			while(Vector3.Distance(tf.localPosition,endPos)>speed*Time.deltaTime)
			{
				Vector3 dir = (endPos-tf.localPosition).normalized;
				tf.localPosition += dir*speed*Time.deltaTime;
				yield return null;
			}
			tf.localPosition = endPos;
			yield return new WaitForSeconds(stopTimeAtTerminal);
			while(Vector3.Distance(tf.localPosition,startPos)>speed*Time.deltaTime)
			{
				Vector3 dir = (startPos-tf.localPosition).normalized;
				tf.localPosition += dir*speed*Time.deltaTime;
				yield return null;
			}
			tf.localPosition = startPos;
			yield return new WaitForSeconds(stopTimeAtTerminal);
		}
	}
}
