/*
 * After waitTimeBeforeStart, raises the object by amplitude along its up axis at speedUp, holds
 * for one second, lowers it at speedDown, holds again and repeats. Each leg snaps to its endpoint
 * once it is within one frame's step.
 */
using UnityEngine;
using System.Collections;

public class SpikeSet : MonoBehaviour
{
	public float amplitude =1.5f;
	public float speedUp = 10;
	public float speedDown = 5;
	public float waitTimeBeforeStart;
	public Vector3 startPos,endPos;
	private Transform tf;
	
	void Start ()
	{
		tf = transform;
		startPos = tf.position;
		// endPos is fixed from the up axis at Start while the moves use the current up axis, so
		// the two agree only while the rotation stays unchanged.
		endPos = tf.position+tf.up*amplitude;
		StartCoroutine(MoveSpike());
	}

	void Update ()
	{
	}

	private IEnumerator MoveSpike()
	{
		yield return new WaitForSeconds(waitTimeBeforeStart);
		while(true)
		{
			// up
			while(Vector3.Distance(tf.position,endPos)>speedUp*Time.deltaTime)
			{
				tf.position += tf.up*speedUp*Time.deltaTime;
				yield return null;
			}
			tf.position = endPos;
			
			yield return new WaitForSeconds(1f);
			// down
			while(Vector3.Distance(tf.position,startPos)>speedDown*Time.deltaTime)
			{
				tf.position -= tf.up*speedDown*Time.deltaTime;
				yield return null;
			}
			tf.position = startPos;
			
			yield return new WaitForSeconds(1f);
		}
	}
}
