// Stand-in for the Vungle ad SDK, not the SDK: no ad network here. A load makes the placement playable
// at once (adPlayableEvent true, delivered at the next frame as the SDK's callbacks are) unless a test's call to SetNoFill says the network has none (then
// adPlayableEvent false and a log line). Playing a playable ad raises started, then finished (a
// completed view unless a test's call to CloseEarly ended it early), and the placement is used up.
using System;
using System.Collections.Generic;

public static class Vungle
{
	public class AdFinishedArgs
	{
		public bool IsCompletedView { get; set; }
		public bool WasCallToActionClicked { get; set; }
	}

	static readonly HashSet<string> playable = new HashSet<string>();
	static bool noFill;
	static bool closeEarly;
	/// <summary>The placements played, in order.</summary>
	public static readonly List<string> played = new List<string>();

	public static event Action onInitializeEvent;
	public static event Action<string> onAdStartedEvent;
	public static event Action<string, AdFinishedArgs> onAdFinishedEvent;
	public static event Action<string, bool> adPlayableEvent;
	public static event Action<string> onLogEvent;

	/// <summary>For a test only: whether the network has no ad to give.</summary>
	public static void SetNoFill(bool value)
	{
		noFill = value;
	}

	/// <summary>For a test only: the next ad played is closed before it completes.</summary>
	public static void CloseEarly()
	{
		closeEarly = true;
	}

	/// <summary>For a test only: a fresh SDK, with no handlers and no ads.</summary>
	public static void ResetForTest()
	{
		playable.Clear();
		played.Clear();
		noFill = closeEarly = false;
		onInitializeEvent = null;
		onAdStartedEvent = null;
		onAdFinishedEvent = null;
		adPlayableEvent = null;
		onLogEvent = null;
	}

	public static void init(string appId, string[] placements)
	{
		UnityEngine.Host.Later(() =>
		{
			if (onInitializeEvent != null) onInitializeEvent();
		});
	}

	public static void loadAd(string placementId)
	{
		bool fill = !noFill;
		UnityEngine.Host.Later(() =>
		{
			if (!fill)
			{
				playable.Remove(placementId);
				if (onLogEvent != null) onLogEvent("No fill for " + placementId);
			}
			else
			{
				playable.Add(placementId);
			}
			if (adPlayableEvent != null) adPlayableEvent(placementId, fill);
		});
	}

	public static void playAd(string placementId)
	{
		if (!playable.Remove(placementId))
		{
			return;
		}
		bool early = closeEarly;
		closeEarly = false;
		played.Add(placementId);
		Console.WriteLine("Vungle: ad " + placementId + " played" + (early ? ", closed early" : ""));
		if (onAdStartedEvent != null) onAdStartedEvent(placementId);
		if (onAdFinishedEvent != null) onAdFinishedEvent(placementId, new AdFinishedArgs { IsCompletedView = !early });
		if (adPlayableEvent != null) adPlayableEvent(placementId, false);
	}

	public static void playAd(Dictionary<string, object> options, string placementId)
	{
		playAd(placementId);
	}
}
