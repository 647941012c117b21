/*
 * Animates an integer on the sibling UILabel, counting it toward a target over several frames with
 * a ticking sound, and can pulse the object's UITweeners forward and then back. Both
 * ChangeLabelGradually overloads funnel into one TextTransition coroutine held in transition,
 * which clears that field when it finishes. valTarget keeps the last target so a relative change
 * can start from it.
 */
using UnityEngine;
using System.Collections;

public class ChangeLabelFX : MonoBehaviour
{
	public AudioClip audioClip;
	public float fxDuration=0.2f;
	
	UITweener[] tweeners;	
	UILabel label;
	IEnumerator transition;
	int valTarget;
			
	void Awake()
	{	
		// Tweeners start disabled so they only run when StartTween plays them.
		tweeners=transform.GetComponents<UITweener>();
		if(tweeners.Length!=0)
		{
			foreach(UITweener ui in tweeners)
			{
				ui.enabled=false;
			}
		}
		label=GetComponent<UILabel>();
		// Counting parses this text, so it must start as an integer.
		label.text="0";
	}

	void Update()
	{
	}
		
	public void ChangeLabelGradually(int valTo,float step,bool isFromZero,bool isTween)
	{
		// A new count replaces one still running, so only one coroutine writes the label.
		if(transition!=null){StopCoroutine(transition);}
		valTarget=valTo;
		transition=TextTransition(valTo,step,isFromZero);
		StartCoroutine(transition);
		if(isTween && tweeners.Length!=0){StartCoroutine(StartTween());}
	}
	
	public void ChangeLabelGradually(int valIncre,float step,bool isTween)
	{
		
		// Relative change: a count still running jumps to its target first. Parses the current
		// text, so the label must hold a plain integer or int.Parse throws.
		if(transition!=null){label.text=valTarget.ToString();}
		int valTo=int.Parse(label.text)+valIncre;
		ChangeLabelGradually(valTo,step,false,isTween);
	}
	
	public void ChangeLabel(int val,bool isTween)
	{
		label.text=val.ToString();
		if(isTween && tweeners.Length!=0){StartCoroutine(StartTween());}
	}
	
	public void ChangeLabel(string s,bool isTween)
	{
		label.text=s;
		if(isTween && tweeners.Length!=0){StartCoroutine(StartTween());}
	}
	
	public IEnumerator TextTransition(int valTo,float step,bool isFromZero)
	{
		// Counts at step units per second, from the current text or from 0. For example, 0 to 100
		// with step 50 takes about two seconds, shows truncated values along the way, then sets
		// the exact target.
		int valFrom=int.Parse(label.text);
		if(isFromZero)
		{
			valFrom=0;
		}
		
		float valDisplay=valFrom;
		int i=0;
		if(valFrom<valTo)
		{
			while(valDisplay<valTo)
			{
				// The sound plays on every third frame of the count.
				if(i%3==0 && audioClip)
				{
					NGUITools.PlaySound(audioClip);
				}
				label.text=((int)valDisplay).ToString();
				valDisplay+=Time.deltaTime*step;
				i++;
				yield return null;
			}
		}
		else if(valFrom>valTo)
		{
			while(valDisplay>valTo)
			{
				if(i%3==0 && audioClip)
				{
					NGUITools.PlaySound(audioClip);
				}
				label.text=((int)valDisplay).ToString();
				valDisplay-=Time.deltaTime*step;
				i++;
				yield return null;
			}
		}
		label.text=valTo.ToString();
		transition=null;
	}
	
	IEnumerator StartTween()
	{
		foreach(UITweener ui in tweeners)
		{
			ui.Play(true);
		}
		// Playing forward for fxDuration seconds and then in reverse gives a short pulse.
		yield return new WaitForSeconds(fxDuration);
		foreach(UITweener ui in tweeners)
		{
			ui.Play(false);
		}
	}
}
