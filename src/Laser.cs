/*
 * Each physics step casts a ray from the child line renderer along its forward axis, skipping the
 * "LaserGoThrough" layer. The hit distance sets the beam length, the hit effect's position and the
 * particle lifetime, and a "Player" hit starts the level's damage coroutine.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
	private float length;
	private LineRenderer lr;
	public float maxLength =100;
	public ParticleSystem fxLaser;
	public GameObject fxLaserHit;
	public float orignalLifeTime;
	
	void Start ()
	{
		lr = GetComponentInChildren<LineRenderer>();
		length = maxLength;
		UpdateLineRenderer();
		// The full-length lifetime is cached once, because the lifetime is overwritten on every
		// hit.
		orignalLifeTime = fxLaser.startLifetime;
	}

	void FixedUpdate()
	{
		Debug.DrawLine(lr.transform.position,lr.transform.position+lr.transform.forward*maxLength,Color.red);
		// Laser should go through other meshes that don't block
		RaycastHit hitInfo;
		if(Physics.Raycast(lr.transform.position, lr.transform.forward, out hitInfo, maxLength, ~(1<<LayerMask.NameToLayer("LaserGoThrough"))))
		{
			fxLaserHit.transform.position = hitInfo.point;
			length = (hitInfo.point - lr.transform.position).magnitude;
			// Lifetime scales with the beam fraction: with maxLength 100 and a hit at 25,
			// particles live a quarter of the original lifetime.
			fxLaser.startLifetime = length/maxLength*orignalLifeTime;
			if(hitInfo.collider.tag == "Player")
			{
				StartCoroutine(LevelCenter.Instance.GetDamage());
			}
		}
		else
		{
			fxLaserHit.transform.position = lr.transform.position+lr.transform.forward*maxLength;
			fxLaser.startLifetime = orignalLifeTime;
			length = maxLength;
		}
		UpdateLineRenderer();
	}
	private void UpdateLineRenderer()
	{
		// Positions are local to the line renderer, so the second point at z = length runs along
		// its forward axis.
		lr.SetPosition(0,Vector3.zero);
		lr.SetPosition(1,new Vector3(0,0,length));
	}
}
