/*
 * Entering the trigger sends functionName with true to target. While anything stays inside, the
 * light holds at intensity 3; after the last contact it stays on for duration seconds, blinks over
 * the final 40%, then turns off and sends functionName with false.
 */
using UnityEngine;

public class TriggerControl : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public float duration = 5;
	private float countTime;
	private float countBlinkTime;
	public bool run;

	private Material lightMat;
	
	void Start ()
	{
		lightMat = transform.Find("Light").renderer.material;
		lightMat.SetFloat("_Intensity",0);
	}

	void Update ()
	{
		if(run)
		{
			countTime += Time.deltaTime;
			if(countTime>duration)
			{
				countTime = 0;
				countBlinkTime = 0;
				lightMat.SetFloat("_Intensity",0);
				run = false;
				// The false message is sent only once per run, because run is cleared just before
				// it.
				if(target && functionName!=null)
				{
					target.SendMessage(functionName,false,SendMessageOptions.DontRequireReceiver);
				}
			}
			else if(countTime>0.6f*duration)
			{
				// With duration 5, the light blinks from 3 s to 5 s, switching between 0 and 3
				// every 0.2 s.
				countBlinkTime += Time.deltaTime;
				if(countBlinkTime>0.2f)
				{
					countBlinkTime = 0;
					if(lightMat.GetFloat("_Intensity") > 0)
					{
						lightMat.SetFloat("_Intensity",0);
					}
					else
					{
						lightMat.SetFloat("_Intensity",3);
					}
				}
			}
		}
	}

	void OnTriggerEnter (Collider col)
	{
		// Colliders on this same transform are ignored.
		if(col.transform!=transform && target && functionName!=null)
		{
			target.SendMessage(functionName,true,SendMessageOptions.DontRequireReceiver);
		}
	}
	void OnTriggerStay (Collider col)
	{
		if(col.transform!=transform)
		{
			run = true;
			// Each physics step spent inside restarts the countdown, so it times from the last
			// contact.
			countTime = 0;
			countBlinkTime = 0;
			lightMat.SetFloat("_Intensity",3);
		}
	}
}
