/*
 * Serves ads from three sources, Google Mobile Ads (AdMob), the Vungle SDK and an Android Java
 * plugin, behind one singleton that survives scene loads, so the game only calls ShowBanner,
 * HideBanner, ShowInters, ShowRewarded and CheckRewardedAvail. Awake starts Vungle and the plugin,
 * while Start and every later scene load re-request whichever AdMob formats are flagged as failed,
 * and a coroutine retries Vungle loads every five seconds. The failToLoad flags and the
 * vunglePlacements playable map are the shared state that decides which network serves each
 * request. Whichever network plays a rewarded video, its close path ends in CloseVideoWithReward
 * or CloseVideoWithoutReward, which act on videoRewardType and then reset it to None, so callers
 * set videoRewardType before ShowRewarded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using Application = UnityEngine.Application;

public class ADCenter : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy of this component destroys its own GameObject
    /// instead.
    /// </summary>
    public static ADCenter Instance;
    /// <summary>
    /// Caps rewarded shows: once rewardedCount reaches rewardedMax, Update counts
    /// rewardedResetInterval seconds and then zeroes the count, so after the fifth ShowRewarded,
    /// CheckRewardedAvail returns false for about 120 seconds.
    /// </summary>
    int rewardedMax = 5;
    int rewardedCount = 0;
    float rewardedResetInterval = 120;
    float countToResetRewarded;
    /// <summary>
    /// When true, InitAdmob and the three Request methods pick the Test IDs instead of the regular
    /// ones.
    /// </summary>
    bool testAD = false;
    /// <summary>
    /// Decides what the next finished rewarded video grants; both close handlers consume it and set
    /// it back to None.
    /// </summary>
    [HideInInspector]
    public VideoRewardType videoRewardType;
    //AdMob
    string appIDIOS = "YOUR_ADMOB_IOS_APP_ID";
    string adUnitIDBannerIOS = "YOUR_ADMOB_IOS_BANNER_UNIT_ID";
    string adUnitIDInterIOS = "YOUR_ADMOB_IOS_INTERSTITIAL_UNIT_ID";
    string adUnitIDRewardIOS = "YOUR_ADMOB_IOS_REWARDED_UNIT_ID";

    string appIDAndroid = "YOUR_ADMOB_ANDROID_APP_ID";
    string adUnitIDBannerAndroid = "YOUR_ADMOB_ANDROID_BANNER_UNIT_ID";
    string adUnitIDInterAndroid = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";
    string adUnitIDRewardAndroid = "YOUR_ADMOB_ANDROID_REWARDED_UNIT_ID";

    string appIDIOSTest = "ca-app-pub-3940256099942544~1458002511";
    string adUnitIDBannerIOSTest = "ca-app-pub-3940256099942544/2934735716";
    string adUnitIDInterIOSTest = "ca-app-pub-3940256099942544/4411468910";
    string adUnitIDRewardIOSTest = "ca-app-pub-3940256099942544/1712485313";

    string appIDAndroidTest = "ca-app-pub-3940256099942544~3347511713";
    string adUnitIDBannerAndroidTest = "ca-app-pub-3940256099942544/6300978111";
    string adUnitIDInterAndroidTest = "ca-app-pub-3940256099942544/1033173712";
    string adUnitIDRewardAndroidTest = "ca-app-pub-3940256099942544/5224354917";

    private InterstitialAd interstitial;
    private BannerView bannerView;
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Set by the AdMob rewarded callback and read when the video closes, to choose between the
    /// reward and no-reward paths.
    /// </summary>
    bool isReward = false;
    /// <summary>
    /// These flags start true, so the first InitAndRequestADmob initializes the SDK and requests
    /// every format. Each Request method clears its flag and the matching failed-to-load handler
    /// sets it again, so the next scene load retries only the formats that failed.
    /// </summary>
    bool failToLoadBanner = true;
    bool failToLoadInter = true;
    bool failToLoadReward = true;

    //Vungle
    string vungleIOSAppID = "YOUR_VUNGLE_IOS_APP_ID";
    string vungleAndroidAppID = "YOUR_VUNGLE_ANDROID_APP_ID";

    /// <summary>
    /// Maps each Vungle placement ID to whether it can play now; adPlayableEvent keeps it current.
    /// vunglePlacementIdList copies the keys in enumeration order, and index 1 serves interstitials
    /// while index 2 serves rewarded video.
    /// </summary>
    Dictionary<string, bool> vunglePlacements = new Dictionary<string, bool>(){
          {"YOUR_VUNGLE_BANNER_PLACEMENT_ID", false},
          {"YOUR_VUNGLE_DEFAULT_PLACEMENT_ID", false},
          {"YOUR_VUNGLE_REWARDED_PLACEMENT_ID", false},
        };

    List<string> vunglePlacementIdList;
    bool vungleAdInited = false;

    //GDT
    AndroidJavaObject gdtInstance;

    void Awake()
    {
        // A second ADCenter, for example from reloading the scene that holds one, is removed so
        // only one set of SDK handlers stays registered.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this.gameObject);

        // Both init methods return at once when SystemData.debugInEditor is set.
        InitVungle();
        InitGDT();
    }

    /// <summary>
    /// Unity calls this after each scene load, and Start calls it directly for the first scene.
    /// </summary>
    void OnLevelWasLoaded()
    {
        InitAndRequestADmob();
    }


    void Start()
    {
        OnLevelWasLoaded();

        StartCoroutine(LoadVungleADsCo());
    }
   

    void Update ()
    {
        // The reset timer runs only while the cap is reached, so countToResetRewarded starts from
        // zero each time the cap is hit.
        if (rewardedCount >= rewardedMax)
        {
            countToResetRewarded += Time.deltaTime;
            if (countToResetRewarded >= rewardedResetInterval)
            {
                countToResetRewarded = 0;
                rewardedCount = 0;
            }
        }
    }

    #region Admob
    void InitAndRequestADmob()
    {
        // Only the singleton issues AdMob requests.
        if (Instance != null && Instance != this)
        {
            return;
        }

        // The SDK is initialized only while all three formats are flagged as failed, which is the
        // state at startup.
        if (failToLoadBanner && failToLoadInter && failToLoadReward)
        {
            InitAdmob();
        }

        RequestADmobAD();
    }

    private void InitAdmob()
    {
        print("Init Admob");

        string appID;
        // Only the Android app IDs are chosen here, test or regular depending on testAD.
        if (testAD)
        {
            appID = appIDAndroidTest;
        }
        else
        {
            appID = appIDAndroid;
        }

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appID);
    }

    private void RequestADmobAD()
    {
        if (failToLoadBanner)
        {
            RequestBanner();
            // The banner is loaded hidden; ShowBanner makes it visible later.
            HideAdmobBanner();
        }

        if (failToLoadInter)
        {
            RequestInterstitial();
        }

        if (failToLoadReward)
        {
            RequestRewardedVideo();
        }
    }

    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    private void RequestBanner()
    {
        print("Request Banner");
        string adUnitId;
        if (testAD)
        {
            adUnitId = adUnitIDBannerAndroidTest;
        }
        else
        {
            adUnitId = adUnitIDBannerAndroid;
        }

        // The old view is destroyed before it is replaced, so at most one banner exists.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdFailedToLoad += HandleOnBannerFailedToLoad;
        // Create an empty ad request.
        AdRequest request = CreateAdRequest();
        // Load the banner with the request.
        bannerView.LoadAd(request);

        // The flag is cleared as soon as the request is sent; HandleOnBannerFailedToLoad sets it
        // back if loading fails.
        failToLoadBanner = false;
    }

    void RequestInterstitial()
    {
        print("Request Interstitial");
        string adUnitId;
        if (testAD)
        {
            adUnitId = adUnitIDInterAndroidTest;
        }
        else
        {
            adUnitId = adUnitIDInterAndroid;
        }

        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);
        // Register for ad events.
        interstitial.OnAdFailedToLoad += HandleOnInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleOnInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Create an empty ad request.
        AdRequest request = CreateAdRequest();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);

        failToLoadInter = false;
    }

    private void RequestRewardedVideo()
    {
        print("Request RewardedVideo");

        string adUnitId;
        if (testAD)
        {
            adUnitId = adUnitIDRewardAndroidTest;
        }
        else
        {
            adUnitId = adUnitIDRewardAndroid;
        }

        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // RewardBasedVideoAd is a singleton, so handlers should be unregistered before being registered.
        rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Create an empty ad request.
        AdRequest request = CreateAdRequest();
        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(request, adUnitId);

        // Cleared when the request is sent; HandleRewardBasedVideoFailedToLoad sets it back on
        // failure.
        failToLoadReward = false;
    }

    public void HandleOnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveBanner event received with message: " + args.Message);
        failToLoadBanner = true;
    }

    public void HandleOnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveInterstitial event received with message: " + args.Message);
        failToLoadInter = true;
    }

    public void HandleOnInterstitialOpened(object sender, System.EventArgs args)
    {
        print("HandleInterstitialOpened event received");

        // SetMuteEnable(true) silences game audio while the interstitial is on screen.
        SetMuteEnable(true);
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        print("HandleInterstitialClosed event received.");

        SetMuteEnable(false);

        // The shown interstitial is discarded and a fresh one requested right away, so
        // ShowAdmobInters has one ready next time.
        interstitial.Destroy();
        RequestInterstitial();
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
        // A fresh load clears any reward flag left from an earlier show.
        isReward = false;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Rewarded video ad failed to load: " + args.Message);
        failToLoadReward = true;
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");

        SetMuteEnable(true);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("User rewarded with: " + amount.ToString() + " " + type);
        isReward = true;
    }


    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");

        SetMuteEnable(false);

        // The reward is granted only if HandleRewardBasedVideoRewarded fired before the close
        // event.
        if (isReward)
        {
            CloseVideoWithReward();
        }
        else
        {
            CloseVideoWithoutReward();
        }

        isReward = false;
        // The shared rewarded ad is reloaded after every close, so the next ShowRewarded can use
        // AdMob again.
        RequestRewardedVideo();
    }



    public void ShowAdmobBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void HideAdmobBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void ShowAdmobInters()
    {
        // Expects RequestInterstitial to have run first, since interstitial is not checked for
        // null.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowAdmobRewardedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    private void SetMuteEnable(bool val)
    {
        // If the player has muted the game in settings, the volume is left alone so closing an ad
        // does not unmute it; otherwise the volume goes to 0 while an ad plays and back to 1
        // after.
        if (GameDataControl.gameData.settingData.mute)
        {
            return;
        }
        if (val)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }

    #endregion

    #region Vungle

    void InitVungle()
    {
        if (SystemData.debugInEditor)
        {
            return;
        }

        Debug.Log("Vungle: Initializing the Vungle SDK");

        // The list fixes the key order used by the index lookups in ShowInters, ShowRewarded and
        // CheckRewardedAvail.
        vunglePlacementIdList = new List<string>(vunglePlacements.Keys);

        // Start up the SDK.
        string[] placementIDs = new string[vunglePlacements.Keys.Count];
        vunglePlacements.Keys.CopyTo(placementIDs, 0);

        string appID = vungleAndroidAppID;
        Vungle.init(appID, placementIDs);

        // Handlers are attached after Vungle.init and before the first loads are started.
        initializeVungleEventHandlers();
        LoadVungleADs();
    }

    void initializeVungleEventHandlers()
    {
        Vungle.onAdStartedEvent += (placementID) => {
            Debug.Log("Vungle: Ad " + placementID + " is starting!  Pause your game  animation or sound here.");

            SetMuteEnable(true);
        };

        Vungle.onAdFinishedEvent += (placementID, args) => {
            Debug.Log("Vungle: Ad finished - placementID " + placementID + ", was call to action clicked:" + args.WasCallToActionClicked + ", is completed view:" + args.IsCompletedView);

            SetMuteEnable(false);

            // Only the rewarded placement leads to a reward decision, and the reward depends on
            // the view having been completed.
            if (placementID == vunglePlacementIdList[2])
            {
                if (args.IsCompletedView)
                {
                    CloseVideoWithReward();
                }
                else
                {
                    CloseVideoWithoutReward();
                }
            }
        };

        Vungle.adPlayableEvent += (placementID, adPlayable) => {
            Debug.Log("Vungle: Ad's playable state has been changed! placementID " + placementID + ". Now: " + adPlayable);

            // This playable state is what routes interstitials and rewarded videos to Vungle.
            vunglePlacements[placementID] = adPlayable;
        };

        Vungle.onLogEvent += (log) => {
            Debug.Log("Vungle: Log: " + log);
        };

        Vungle.onInitializeEvent += () => {
            vungleAdInited = true;
            Debug.Log("Vungle: SDK initialized");
        };
    }

    void LoadVungleADs()
    {
        // Requests a load only for placements not marked playable, so ones that are ready are not
        // reloaded.
        foreach (var key in vunglePlacements.Keys)
        {
            if (!vunglePlacements[key])
            {
                Vungle.loadAd(key);
            }
        }
    }

    IEnumerator LoadVungleADsCo()
    {
        while (true)
        {
            // Waits through MyTools.WaitForRealSeconds(5) between passes and loops for the
            // lifetime of this object.
            yield return StartCoroutine(MyTools.WaitForRealSeconds(5));
            LoadVungleADs();
        }
    }

    void ShowVungleInter()
    {
        Vungle.playAd(vunglePlacementIdList[1]);
    }

    void ShowVungleRewarded()
    {
        // Optional - Custom parameters for rewarded video UI
        var options = new Dictionary<string, object>();
        // With language setting 0, the Chinese text is used for the early-close dialog; any other
        // value uses the English text.
        options["orientation"] = false;

        if (GameDataControl.gameData.settingData.language == 0)
        {
            options["alertTitle"] = "关闭视频？";
            options["alertText"] = "如果提前关闭视频，您将无法得到奖励。确定关闭吗？";
            options["closeText"] = "关闭";
            options["continueText"] = "继续看";
        }
        else
        {
            options["alertTitle"] = "Close video?";
            options["alertText"] = "Closing this video early will prevent you from earning your reward. Are you sure?";
            options["closeText"] = "Close video";
            options["continueText"] = "Keep watching";
        }
        Vungle.playAd(options, vunglePlacementIdList[2]);
    }
    #endregion

    #region GDT

    void InitGDT()
    {
        if (SystemData.debugInEditor)
        {
            return;
        }
        AndroidJavaClass jc = new AndroidJavaClass("com.gdt.ad.MyGDTAD");
        // Passes this GameObject's name to the plugin's GetInstance. OnNoGDTBanner and
        // OnNoGDTInters each take one string, the form of a Unity message sent to a GameObject by
        // name.
        gdtInstance = jc.CallStatic<AndroidJavaObject>("GetInstance", gameObject.name);
        gdtInstance.Call("CreateHandler");
    }

    void ShowGDTBanner()
    {
        if (gdtInstance != null)
        {
            gdtInstance.Call("ShowBannerAd");
        }
    }

    void HideGDTBanner()
    {
        if (gdtInstance != null)
        {
            gdtInstance.Call("HideBannerAd");
        }
    }

    void ShowGDTInters()
    {
        if (gdtInstance != null)
        {
            gdtInstance.Call("ShowInterstitialAd");
        }
    }

    private void OnNoGDTBanner(string val)
    {
        print("NoGDTBanner");
    }

    private void OnNoGDTInters(string val)
    {
        print("NoGDTInters");

        // When the plugin has no interstitial, AdMob is tried instead.
        ShowAdmobInters();
    }
    #endregion

    public void ShowBanner()
    {
        // SystemData.googlePlay selects AdMob; otherwise the plugin shows the banner.
        if (!SystemData.googlePlay)
        {
            ShowGDTBanner();
        }
        else
        {
            ShowAdmobBanner();
        }
    }

    public void HideBanner()
    {
        if (!SystemData.googlePlay)
        {
            HideGDTBanner();
        }
        else
        {
            HideAdmobBanner();
        }
    }

    public void ShowInters()
    {
        if (SystemData.debugInEditor)
        {
            return;
        }
        if (SystemData.noAD)
        {
            return;
        }

        // Without Google Play, the plugin shows the ad in 70% of calls. In the other 30%, Vungle
        // plays it if its interstitial placement is ready, otherwise the plugin does; for example,
        // Random.value 0.85 with Vungle ready plays Vungle.
        if (!SystemData.googlePlay)
        {
            if (UnityEngine.Random.value < 0.7f)
            {
                ShowGDTInters();

            }
            else
            {
                if (vunglePlacements[vunglePlacementIdList[1]])
                {
                    ShowVungleInter();
                }
                else
                {
                    ShowGDTInters();
                }
            }
        }
        else
        {
            // With Google Play, the order is AdMob if loaded, then Vungle if ready, then the
            // plugin.
            if (interstitial.IsLoaded())
            {
                ShowAdmobInters();
            }
            else
            {
                if (vunglePlacements[vunglePlacementIdList[1]])
                {
                    ShowVungleInter();
                }
                else
                {
                    ShowGDTInters();
                }
            }
        }
    }

    public void ShowRewarded()
    {
        // The count rises on every call, before a network is chosen.
        rewardedCount++;

        // Vungle is preferred; AdMob plays only when the Vungle rewarded placement is not ready.
        if (vunglePlacements[vunglePlacementIdList[2]])
        {
            ShowVungleRewarded();
        }
        else if (rewardBasedVideo.IsLoaded())
        {
            ShowAdmobRewardedVideo();
        }
    }

    public bool CheckRewardedAvail()
    {
        if (SystemData.debugInEditor)
        {
            return false;
        }

        if (rewardedCount >= rewardedMax)
        {
            return false;
        }
        // Checks the same two sources in the same order ShowRewarded uses.
        return vunglePlacements[vunglePlacementIdList[2]] || rewardBasedVideo.IsLoaded();
    }

    

    void CloseVideoWithReward()
    {
        switch (videoRewardType)
        {
            case VideoRewardType.ExtraCoin:
                // ExtraCoin passes the amount "20" and the panel name to SelectCenter, while the
                // other two reward types go to LevelCenter.
                SelectCenter.Instance.ShowGetReward("20", "PanelSelectLevel");
                break;
            case VideoRewardType.DoubleCoin:
                LevelCenter.Instance.GetDoubleCoin();
                break;
            case VideoRewardType.ExtraLife:
                LevelCenter.Instance.GetExtraLife();
                break;
        }

        // The reset means a later close with no new type set does nothing.
        videoRewardType = VideoRewardType.None;
    }

    void CloseVideoWithoutReward()
    {
        switch (videoRewardType)
        {
            case VideoRewardType.ExtraCoin:
                SelectCenter.Instance.ShowGetRewardFail();
                break;
            case VideoRewardType.DoubleCoin:
                LevelCenter.Instance.GetDoubleCoinFail();
                break;
            case VideoRewardType.ExtraLife:
                LevelCenter.Instance.GetExtraLifeFail();
                break;
        }

        // Same reset as on the reward path.
        videoRewardType = VideoRewardType.None;
    }
}
