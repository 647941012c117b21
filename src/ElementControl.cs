/*
 * Drives a row of sprite elements, lighting the first rate of them in activeColor and dimming the
 * rest. Awake collects children named "0", "1", and so on up to elementNumber, so those children
 * must exist. Display reveals them one by one as a coroutine, while DisplayImmediately sets them
 * all at once.
 */
using UnityEngine;
using System.Collections;

public class ElementControl : MonoBehaviour
{
	public int elementNumber=3;
	public Transform[] elements;
	public GameObject fxPrefab;
	public AudioClip starRankClip;
	
	public Color activeColor=new Color(1,1,1);
	public Color inactiveColor=new Color(0.2f,0.2f,0.2f);
	
	void Awake()
	{
		elements=new Transform[elementNumber];
		for(int i=0;i<elements.Length;i++)
		{
			elements[i]=transform.Find(i.ToString());
			UITweener ui=elements[i].GetComponent<UITweener>();
			if(ui){ui.enabled=false;}
			elements[i].GetComponent<UISprite>().color=inactiveColor;
		}
	}
	
	void Update()
	{
	}
	
	public IEnumerator Display(int rate)
	{
		// Out-of-range values are clamped, so 5 with three elements lights all three.
		rate=Mathf.Clamp(rate,0,elements.Length);
		for(int i=0;i<elements.Length;i++)
		{
			if(i<rate)
			{
				elements[i].GetComponent<UISprite>().color=activeColor;
				UITweener tw=elements[i].GetComponent<UITweener>();
				if(tw)
				{
					tw.Play(true);
				}
				if(starRankClip)
				{
					// Pitch rises with each element: 0.8, 1.0 and 1.2 for the first three.
					float pitch=0.8f+i*0.2f;
					NGUITools.PlaySound(starRankClip,1,pitch);
				}
				if(fxPrefab)
				{
					GameObject fx=Instantiate(fxPrefab,elements[i].position,Quaternion.Euler(270,0,0)) as GameObject;
					fx.transform.parent=transform;
					// The one-second pause between elements only happens when an effect prefab is
					// set; otherwise all elements light in the same frame.
					yield return new WaitForSeconds(1f);
				}
			}else
			{
				elements[i].GetComponent<UISprite>().color=inactiveColor;	
			}
		}
	}
	
	public void DisplayImmediately(int rate)
	{
		// -1 hides every element instead of dimming them; any other value reactivates all of them
		// first.
		if(rate==-1)
		{
			for(int i=0;i<elements.Length;i++)
			{
				elements[i].gameObject.SetActive(false);
			}
			return;
		}
		for(int i=0;i<elements.Length;i++)
		{
			elements[i].gameObject.SetActive(true);
			if(i<rate)
			{
				elements[i].GetComponent<UISprite>().color=activeColor;
			}else{
				elements[i].GetComponent<UISprite>().color=inactiveColor;
			}
		}
	}

}
