/*
 * Starts the level's damage coroutine whenever an object tagged "Player" enters this trigger.
 */
using UnityEngine;

public class TouchThenDead : MonoBehaviour
{

	void Start ()
	{
	
	}

	void Update ()
	{
	}
	void OnTriggerEnter (Collider col)
	{
		if(col.transform.tag == "Player")
		{
			StartCoroutine(LevelCenter.Instance.GetDamage());
		}
	}
}
