// Stand-in for the AdMob SDK (GoogleMobileAds.Api), not the SDK: no ad network here. A load succeeds
// at once (OnAdLoaded, delivered at the next frame as the SDK's callbacks are) unless a test's call to
// MobileAds.SetNoFill says the network has none (then OnAdFailedToLoad with a message). Showing a loaded ad raises opening, then for a rewarded video the
// reward, then closed, and the ad is used up; a test's call to CloseEarly skips the reward once.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public static class MobileAds
	{
		internal static bool noFill;
		internal static bool closeEarly;

		public static void Initialize(string appId)
		{
		}

		/// <summary>For a test only: whether the network has no ad to give.</summary>
		public static void SetNoFill(bool value)
		{
			noFill = value;
		}

		/// <summary>For a test only: the next rewarded video is closed before its reward.</summary>
		public static void CloseEarly()
		{
			closeEarly = true;
		}

		/// <summary>For a test only: a fresh SDK, with no handlers, no ads and no records.</summary>
		public static void ResetForTest()
		{
			noFill = false;
			closeEarly = false;
			RewardBasedVideoAd.instance = null;
			BannerView.shown = false;
			InterstitialAd.shownCount = 0;
		}
	}

	/// <summary>What the formats share: a load whose result reaches the handlers at the next frame.</summary>
	public abstract class LoadableAd
	{
		protected bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		protected void Load()
		{
			bool fill = !MobileAds.noFill;
			UnityEngine.Host.Later(() =>
			{
				loaded = fill;
				if (fill && OnAdLoaded != null)
				{
					OnAdLoaded(this, EventArgs.Empty);
				}
				else if (!fill && OnAdFailedToLoad != null)
				{
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
				}
			});
		}
	}

	public class BannerView : LoadableAd
	{
		/// <summary>Whether a banner is on the screen.</summary>
		public static bool shown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Load();
		}

		public void Show()
		{
			shown = loaded;
			if (shown)
			{
				Console.WriteLine("AdMob: banner shown");
			}
		}

		public void Hide()
		{
			shown = false;
		}

		public void Destroy()
		{
			loaded = shown = false;
		}
	}

	/// <summary>A full-screen ad: shown at once, it opens, plays, closes and is used up.</summary>
	public abstract class FullScreenAd : LoadableAd
	{
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public bool IsLoaded()
		{
			return loaded;
		}

		protected void Present(string format, Action playing)
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			Console.WriteLine("AdMob: " + format + " shown");
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			playing();
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd : FullScreenAd
	{
		/// <summary>How many interstitials were shown.</summary>
		public static int shownCount;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Load();
		}

		public void Show()
		{
			Present("interstitial", () => shownCount++);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class RewardBasedVideoAd : FullScreenAd
	{
		internal static RewardBasedVideoAd instance;

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RewardBasedVideoAd();
				}
				return instance;
			}
		}

		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Load();
		}

		public void Show()
		{
			bool early = MobileAds.closeEarly;
			MobileAds.closeEarly = false;
			Present(early ? "rewarded video, closed early," : "rewarded video", () =>
			{
				if (!early && OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
			});
		}
	}
}
