/*
 * These xUnit tests load the Start or Splash scene, advance the host by fixed time steps, then
 * check which panel shows, label texts, saved data, opened URLs and camera transforms. StartTest
 * gives every test class the panel controller, a load-then-run helper, a tween direction reader
 * and a one-step Escape press. Tests write saved game data before calling LoadStart, so the scene
 * finds those values when it starts up. Timed checks depend on the exact sum of Host.Run durations
 * before each assertion, so changing any step length shifts what the later asserts see.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The start scene built by the start's scene builder.
/// </summary>
public abstract class StartTest : LevelTest
{
	protected static UIPanelControl ui
	{
		get { return UIPanelControl.Instance; }
	}

	/// <summary>
	/// The 0.1 s run lets the freshly loaded scene update before any assertion reads its panels.
	/// </summary>
	protected static void LoadStart()
	{
		Load("Start");
		Host.Run(0.1f);
	}

	/// <summary>
	/// Forward marks the panel that is shown and Reverse a hidden one, which is how the exclusivity
	/// test reads the result.
	/// </summary>
	protected static AnimationOrTween.Direction Tween(string panelName)
	{
		return Find(panelName).GetComponent<UITweener>().direction;
	}

	/// <summary>
	/// The key is held for exactly one 0.02 s step and then released, so each call makes a single
	/// press.
	/// </summary>
	protected static void PressEscape()
	{
		Input.SetKey(KeyCode.Escape, true);
		Host.Run(0.02f);
		Input.SetKey(KeyCode.Escape, false);
	}
}

// Panels.
public class PanelTests : StartTest
{
	/// <summary>
	/// Records the names of received methods in order; Yes and No have no direct callers and are
	/// reached only through the method names given to the confirm panel.
	/// </summary>
	class Caller : MonoBehaviour
	{
		public List<string> calls = new List<string>();

		void Yes()
		{
			calls.Add("Yes");
		}

		void No()
		{
			calls.Add("No");
		}
	}

	[Fact]
	public void OnePanelAtATimeAndConfirmAnswersTheCallerOrGoesBack()
	{
		LoadStart();
		ui.SetPanelActiveExclusively("PanelProfile");
		Assert.Equal(AnimationOrTween.Direction.Forward, Tween("PanelProfile"));
		Assert.Equal(AnimationOrTween.Direction.Reverse, Tween("PanelStart"));

		Caller caller = new GameObject("Caller").AddComponent<Caller>();
		// The last two strings name the methods on caller.gameObject that the Yes and No buttons
		// invoke, so the clicks below append "Yes" then "No".
		ui.ShowPanelConfirm(new PanelConfirmPara("ConfirmRetry", caller.gameObject, "Yes", "No"));
		Assert.Equal("PanelConfirm", panel);
		Assert.Equal("重新开始本关？", Text("LabelConfirm"));
		Click("ButtonConfirmYes");
		Click("ButtonConfirmNo");
		Assert.Equal(new[] { "Yes", "No" }, caller.calls);

		// With no method for No, pressing No returns to the panel that was exclusive before the
		// confirm, PanelProfile, and calls stays at 2.
		ui.ShowPanelConfirm(new PanelConfirmPara("ConfirmRetry", caller.gameObject, "Yes"));
		Click("ButtonConfirmNo");
		Assert.Equal("PanelProfile", panel);
		Assert.Equal(2, caller.calls.Count);
	}

	[Fact]
	public void NoticeAndTimedMessagesGoBackOrOn()
	{
		LoadStart();
		ui.ShowNoti(new PanelNotiPara(null, "Hello"));
		Assert.Equal("Hello", Text("LabelNoti"));
		Click("ButtonNoti");
		Assert.Equal("PanelStart", panel);

		ui.ShowPanelMessage(new PanelMessagePara("BuyFail", null, 2, null));
		// Sent while the first message still shows, this one is dropped, so the label keeps the
		// first text.
		ui.ShowPanelMessage(new PanelMessagePara(null, "dropped", 2, "PanelProfile"));
		Assert.Equal("购买没有成功。", Text("PanelMessageLabel"));
		// Duration 2 s: still showing at 1.9 s, gone by 2.1 s, and with no target panel it goes
		// back to PanelStart.
		Host.Run(1.9f);
		Assert.Equal("PanelMessage", panel);
		Host.Run(0.2f);
		Assert.Equal("PanelStart", panel);

		// Duration 1 with a target: after 1.1 s the target PanelProfile is shown.
		ui.ShowPanelMessage(new PanelMessagePara(null, "next", 1, "PanelProfile"));
		Assert.Equal("next", Text("PanelMessageLabel"));
		Host.Run(1.1f);
		Assert.Equal("PanelProfile", panel);
	}
}

// Loading, leaderboard.
public class LoadingAndLeaderboardTests : StartTest
{
	[Fact]
	public void LoadingShowsATipAndFillsTheBarInThreeStepsBeforeTheLevelLoads()
	{
		LoadStart();
		ui.StartCoroutine(ui.LoadScene("Select"));
		Assert.Equal("PanelLoading", panel);
		string tip = Find("Tip_Val").GetComponent<UILocalize>().key;
		// The tip key is three characters followed by an index from 0 to totalTipNumber - 1, and
		// its sprite is the key plus "_Pic".
		Assert.InRange(int.Parse(tip.Substring(3)), 0, SystemData.totalTipNumber - 1);
		Assert.Equal(tip + "_Pic", Find("Tip_Sprite").GetComponent<UISprite>().spriteName);
		Assert.Equal(Localization.instance.Get(tip), Text("Tip_Val"));
		Assert.Null(Find("LoadingBar"));

		List<string> steps = new List<string>();
		UISlider bar = null;
		string label = null;
		// Polls every 0.02 s until the level changes, logging each new LoadingText with the bar
		// value, so three steps at 0.00, 0.50 and 0.80 are expected before the bar ends at 1.
		while (Application.loadedLevelName == "Start")
		{
			bar = bar ?? (Find("LoadingBar") ? Find("LoadingBar").GetComponent<UISlider>() : null);
			if (bar && Text("LoadingText") != label)
			{
				label = Text("LoadingText");
				steps.Add(label + " " + bar.sliderValue.ToString("F2"));
			}
			Host.Run(0.02f);
		}
		Assert.Equal(new[] { "加载中... 0.00", "正在搭建关卡... 0.50", "马上就好... 0.80" }, steps);
		Assert.Equal(1, bar.sliderValue, 3);

		// With the loading display off, the switch to Select happens within a single 0.02 s step.
		GameDataControl.gameData.settingData.loadingDisplay = false;
		LoadStart();
		ui.StartCoroutine(ui.LoadScene("Select"));
		Host.Run(0.02f);
		Assert.Equal("Select", Application.loadedLevelName);
	}

	[Fact]
	public void LeaderboardListsTheTopTenThePlayerAndTheLastPlace()
	{
		// Best time 30.5 s shows as "00:30:50": minutes, seconds, then hundredths.
		GameDataControl.gameData.levelDataSaveArray[0].rank = 2;
		GameDataControl.gameData.levelDataSaveArray[0].bestTime = 30.5f;
		LoadStart();
		Click("ButtonLeaderboard");
		Host.Run(0.02f);
		Assert.Equal("PanelLeaderboardFake", panel);
		Transform rows = Find("LeaderboardContentMount").transform;
		// Fourteen rows: ten top places, a dotted separator at index 10, the player at 11 and the
		// last place at 13, whose rank equals the total player count.
		Assert.Equal(14, rows.childCount);
		for (int i = 0; i < 10; i++)
		{
			Assert.Equal((i + 1).ToString(), rows.GetChild(i).Find("0_Ranking").GetComponent<UILabel>().text);
			// Scores compare as ordinal strings, which orders them because every time has the same
			// fixed-width format.
			Assert.True(i == 0 || string.CompareOrdinal(Row(rows, i - 1, "3_Score"), Row(rows, i, "3_Score")) <= 0);
		}
		Assert.Equal("....................", Row(rows, 10, "2_Country"));
		Assert.Equal("3111", Row(rows, 11, "0_Ranking"));
		Assert.Equal("Player", Row(rows, 11, "1_ID"));
		Assert.Equal("00:30:50", Row(rows, 11, "3_Score"));
		Assert.Equal(Text("TotalPlayer_Num"), Row(rows, 13, "0_Ranking"));
		Assert.Null(Find("ButtonPreviousLeaderboard"));

		Click("ButtonNextLeaderboard");
		Host.Run(0.02f);
		// On the second board the player has no saved result, so the player row shows the unranked
		// and unfinished texts and the last place moves up to index 11.
		Assert.Equal("第 2 关  平缓斜坡", Text("LeaderboardIndex"));
		Assert.Equal(Text("TotalPlayer_Num"), Row(rows, 11, "0_Ranking"));
		Assert.Equal("暂无排名", Row(rows, 12, "0_Ranking"));
		Assert.Equal("未完成", Row(rows, 12, "3_Score"));

		// Pressing next totalLevelNumber times from index 1 must stop at the last index, and the
		// next button then disappears.
		for (int i = 0; i < SystemData.totalLevelNumber; i++)
		{
			ui.SendMessage("OnPressNextLeaderboard", null);
		}
		Assert.Equal(SystemData.totalLevelNumber - 1, rows.GetComponent<Leaderboard>().leaderboardindex);
		Assert.Null(Find("ButtonNextLeaderboard"));
		Click("ButtonExitLeaderboard");
		Assert.Equal("PanelStart", panel);
	}

	/// <summary>
	/// Reads the label text in the named column of one row child.
	/// </summary>
	static string Row(Transform rows, int row, string column)
	{
		return rows.GetChild(row).Find(column).GetComponent<UILabel>().text;
	}
}

// Profile and codes, links, exit.
public class ProfileLinksAndExitTests : StartTest
{
	static void Type(string field, string typed)
	{
		// Submits the text as if typed and confirmed.
		Find(field).GetComponent<UIInput>().Submit(typed);
	}

	[Fact]
	public void ProfileFieldsComeFromTheSaveAndGoBackWithTheCodes()
	{
		UserData user = GameDataControl.gameData.userData;
		user.country = "Norway";
		LoadStart();
		Click("ButtonProfile");
		Assert.Equal("PanelProfile", panel);
		Assert.Equal("Player", Find("IDInput").GetComponent<UIInput>().text);
		Assert.Equal("Norway", Find("CountryInput").GetComponent<UIInput>().text);
		Type("IDInput", "Roller");
		Type("CountryInput", "Chile");
		Assert.Equal("Roller", user.id);
		Assert.Equal("Chile", user.country);
		Click("ButtonExitProfile");
		Assert.Equal("PanelStart", panel);
		Click("ButtonProfile");
		Assert.Equal("Roller", Find("IDInput").GetComponent<UIInput>().text);
		Assert.Equal("Chile", Find("CountryInput").GetComponent<UIInput>().text);

		// An unknown code changes nothing; the coins code sets coins to 1000000 and plays GetCoin;
		// the no-ads code sets the static noAD flag.
		Type("CheatCodeInput", "SOMETHING_ELSE");
		Assert.Equal(0, user.coin);
		Assert.False(SystemData.noAD);
		Type("CheatCodeInput", "CHEAT_CODE_COINS");
		Assert.Equal(1000000, user.coin);
		Assert.Equal("GetCoin", NGUITools.lastSound.name);
		Type("CheatCodeInput", "CHEAT_CODE_NO_ADS");
		Assert.True(SystemData.noAD);
	}

	[Fact]
	public void EachLinkOpensItsAddressAndReviewPicksTheStorePageByBuild()
	{
		LoadStart();
		// URLs are checked in click order; in the default build Review opens the Chinese store
		// page and marks the user as reviewed.
		string[] links = { "Promote1", "Promote2", "Promote3", "QQ", "QQGroup", "Email", "TapTap", "BiliBili", "Facebook", "Twitter", "Youtube", "Review" };
		foreach (string link in links)
		{
			Click("Button" + link);
		}
		Assert.Equal(new[] { SystemData.promoteStorePage1, SystemData.promoteStorePage2, SystemData.promoteStorePage3,
			SystemData.qq, SystemData.qqGroup, SystemData.email, SystemData.taptapPage, SystemData.bilibiliPage,
			SystemData.faceBookPage, SystemData.twitterPage, SystemData.youtubePage, SystemData.thisStorePageCH }, Host.openedUrls);
		Assert.True(GameDataControl.gameData.userData.reviewed);

		// With googlePlay set, Review opens the English store page instead.
		SystemData.googlePlay = true;
		Click("ButtonReview");
		Assert.Equal(SystemData.thisStorePageEN, Host.openedUrls[Host.openedUrls.Count - 1]);
	}

	[Fact]
	public void EscapeShowsThePromptForTwoSecondsAndASecondEscapeInsideQuits()
	{
		LoadStart();
		Host.Run(2.1f);
		// The prompt lasts 2 s: it is gone after 2.1 s, and a second Escape 1 s after it reappears
		// quits.
		PressEscape();
		Assert.NotNull(Find("ExitPrompt"));
		Host.Run(2.1f);
		Assert.Null(Find("ExitPrompt"));
		PressEscape();
		Assert.NotNull(Find("ExitPrompt"));
		Assert.False(Host.quit);
		Host.Run(1);
		PressEscape();
		Assert.True(Host.quit);
	}
}

// Language, splash and title cameras.
public class LanguageAndTitleTests : StartTest
{
	[Fact]
	public void TheSavedLanguageAppliesAndTheButtonCyclesAndRelabels()
	{
		GameDataControl.gameData.settingData.language = 1;
		LoadStart();
		// Saved language 1 gives English; the button cycles to 0, then back to English and loads
		// the dictionary file into the fix font.
		Assert.Equal("Tilt your phone gently: small moves give better control.", Text("Tip"));
		Click("ButtonLanguage");
		Assert.Equal(0, GameDataControl.gameData.settingData.language);
		Assert.Equal("轻轻倾斜手机，小幅动作更好控制。", Text("Tip"));
		Click("ButtonLanguage");
		Assert.Equal("English", Localization.instance.currentLanguage);
		Assert.Equal(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "ChineseDictionary2000.txt")),
			Find("FontFix").GetComponent<FixFontBugs>().baseFont.requestedCharacters);
	}

	[Fact]
	public void SplashFadesInAndOutThenLoadsTheStory()
	{
		Load("Splash");
		UISprite splash = Find("Splash").GetComponent<UISprite>();
		// Alpha reaches about 0.5 at 0.5 s, 1 at 1.9 s, falls to about 0.5 at 2.5 s, and Story
		// loads by 3.1 s.
		Host.Run(0.5f);
		Assert.Equal(0.5f, splash.color.a, 1);
		Host.Run(1.4f);
		Assert.Equal(1, splash.color.a);
		Host.Run(0.6f);
		Assert.Equal(0.5f, splash.color.a, 1);
		Assert.Equal("Splash", Application.loadedLevelName);
		Host.Run(0.6f);
		Assert.Equal("Story", Application.loadedLevelName);
	}

	[Fact]
	public void TitleCameraDriftsAndTheOrbitCameraTurnsByItselfAndByDragWithinItsZoom()
	{
		LoadStart();
		Transform title = Find("Main Camera").transform;
		Host.Run(1);
		// From the start position (0, 5, -10), one second of drift moves about 0.1 on each axis
		// with equal magnitudes.
		Vector3 drift = title.position - new Vector3(0, 5, -10);
		Assert.InRange(Mathf.Abs(drift.x), 0.09f, 0.11f);
		Assert.Equal(Mathf.Abs(drift.x), Mathf.Abs(drift.y), 4);
		Assert.Equal(Mathf.Abs(drift.x), Mathf.Abs(drift.z), 4);

		CameraOrbit orbit = Find("OrbitCamera").GetComponent<CameraOrbit>();
		float yaw = orbit.transform.eulerAngles.y;
		Host.Run(1);
		// The orbit turns 3 degrees per second by itself at a fixed 10 degree pitch.
		Assert.Equal(yaw + 3, orbit.transform.eulerAngles.y, 1);
		Assert.Equal(10, orbit.transform.eulerAngles.x, 1);

		yaw = orbit.transform.eulerAngles.y;
		// A 10-pixel drag adds 5 degrees, plus 3 × 0.02 = 0.06 from the automatic turn in that
		// step.
		Input.SetTouches(new Touch(Vector2.zero, new Vector2(10, 0), TouchPhase.Moved));
		Host.Run(0.02f);
		Assert.Equal(yaw + 5 + 0.06f, orbit.transform.eulerAngles.y, 2);

		// A two-finger move sets the distance to 2, and three moves at narrower spreads set it to
		// 6.
		Input.SetTouches(Finger(100, 10), Finger(-100, -10));
		Host.Run(0.02f);
		Assert.Equal(2, orbit.distance);
		for (int spread = 90; spread > 60; spread -= 10)
		{
			Input.SetTouches(Finger(spread, 10), Finger(-spread, -10));
			Host.Run(0.02f);
		}
		Assert.Equal(6, orbit.distance);
		// Clears touches so no input carries into later steps.
		Input.SetTouches();
	}

	static Touch Finger(float x, float dx)
	{
		return new Touch(new Vector2(x, 0), new Vector2(dx, 0), TouchPhase.Moved);
	}
}
