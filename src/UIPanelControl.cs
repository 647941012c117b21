/*
 * Runs a menu in which panels tagged "Panel" are switched by playing their tweeners forward on the
 * new panel and in reverse on the current one. The current and previous panel names are tracked so
 * that confirm, notice and timed message panels can return to where the user was. Awake keeps a
 * single instance through the static Instance and caches scene objects found by name, so those
 * objects must exist and be active at that point. The class also shows a staged fake loading bar
 * before a level loads, opens external links, writes profile input into the saved user data, and
 * quits on a second Escape press.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIPanelControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance; ShowPanelMessageForAWhile also reads previousPanelName
    /// through it.
    /// </summary>
    public static UIPanelControl Instance;

    public GameObject[] panels;
    public GameObject uiPanelConfirmLabel;
    public GameObject uiPanelConfirmButtonYes;
    public GameObject uiPanelConfirmButtonNo;
    public GameObject uiPanelMessageLabel;
    public GameObject uiPanelNotiLabel;
    public GameObject uiPanelNotiButton;

    public string previousPanelName;
    public string currentPanelName;

    /// <summary>
    /// True while a timed message coroutine runs; ShowPanelMessage drops any request made meanwhile
    /// rather than queueing it.
    /// </summary>
    private bool showPanelMessageBusy = false;

    public GameObject uiLeaderboardContentMount;

    public GameObject uiIDInput;
    public GameObject uiCountryInput;

    public GameObject uiExitPrompt;

    public GameObject uiLoadingLabel;
    public GameObject uiTipLabel;
    public GameObject uiTipSprite;
    public GameObject uiLoadingBar;

    /// <summary>
    /// Time of the Escape press that last opened the exit prompt; float.MinValue makes the very
    /// first press always count as a first press.
    /// </summary>
    private float doubleClickStart = float.MinValue;
    /// <summary>
    /// Seconds allowed for the second Escape press, and also how long the exit prompt stays
    /// visible.
    /// </summary>
    private float doubleClickTime = 2.0f;

    void Awake()
    {        
        if (Instance != null && Instance != this)
        {
            // A duplicate removes its own GameObject and returns before caching anything, so the
            // first instance keeps control.
            Destroy(gameObject);
            return;
        }
        else
        {
            Instance = this;
        }

        // The panel list is captured once here, so panels tagged later are never switched; Unity's
        // tag and name lookups also skip inactive objects.
        panels = GameObject.FindGameObjectsWithTag("Panel");

        uiPanelConfirmLabel = GameObject.Find("LabelConfirm");
        uiPanelConfirmButtonYes = GameObject.Find("ButtonConfirmYes");
        uiPanelConfirmButtonNo = GameObject.Find("ButtonConfirmNo");
        uiPanelMessageLabel = GameObject.Find("PanelMessageLabel");
        uiPanelNotiLabel = GameObject.Find("LabelNoti");
        uiPanelNotiButton = GameObject.Find("ButtonNoti");

        uiLeaderboardContentMount = GameObject.Find("LeaderboardContentMount");

        uiIDInput = GameObject.Find("IDInput");
        uiCountryInput = GameObject.Find("CountryInput");

        uiExitPrompt = GameObject.Find("ExitPrompt");
        // Looked up while still active and then hidden, because GameObject.Find could not locate
        // it again once inactive.
        uiExitPrompt.SetActive(false);

        uiLoadingLabel = GameObject.Find("LoadingText");
        uiTipLabel = GameObject.Find("Tip_Val");
        uiTipSprite = GameObject.Find("Tip_Sprite");
        uiLoadingBar = GameObject.Find("LoadingBar");
    }

    void Start () {
        
	}
	
	void Update () {
        // Escape is polled every frame.
        CheckExit();
    }

    void UpdateTip() {
        // Reseeds Unity's shared random generator from the current UTC second, a value from 0 to
        // 59.
        UnityEngine.Random.seed = System.DateTime.UtcNow.Second;
        // The upper bound is exclusive, so with 5 tips the id is 0 to 4; id 3 gives the key "Tip3"
        // and the sprite "Tip3_Pic".
        int tipID = UnityEngine.Random.Range(0, SystemData.totalTipNumber);
        uiTipLabel.GetComponent<UILocalize>().SetKey("Tip" + tipID);
        uiTipSprite.GetComponent<UISprite>().spriteName = "Tip" + tipID + "_Pic";
    }

    public IEnumerator LoadScene(string levelName) {
        // With the loading display turned off, the level loads at once and no panel changes.
        if (!GameDataControl.gameData.settingData.loadingDisplay)
        {
            Application.LoadLevel(levelName);
            yield return null;
        }
        else
        {
            print("Show loading page");
            UpdateTip();
            SetPanelActiveExclusively("PanelLoading");
            uiLoadingLabel.GetComponent<UILocalize>().SetKey("Loading1");
            // The bar stays hidden for the first half second.
            uiLoadingBar.SetActive(false);
            yield return StartCoroutine(MyTools.WaitForRealSeconds(0.5f));
            uiLoadingBar.SetActive(true);
            UISlider loadingBar = uiLoadingBar.GetComponent<UISlider>();
            loadingBar.sliderValue = 0;
            // The three stages add 0.5, 0.3 and 0.2 over one second each, so the bar goes from 0
            // to 1.0, and the label steps through Loading1, Loading2 and Loading3 before the level
            // load starts.
            yield return StartCoroutine(ChangeSliderValueGradually(loadingBar, 0.5f, 1.0f));
            uiLoadingLabel.GetComponent<UILocalize>().SetKey("Loading2");
            yield return StartCoroutine(ChangeSliderValueGradually(loadingBar, 0.3f, 1.0f));
            uiLoadingLabel.GetComponent<UILocalize>().SetKey("Loading3");
            yield return StartCoroutine(ChangeSliderValueGradually(loadingBar, 0.2f, 1.0f));
            print("Start loading " + levelName);
            Application.LoadLevel(levelName);
        }
    }

    IEnumerator ChangeSliderValueGradually(UISlider slider, float incre, float duration) {        
        // With a duration of 1.0 this gives 100 steps, each adding incre/100, for example 0.005
        // when incre is 0.5; a duration below 0.005 rounds to 0 steps and leaves the slider
        // unchanged.
        int count = Mathf.RoundToInt(duration / 0.01f);
        for (int i = 0; i < count; i++) {
            slider.sliderValue += incre / count;
            yield return StartCoroutine(MyTools.WaitForRealSeconds(0.01f));
        }
    }

    void OnPressPromote1()
    {
        print("Open promoted app page 1!");
        Application.OpenURL(SystemData.promoteStorePage1);
    }

    void OnPressPromote2()
    {
        print("Open promoted app page 2!");
        Application.OpenURL(SystemData.promoteStorePage2);
    }

    void OnPressPromote3()
    {
        print("Open promoted app page 3!");
        Application.OpenURL(SystemData.promoteStorePage3);
    }

    void OnPressQQ()
    {
        print("Open qq!");
        Application.OpenURL(SystemData.qq);
    }

    void OnPressQQGroup()
    {
        Application.OpenURL(SystemData.qqGroup);
    }

    void OnPressEmail()
    {
        print("Send email!");
        Application.OpenURL(SystemData.email);
    }

    void OnPressTapTap()
    {
        Application.OpenURL(SystemData.taptapPage);
    }

    void OnPressBiliBili()
    {
        Application.OpenURL(SystemData.bilibiliPage);
    }

    void OnPressFacebook()
    {
        Application.OpenURL(SystemData.faceBookPage);
    }

    void OnPressTwitter()
    {
        Application.OpenURL(SystemData.twitterPage);
    }

    void OnPressYoutube()
    {
        Application.OpenURL(SystemData.youtubePage);
    }

    void OnPressReview()
    {
        print("Review this app!");
        // The flag is set before the store page opens, whether or not a review is actually
        // written.
        GameDataControl.gameData.userData.reviewed = true; 
        // googlePlay false opens the CH store page; true opens the EN one.
        if (!SystemData.googlePlay)
        {
            Application.OpenURL(SystemData.thisStorePageCH);
        }
        else
        {
            Application.OpenURL(SystemData.thisStorePageEN);
        }
    }

    void OnPressLeaderboard(){
        // Always opens the first leaderboard, index 0.
        ShowLeaderboard(0);
    }

    public void ShowLeaderboard(int levelNum) {
        SetPanelActiveExclusively("PanelLeaderboardFake");
        uiLeaderboardContentMount.GetComponent<Leaderboard>().leaderboardindex = levelNum;
        uiLeaderboardContentMount.GetComponent<Leaderboard>().UpdateLeaderboardContent();
    }

    void OnPressExitLeaderboard()
    {
        // From the "Start" scene this returns to the start panel; from any other scene it returns
        // to the game-over win panel.
        if (Application.loadedLevelName == "Start")
        {
            SetPanelActiveExclusively("PanelStart");
        }
        else
        {
            SetPanelActiveExclusively("PanelGameOverWin");
        }
    }

    void OnPressPreviousLeaderboard() {
        uiLeaderboardContentMount.GetComponent<Leaderboard>().OnPressPreviousLeaderboard();
    }

    void OnPressNextLeaderboard() {
        uiLeaderboardContentMount.GetComponent<Leaderboard>().OnPressNextLeaderboard();
    }

    public void OnPressProfile() {
        SetPanelActiveExclusively("PanelProfile");
        // The inputs are refilled from the saved user data each time the profile opens.
        uiIDInput.GetComponent<UIInput>().text = GameDataControl.gameData.userData.id;
        uiCountryInput.GetComponent<UIInput>().text = GameDataControl.gameData.userData.country;
    }

    void OnPressExitProfile() {
        SetPanelActiveExclusively("PanelStart");
    }

    void OnSubmitID(string text) {
        print("OnSubmitID");
        // Stored exactly as submitted.
        GameDataControl.gameData.userData.id = text;
    }

    void OnSubmitCountry(string text) {
        print("OnSubmitCountry");
        GameDataControl.gameData.userData.country = text;
    }

    public void OnSubmitCheatCode(string text)
    {
        // Only exact, case-sensitive matches act; any other text is ignored.
        if (text == "CHEAT_CODE_COINS") {
            GameDataControl.gameData.userData.coin += 1000000;
            SoundCenter.Instance.PlayGetCoin();
        } else if (text == "CHEAT_CODE_NO_ADS") {
            SystemData.noAD = true;
            SoundCenter.Instance.PlayGetCoin();
        }
        
    }

    public void SetPanelActiveExclusively(string name)
    {
        // Asking for the panel already shown does nothing, so previousPanelName is not overwritten
        // and OpenPreviousPanel keeps its target.
        if (currentPanelName == name) {
            return;
        }
        // Panels are matched by GameObject name; if the name matches none, the current panel still
        // reverses, none plays forward, and currentPanelName still changes.
        for(int i = 0; i < panels.Length; i++)
        {
            if(panels[i].gameObject.name == name)
            {
                UITweener[] tweeners = panels[i].GetComponents<UITweener>();
                foreach (UITweener tweener in tweeners)
                {
                    // The target panel's tweeners play forward, and the outgoing panel's tweeners
                    // play in reverse below.
                    tweener.Play(true);
                }
            }
            else if (panels[i].gameObject.name == currentPanelName)
            {
                UITweener[] tweeners = panels[i].GetComponents<UITweener>();
                foreach (UITweener tweener in tweeners)
                {
                    tweener.Play(false);
                }
            }
        }
        // Recorded after the switch, so going from A to PanelConfirm and then calling
        // OpenPreviousPanel returns to A.
        previousPanelName = currentPanelName;
        currentPanelName = name;
    }

    public void ShowPanelConfirm(PanelConfirmPara para) {
        SetPanelActiveExclusively("PanelConfirm");
        uiPanelConfirmLabel.GetComponent<UILocalize>().SetKey(para.key);
        // The Yes button is rewired on every call, so handlers from an earlier dialog do not
        // linger.
        uiPanelConfirmButtonYes.GetComponent<UIButtonMessage>().target = para.functionTarget;
        uiPanelConfirmButtonYes.GetComponent<UIButtonMessage>().functionName = para.functionNameYes;
        if (para.functionNameNo != null)
        {
            uiPanelConfirmButtonNo.GetComponent<UIButtonMessage>().target = para.functionTarget;
            uiPanelConfirmButtonNo.GetComponent<UIButtonMessage>().functionName = para.functionNameNo;
        } else {
            // Without a No handler, No returns to the panel shown before this confirm.
            uiPanelConfirmButtonNo.GetComponent<UIButtonMessage>().target = gameObject;
            uiPanelConfirmButtonNo.GetComponent<UIButtonMessage>().functionName = "OpenPreviousPanel";
        }
    }

    public void OpenPreviousPanel() {
        // If previousPanelName matches no panel, the current panel reverses and no panel plays
        // forward.
        SetPanelActiveExclusively(previousPanelName);
    }

    public void ShowNoti(PanelNotiPara para)
    {
        SetPanelActiveExclusively("PanelNoti");
        // A localization key takes priority over the literal label.
        if (para.key != null) {
            uiPanelNotiLabel.GetComponent<UILabel>().GetComponent<UILocalize>().SetKey(para.key);
        } else {
            uiPanelNotiLabel.GetComponent<UILabel>().text = para.label;
        }
        
        // Both a target and a function name are needed; otherwise the button returns to the
        // previous panel.
        if (para.functionTarget != null && para.functionName != null)
        {
            uiPanelNotiButton.GetComponent<UIButtonMessage>().target = para.functionTarget;
            uiPanelNotiButton.GetComponent<UIButtonMessage>().functionName = para.functionName;
        }
        else
        {
            uiPanelNotiButton.GetComponent<UIButtonMessage>().target = gameObject;
            uiPanelNotiButton.GetComponent<UIButtonMessage>().functionName = "OpenPreviousPanel";
        }
    }

    public void ShowPanelMessage(PanelMessagePara para) {
        if (showPanelMessageBusy)
        {
            return;
        }
        StartCoroutine(ShowPanelMessageForAWhile(para));
    }

    IEnumerator ShowPanelMessageForAWhile(PanelMessagePara para) {
        showPanelMessageBusy = true;
        SetPanelActiveExclusively("PanelMessage");
        if (para.key != null)
        {
            uiPanelMessageLabel.GetComponent<UILocalize>().SetKey(para.key);
        }
        else
        {
            uiPanelMessageLabel.GetComponent<UILabel>().text = para.label;
        }
        // When the duration is zero or less, the message stays up, but the busy flag is still
        // cleared, so the next message can replace it.
        if (para.duration > 0.0f)
        {
            // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the message stays up
            // and the busy flag remains set.
            yield return new WaitForSeconds(para.duration);
            if (para.nextPanelName != null)
            {
                SetPanelActiveExclusively(para.nextPanelName);
            }
            else
            {
                SetPanelActiveExclusively(Instance.previousPanelName);
            }
        }
        showPanelMessageBusy = false;
    }

    private void CheckExit() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // For example, a first press at t=10 opens the prompt, a press at 11 (1 s < 2 s)
            // quits, and a press at 13 (3 s > 2 s) only reopens the prompt.
            if (Time.time - doubleClickStart > doubleClickTime)
            {
                doubleClickStart = Time.time;
                // Stopping by name works only for coroutines started by name; restarting resets
                // the hide timer to a full doubleClickTime.
                StopCoroutine("ShowExitPrompt");
                StartCoroutine("ShowExitPrompt");
            }
            else if (Time.time > doubleClickStart)
            {
                Application.Quit();
		    }
        }
    }

    IEnumerator ShowExitPrompt() {
        // The prompt stays visible for exactly the window in which a second press quits.
        uiExitPrompt.SetActive(true);
        yield return new WaitForSeconds(doubleClickTime);
        uiExitPrompt.SetActive(false);
    }
}
