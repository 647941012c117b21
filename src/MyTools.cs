using UnityEngine;
using System.Collections;

public static class MyTools
{
	/// <summary>
	/// Waits in real time, so it also ends while Time.timeScale is 0.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float end = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Minutes, seconds and hundredths: 125.5 gives "02:05:50".
	/// </summary>
	public static string TimeToStringMSC(float time)
	{
		int hundredths = (int)(time * 100);
		return string.Format("{0:00}:{1:00}:{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}

	/// <summary>
	/// Hours, minutes and seconds: 3725 gives "01:02:05".
	/// </summary>
	public static string TimeToStringHMS(float time)
	{
		int seconds = (int)time;
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	/// <summary>
	/// The first descendant of go with that name, inactive ones too, or null.
	/// </summary>
	public static GameObject FindInChildren(GameObject go, string name)
	{
		foreach (Transform child in go.transform)
		{
			if (child.name == name)
			{
				return child.gameObject;
			}
			GameObject found = FindInChildren(child.gameObject, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// Plays, or with play false stops, every particle system under fx.
	/// </summary>
	public static void FXPlay(GameObject fx, bool play = true)
	{
		foreach (ParticleSystem ps in fx.GetComponentsInChildren<ParticleSystem>())
		{
			if (play)
			{
				ps.Play();
			}
			else
			{
				ps.Stop();
			}
		}
	}
}
