/*
 * Holds the parameters for three panel kinds: confirm, notification and message. Each one carries
 * a key. Depending on the kind, it also carries a target object and function names, or a display
 * duration that defaults to 2 and the name of the next panel. None of these classes has behavior
 * of its own.
 */
using UnityEngine;

//PanelConfirm:panelLevelFailed,panelLevelSuccessed功能的公用参数结构
public class PanelConfirmPara
{
	public string key;
	public GameObject functionTarget;
	//Yes or Finish
	public string functionNameYes;
	//Replay or Quit
	public string functionNameNo;
	
	public PanelConfirmPara(string key,GameObject functionTarget,string functionNameYes,string functionNameNo=null)
	{
		this.key=key;
		this.functionTarget=functionTarget;
		this.functionNameYes=functionNameYes;
		this.functionNameNo=functionNameNo;
	}
}

public class PanelNotiPara
{
	public string key;
	public string label;
	public GameObject functionTarget;
	public string functionName;
	
	/// <summary>
	/// Only key is required; label, target and function name default to null.
	/// </summary>
	public PanelNotiPara(string key,string label=null,GameObject functionTarget=null,string functionName=null)
	{
		this.key=key;
		this.label=label;
		this.functionTarget=functionTarget;
		this.functionName=functionName;
	}
}

public class PanelMessagePara
{
	public string key;
	public string label;
	public float duration=2;
	public string nextPanelName;
	
	public PanelMessagePara(string key,string label=null,float duration=2,string nextPanelName=null)
	{
		this.key=key;
		this.label=label;
		this.duration=duration;
		this.nextPanelName=nextPanelName;
	}
}
