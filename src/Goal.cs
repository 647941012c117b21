/*
 * Starts LevelCenter's GameOver(true) coroutine when an object tagged Player enters it.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
	void OnTriggerEnter (Collider col)
	{
		if(col.transform.tag == "Player")
		{
			StartCoroutine(LevelCenter.Instance.GameOver(true));
		}
	}
}
