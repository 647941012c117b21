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

		// The result of a load reaches the handlers registered by then, at the next frame.
		internal static void Load(Func<EventHandler<EventArgs>> loaded, Func<EventHandler<AdFailedToLoadEventArgs>> failed, object sender, Action<bool> setLoaded)
		{
			bool fill = !noFill;
			UnityEngine.Host.Later(() =>
			{
				setLoaded(fill);
				if (fill && loaded() != null)
				{
					loaded()(sender, EventArgs.Empty);
				}
				else if (!fill && failed() != null)
				{
					failed()(sender, new AdFailedToLoadEventArgs { Message = "No fill" });
				}
			});
		}
	}

	public class BannerView
	{
		bool loaded;
		/// <summary>Whether a banner is on the screen.</summary>
		public static bool shown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public void LoadAd(AdRequest request)
		{
			MobileAds.Load(() => OnAdLoaded, () => OnAdFailedToLoad, this, value => loaded = value);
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

	public class InterstitialAd
	{
		bool loaded;
		/// <summary>How many interstitials were shown.</summary>
		public static int shownCount;

		public InterstitialAd(string adUnitId)
		{
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request)
		{
			MobileAds.Load(() => OnAdLoaded, () => OnAdFailedToLoad, this, value => loaded = value);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			shownCount++;
			Console.WriteLine("AdMob: interstitial shown");
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
		internal static RewardBasedVideoAd instance;
		bool loaded;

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

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			MobileAds.Load(() => OnAdLoaded, () => OnAdFailedToLoad, this, value => loaded = value);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			bool early = MobileAds.closeEarly;
			MobileAds.closeEarly = false;
			Console.WriteLine("AdMob: rewarded video shown" + (early ? ", closed early" : ""));
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (!early && OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "coins", Amount = 1 });
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
