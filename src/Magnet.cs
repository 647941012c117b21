/*
 * While the player is within radius, it is pulled toward this object with a force of offset times
 * force times mass. The pull grows with distance up to the radius, and the acceleration is the
 * same for any mass.
 */
using UnityEngine;

public class Magnet : MonoBehaviour
{
	public float radius = 10;
	public float force = 30;
	private Transform tf;
	
	void Start ()
	{
		tf = transform;
	}

	void FixedUpdate ()
	{
		GameObject player = LevelCenter.Instance.player;
		if(!player)
		{
			return;
		}
		Vector3 delta = tf.position - player.transform.position;
		if(delta.magnitude < radius)
		{
			LevelCenter.Instance.player.rigidbody.AddForce(delta*force*player.rigidbody.mass);
		}
	}

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position,radius);
	}
}
