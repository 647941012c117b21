// Stand-in for the UI toolkit's helpers (NGUI 2.x API), not the toolkit: no sound device, so a played
// sound is recorded.
using UnityEngine;

public static class NGUITools
{
	/// <summary>The last clip played, with its volume and pitch.</summary>
	public static AudioClip lastSound;
	public static float lastVolume;
	public static float lastPitch;

	public static void PlaySound(AudioClip clip)
	{
		PlaySound(clip, 1, 1);
	}

	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip != null)
		{
			lastSound = clip;
			lastVolume = volume;
			lastPitch = pitch;
		}
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go)
		{
			go.SetActive(state);
		}
	}

	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}
}

public static class NGUIMath
{
	/// <summary>Moves from toward to, closing the gap at the given strength per second of deltaTime.</summary>
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, 1 - Mathf.Exp(-strength * deltaTime));
	}
}
