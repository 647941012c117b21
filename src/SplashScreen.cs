/*
 * Fades the splash sprite in for two seconds, then fades it out and loads the Story scene once
 * alpha reaches 0. The Start coroutine switches the fadeIn and fadeOut flags, and Update changes
 * alpha at one unit per second.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour
{	
	bool fadeIn=false;
	bool fadeOut=false;
	
	UISprite splashSprite;
	
	void Awake()
	{	
		// Time.timeScale is forced to 1 because both the wait and the fades scale with it; at 0
		// the splash would never end.
		Time.timeScale=1;
		splashSprite=GetComponent<UISprite>();
	}
		
	IEnumerator Start()
	{
		splashSprite.color=new Color(splashSprite.color.r,splashSprite.color.g,splashSprite.color.b,0);
		fadeIn=true;
		yield return new WaitForSeconds(2);
		fadeIn=false;
		fadeOut=true;
	}
	
	void Update()
	{
		if(fadeIn)
		{
			splashSprite.color=new Color(splashSprite.color.r,splashSprite.color.g,splashSprite.color.b,splashSprite.color.a+1*Time.deltaTime);
		}else if(fadeOut)
		{
			splashSprite.color=new Color(splashSprite.color.r,splashSprite.color.g,splashSprite.color.b,splashSprite.color.a-1*Time.deltaTime);
			if(splashSprite.color.a<=0)
			{
				Application.LoadLevel("Story");
			}
		}
	}
}
