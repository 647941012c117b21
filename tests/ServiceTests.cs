/*
 * Checks the ad and sound services across scene loads: ADCenter's single instance, the banner and
 * interstitial network picked by SystemData flags, rewarded-video payment, muting and its limit of
 * five per 120 s, the music track each scene asks for, and the ISN_Singleton lookup. Fill and
 * early closing are set through Vungle, MobileAds and JavaSide calls, and the assertions read
 * their counters and flags.
 */
using GoogleMobileAds.Api;
using JavaSide;
using UnityEngine;
using Xunit;

// Ads.
public class AdTests : SelectTest
{
	const string vungleInterstitial = "YOUR_VUNGLE_DEFAULT_PLACEMENT_ID";

	[Fact]
	public void OneInstanceStaysAcrossScenesAndRequestsAgainAfterAFailedLoad()
	{
		MobileAds.SetNoFill(true);
		LoadSelect();
		ADCenter first = ADCenter.Instance;
		// The first rewarded load fails with no fill; once fill returns, the scene change shows a
		// new request has loaded it while the same ADCenter object stayed.
		Assert.False(RewardBasedVideoAd.Instance.IsLoaded());

		MobileAds.SetNoFill(false);
		Click("ButtonMainMenu");
		Host.Run(0.1f);
		Assert.Equal("Start", Application.loadedLevelName);
		Assert.Same(first, ADCenter.Instance);
		Assert.Single(Object.FindObjectsOfType<ADCenter>());
		Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheBannerShowsWhileALevelStartsOnTheBuildsNetwork(bool googlePlay)
	{
		SystemData.googlePlay = googlePlay;
		GameDataControl.gameData.settingData.helpDisplay = false;
		Load("Start");
		Host.Run(0.1f);
		Application.LoadLevel("Level0");
		Host.Run(0.1f);
		// googlePlay picks AdMob's banner, otherwise the MyGDTAD banner; a touch after the start
		// and 3.1 s more hide both.
		Assert.Equal(googlePlay, BannerView.shown);
		Assert.Equal(!googlePlay, MyGDTAD.bannerShown);

		Host.Run(1.5f);
		Touch();
		Host.Run(3.1f);
		Assert.False(BannerView.shown);
		Assert.False(MyGDTAD.bannerShown);
	}

	[Fact]
	public void GooglePlayInterstitialsGoToAdMobThenVungleThenTheJavaSdkAndNoneWithNoAdOrInTheEditor()
	{
		SystemData.googlePlay = true;
		LoadStart();
		ADCenter ads = ADCenter.Instance;
		MobileAds.SetNoFill(true);
		// With AdMob unfilled, the three calls give one AdMob, one Vungle and one Java SDK
		// interstitial.
		ads.ShowInters();
		ads.ShowInters();
		ads.ShowInters();
		Assert.Equal(1, InterstitialAd.shownCount);
		Assert.Equal(new[] { vungleInterstitial }, Vungle.played);
		Assert.Equal(1, MyGDTAD.interstitialRequests);

		// noAD and debugInEditor each stop the request, so the Java count stays at 1.
		SystemData.noAD = true;
		ads.ShowInters();
		SystemData.noAD = false;
		SystemData.debugInEditor = true;
		ads.ShowInters();
		Assert.Equal(1, MyGDTAD.interstitialRequests);
	}

	[Fact]
	public void OtherBuildsSendSeventyPercentToTheJavaSdkAndTheRestToVungleWhenReady()
	{
		LoadStart();
		Random.seed = 3;
		for (int i = 0; i < 200; i++)
		{
			Vungle.loadAd(vungleInterstitial);
			Host.Run(0.02f);
			ADCenter.Instance.ShowInters();
		}
		Assert.Equal(200, MyGDTAD.interstitialRequests + Vungle.played.Count);
		// 120 to 160 of 200 is 60 to 80 percent, around the 70 percent share.
		Assert.InRange(MyGDTAD.interstitialRequests, 120, 160);

		// With Vungle unfilled, none of the 20 calls play it.
		Vungle.SetNoFill(true);
		Vungle.loadAd(vungleInterstitial);
		Host.Run(0.02f);
		int played = Vungle.played.Count;
		for (int i = 0; i < 20; i++)
		{
			ADCenter.Instance.ShowInters();
		}
		Assert.Equal(played, Vungle.played.Count);
	}

	[Fact]
	public void RewardedVideosTryVungleThenAdMobPayOnCloseNotWhenClosedEarlyAndMuteWhilePlaying()
	{
		LoadSelect();
		float volumeDuringAd = -1;
		Vungle.onAdStartedEvent += placement => volumeDuringAd = AudioListener.volume;
		RewardBasedVideoAd.Instance.OnAdOpening += (sender, args) => volumeDuringAd = AudioListener.volume;

		// Closed early, the Vungle video pays nothing, but it still muted the listener to 0 while
		// playing and restores 1 afterwards.
		Vungle.CloseEarly();
		Click("ButtonExtraCoin");
		Assert.Equal(0, coin);
		Assert.Equal(0, volumeDuringAd);
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("PanelSelectLevel", panel);

		volumeDuringAd = -1;
		// A full Vungle view pays 20 coins.
		Click("ButtonExtraCoin");
		Assert.Equal(20, coin);
		Assert.Equal(0, volumeDuringAd);
		Assert.Single(Vungle.played);

		Host.Run(3.1f);
		MobileAds.CloseEarly();
		// With the mute setting on, the volume of 0.5 is left as it is during and after the ad,
		// and the AdMob video closed early adds no coins.
		GameDataControl.gameData.settingData.mute = true;
		AudioListener.volume = 0.5f;
		Click("ButtonExtraCoin");
		Assert.Equal(20, coin);
		Assert.Equal(0.5f, volumeDuringAd);
		Assert.Equal(0.5f, AudioListener.volume);
	}

	[Fact]
	public void AtMostFiveRewardedVideosThenTheCountClearsAfter120Seconds()
	{
		ADCenter ads = new GameObject("ADCenter").AddComponent<ADCenter>();
		Host.Run(0.04f);
		for (int i = 0; i < 5; i++)
		{
			Assert.True(ads.CheckRewardedAvail());
			ads.ShowRewarded();
			Host.Frame(0.02f);
		}
		Assert.False(ads.CheckRewardedAvail());
		// At 119.9 s the count still blocks; at 120.1 s it has cleared.
		Host.Run(119.9f);
		Assert.False(ads.CheckRewardedAvail());
		Host.Run(0.2f);
		Assert.True(ads.CheckRewardedAvail());
	}

	static void LoadStart()
	{
		Load("Start");
		Host.Run(0.1f);
	}
}

// Music, ISN_Singleton; the sounds are in the level tests, notifications in RulesTests and LevelPartTests.
public class SoundTests : SelectTest
{
	[Fact]
	public void EachSceneAsksForItsTrackWithoutRestartingOneAlreadyPlaying()
	{
		LoadSelect();
		AudioSource music = MusicCenter.Instance.GetComponent<AudioSource>();
		Assert.Equal("Intro", music.clip.name);
		Application.LoadLevel("Level0");
		Host.Run(0.1f);
		// The Level0 scene asks for the Level1 track; loading Level0 again leaves playCount at 2,
		// so a track already playing is not restarted.
		Assert.Equal("Level1", music.clip.name);
		Assert.Equal(2, music.playCount);
		Application.LoadLevel("Level0");
		Host.Run(0.1f);
		Assert.Equal(2, music.playCount);
		Application.LoadLevel("Level1");
		Host.Run(0.1f);
		Assert.Equal("Level2", music.clip.name);
		Assert.True(music.isPlaying);
	}

	class Jukebox : ISN_Singleton<Jukebox>
	{
	}

	class Organ : ISN_Singleton<Organ>
	{
	}

	[Fact]
	public void SingletonFindsOrCreatesItsComponentOutlivesADuplicateAndAnswersNullAfterQuit()
	{
		Jukebox placed = new GameObject("Placed").AddComponent<Jukebox>();
		Assert.Same(placed, Jukebox.Instance);
		Assert.True(Jukebox.HasInstance);
		// With no component placed, Instance makes a new object named after the type.
		Assert.Equal("Organ", Organ.Instance.gameObject.name);

		Object.Destroy(new GameObject("Duplicate").AddComponent<Jukebox>().gameObject);
		Host.Frame(0.02f);
		Assert.Same(placed, Jukebox.Instance);
		Object.Destroy(placed.gameObject);
		Host.Frame(0.02f);
		// Destroying the placed one clears HasInstance, and the next Instance creates a fresh
		// object.
		Assert.False(Jukebox.HasInstance);
		Assert.Equal("Jukebox", Jukebox.Instance.gameObject.name);

		Application.Quit();
		// After Application.Quit, Instance returns null instead of creating an object.
		Assert.Null(Jukebox.Instance);
	}
}
