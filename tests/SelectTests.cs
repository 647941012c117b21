/*
 * Drives the Select scene through its NGUI buttons and checks the panels, labels and save data
 * each press leaves behind: level pages, ball choice and unlocking, the prize wheel, the shop,
 * reminder dialogs and the rewarded-video coin button. SelectTest holds the shared steps:
 * LoadSelect loads the scene and runs it briefly, LevelButton reaches the button in a numbered
 * slot of LevelButtonPlace, and Press clicks a Transform where Click takes an object name. Timed
 * panels are waited out with Host.Run, such as 3.1 s for a message panel to give way.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// The select scene built by the start's scene builder.
/// </summary>
public abstract class SelectTest : LevelTest
{
	protected static int coin
	{
		get { return GameDataControl.gameData.userData.coin; }
	}

	protected static void LoadSelect()
	{
		Load("Select");
		// The short run lets the scene's start-up code fill the level buttons and labels before
		// any assertion reads them.
		Host.Run(0.1f);
	}

	protected static Transform LevelButton(int place)
	{
		// Slots are numbered from 0 on each page, and a slot can be empty, as slot 0 on the last
		// page is, so check childCount before calling this there.
		return Find("LevelButtonPlace").transform.Find(place.ToString()).GetChild(0);
	}

	protected static void Press(Transform button)
	{
		UICamera.Click(button.gameObject);
	}
}

// Level pages.
public class LevelPageTests : SelectTest
{
	[Fact]
	public void ButtonsShowNumbersLocksAndStarsPageByPageWithinBounds()
	{
		LevelDataSave[] levels = GameDataControl.gameData.levelDataSaveArray;
		// Ranks 2 and 3 give the 5 total stars; finishing level 2 opens level 3 (button 2), which
		// shows no stars, while level 4 stays locked, grey and without its number.
		levels[0].rank = 2;
		levels[1].rank = 3;
		LoadSelect();
		Assert.Equal("PanelSelectLevel", panel);
		Assert.Equal("5", Text("TotalStar"));
		Assert.Equal("1", LevelButton(0).Find("Index").GetComponent<UILabel>().text);
		Assert.False(LevelButton(0).Find("Lock").GetComponent<UISprite>().enabled);
		Assert.Equal(2, Lit(LevelButton(0).Find("Stars")));
		Assert.False(LevelButton(2).Find("Lock").GetComponent<UISprite>().enabled);
		Assert.False(LevelButton(2).Find("Stars/0").gameObject.activeSelf);
		Assert.True(LevelButton(3).Find("Lock").GetComponent<UISprite>().enabled);
		Assert.False(LevelButton(3).Find("Index").GetComponent<UILabel>().enabled);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), LevelButton(3).Find("Background").GetComponent<UISprite>().color);
		Assert.Null(Find("ButtonPreviousLevelPage"));
		Assert.Null(Find("MoreLevels"));
		Assert.Equal("Backdrop_0", Find("_Backdrop").renderer.sharedMaterial.mainTexture.name);

		// Page 1 starts at level 7, so each page holds six buttons; page 2 is the last, with
		// MoreLevels in place of a next button and an empty first slot, and it keeps page 1's
		// backdrop.
		Click("ButtonNextLevelPage");
		Host.Run(0.02f);
		Assert.Equal("7", LevelButton(0).Find("Index").GetComponent<UILabel>().text);
		Assert.Equal("Backdrop_1", Find("_Backdrop").renderer.sharedMaterial.mainTexture.name);
		Click("ButtonNextLevelPage");
		Host.Run(0.02f);
		Assert.NotNull(Find("MoreLevels"));
		Assert.Null(Find("ButtonNextLevelPage"));
		Assert.Equal(0, Find("LevelButtonPlace").transform.Find("0").childCount);
		Assert.Equal("Backdrop_1", Find("_Backdrop").renderer.sharedMaterial.mainTexture.name);
		// Sending the page messages past either end leaves levelPageIndex at 2 or at 0, so the
		// handlers stay in range even when called without their buttons.
		Find("_SelectCenter").SendMessage("OnPressNextLevelPage");
		Assert.Equal(2, GameDataControl.gameData.userData.levelPageIndex);

		Click("ButtonPreviousLevelPage");
		Click("ButtonPreviousLevelPage");
		Find("_SelectCenter").SendMessage("OnPressPreviousLevelPage");
		Assert.Equal(0, GameDataControl.gameData.userData.levelPageIndex);
	}

	[Fact]
	public void LockedLevelsTellWhatOpensThem()
	{
		LoadSelect();
		Press(LevelButton(2));
		Assert.Equal("PanelMessage", panel);
		Assert.Equal("通过上一关即可开启本关。", Text("PanelMessageLabel"));
		Host.Run(3.1f);
		Assert.Equal("PanelSelectLevel", panel);

		Click("ButtonNextLevelPage");
		Host.Run(0.02f);
		// Button 4 on page 1 is level 6 + 4 + 1 = 11, so its message names level 10 as the one to
		// finish.
		Press(LevelButton(4));
		Assert.Equal("完成第 10 关即可开启第 11 关。", Text("PanelMessageLabel"));
	}
}

// Ball choice, unlocking all levels.
public class BallChoiceTests : SelectTest
{
	[Fact]
	public void BallsShowTheirStatsUnlockForTheirPriceAndGainLivesFor1000()
	{
		// 1600 coins cover the 500 ball and then the 1000 life: 1600 - 500 = 1100, then 1100 -
		// 1000 = 100, and the ball's life goes to 4.
		GameDataControl.gameData.userData.coin = 1600;
		LoadSelect();
		Press(LevelButton(0));
		Host.Run(0.02f);
		Assert.Equal("PanelSelectBall", panel);
		Assert.NotNull(Find("BallBase").transform.Find("Glass_Ball(Clone)"));
		Assert.Equal(2, Lit(Find("ParaSpeed").transform));
		Assert.Equal(4, Lit(Find("ParaAccel").transform));
		Assert.Equal("玻璃球：轻巧，转向灵活。", Text("BallDescription/Label"));
		Assert.Equal("1/3", Text("UnlockedBallCount"));
		Assert.Null(Find("ButtonPreviousBall"));

		Click("ButtonNextBall");
		Assert.NotNull(Find("UnlockBall"));
		Assert.Null(Find("ButtonStart"));
		Assert.Equal("500", Text("Unlock_Ball_Price"));
		Click("UnlockBall");
		Assert.Equal(1100, coin);
		Assert.Equal("2/3", Text("UnlockedBallCount"));
		Assert.NotNull(Find("ButtonStart"));
		Click("ButtonAddMaxLife");
		Assert.Equal(100, coin);
		Assert.Equal(4, GameDataControl.gameData.ballDataSaveArray[1].life);
		Assert.Equal("x4", Text("MaxLife"));
		// The coin label catches up with the new total only after a second of play.
		Host.Run(1);
		Assert.Equal("100", Text("CoinSetLabel"));

		Click("ButtonNextBall");
		Assert.Null(Find("ButtonNextBall"));
		// Ball index 2 is the last, so the next-ball message leaves it there; its price is more
		// than the 100 coins left, so the confirm offers the shop.
		Find("_SelectCenter").SendMessage("OnPressNextBall");
		Assert.Equal(2, GameDataControl.gameData.userData.ballIndex);
		Click("UnlockBall");
		Assert.Equal("水晶不足，去商店看看？", Text("LabelConfirm"));
		Click("ButtonConfirmYes");
		Assert.Equal("PanelShop", panel);
	}

	[Fact]
	public void WithoutInAppPurchaseNotEnoughCoinsIsANotice()
	{
		// With noIAP set, the shortage shows a notice instead of the shop offer, and closing it
		// returns to ball choice.
		SystemData.noIAP = true;
		LoadSelect();
		Press(LevelButton(0));
		Click("ButtonNextBall");
		Click("UnlockBall");
		Assert.Equal("PanelNoti", panel);
		Assert.Equal("水晶不足，多玩几关来收集吧！", Text("LabelNoti"));
		Click("ButtonNoti");
		Assert.Equal("PanelSelectBall", panel);
	}

	[Fact]
	public void StartGoesThroughTheLoadingScreenOrStraightToTheLevel()
	{
		LoadSelect();
		Press(LevelButton(0));
		Click("ButtonStart");
		// With the loading screen on, Select is still loaded after 1 s behind PanelLoading and
		// Level0 is loaded 6 s later; with it off, Level0 loads at once.
		Host.Run(1);
		Assert.Equal("PanelLoading", panel);
		Assert.Equal("Select", Application.loadedLevelName);
		Host.Run(6);
		Assert.Equal("Level0", Application.loadedLevelName);

		GameDataControl.gameData.settingData.loadingDisplay = false;
		LoadSelect();
		Press(LevelButton(0));
		Click("ButtonStart");
		Host.Run(0.02f);
		Assert.Equal("Level0", Application.loadedLevelName);
	}

	[Fact]
	public void AllLevelsUnlockFor4000Coins()
	{
		// 4100 - 4000 leaves 100; the unlock button and level 6's lock are gone once a second has
		// passed.
		GameDataControl.gameData.userData.coin = 4100;
		LoadSelect();
		Assert.Equal("4000", Text("Unlock_AllLevels_Price"));
		Click("ButtonUnlockAllLevels");
		Assert.Equal(100, coin);
		Assert.True(GameDataControl.CheckAllLevelUnlocked());
		Host.Run(1);
		Assert.Null(Find("ButtonUnlockAllLevels"));
		Assert.False(LevelButton(5).Find("Lock").GetComponent<UISprite>().enabled);
		Assert.Equal("100", Text("CoinSetLabel"));
	}
}

// Prize wheel.
public class PrizeWheelTests : SelectTest
{
	[Fact]
	public void ThreeSpinsADayPayThePickedCellThenADayCountdown()
	{
		LoadSelect();
		PrizeWheel wheel = Find("PrizeWheel").GetComponent<PrizeWheel>();
		Click("ButtonPrizeWheelSign");
		Assert.Equal("PanelPrizeWheel", panel);
		Assert.Equal("今日剩余次数: 3", Text("RemainingTimes"));
		for (int spin = 0; spin < 3; spin++)
		{
			int before = coin;
			Click("ButtonStartPrizeWheel");
			// endIndex is set when the spin starts, so the stop angle and the reward can be
			// checked against it.
			int picked = wheel.endIndex;
			Assert.Null(Find("ButtonStartPrizeWheel"));
			// The 3000-step cap ends the loop if the wheel keeps running, so the range check fails
			// instead of the test hanging.
			for (int i = 0; i < 3000 && wheel.running; i++)
			{
				Host.Run(0.02f);
			}
			// Each of the eight cells covers 45 degrees, so cell picked spans 45 * picked to 45 *
			// picked + 45.
			Assert.InRange(wheel.pointer.eulerAngles.z, 45 * picked, 45 * picked + 45);
			Host.Run(1.1f);
			// The reward is paid within 1.1 s of the stop, and the result gives way to the wheel
			// panel after 3.1 s more.
			Assert.Equal(before + int.Parse(wheel.prizeWheelCells[picked].reward), coin);
			Host.Run(3.1f);
			Assert.Equal("PanelPrizeWheel", panel);
		}
		Assert.Null(Find("ButtonStartPrizeWheel"));
		Assert.Null(Find("RemainingTimes"));
		// After the third spin the countdown shows a full day less a few seconds.
		Assert.StartsWith("下次转盘还需 23:59:", Text("TimeLeft_Set/Label"));

		// Moving the last sign time back 24 hours restores three spins on the next update.
		GameDataControl.gameData.userData.lastSignTime = System.DateTime.Now.AddHours(-24);
		Host.Run(0.1f);
		Assert.Equal("今日剩余次数: 3", Text("RemainingTimes"));
	}

	[Fact]
	public void PrizesArePickedByTheirWeightAndTheStopKeepsOffCellBorders()
	{
		LoadSelect();
		PrizeWheel wheel = Find("PrizeWheel").GetComponent<PrizeWheel>();
		int[] weights = { 1, 40, 20, 40, 15, 40, 10, 40 };
		int[] counts = new int[8];
		// A fixed seed makes the 2060 draws the same on every run.
		Random.seed = 7;
		// The weights sum to 206, so 2060 draws expect weight * 10 per cell; the check allows 30
		// percent plus 8 either way, so weight 40 must land between 272 and 528.
		for (int i = 0; i < 2060; i++)
		{
			wheel.Reset(false);
			counts[wheel.endIndex]++;
			// The stop angle stays 5 degrees inside both borders of its cell.
			Assert.InRange(wheel.angleEnd, 45 * wheel.endIndex + 5, 45 * wheel.endIndex + 40);
		}
		for (int i = 0; i < 8; i++)
		{
			Assert.InRange(counts[i], weights[i] * 10 * 0.7f - 8, weights[i] * 10 * 1.3f + 8);
		}
	}
}

// Shop.
public class ShopTests : SelectTest
{
	[Fact]
	public void PacksGoThroughThePaymentSdkWhichAnswersUnpaidUnlessATestSaysPaid()
	{
		LoadSelect();
		Click("ButtonEnterShop");
		Assert.Equal("PanelShop", panel);
		Assert.True(GameDataControl.gameData.userData.showedShop);
		Assert.Equal("+2500", Text("Coin_Label_Small"));
		// The payment SDK answers unpaid unless told otherwise, so the small pack adds no coins
		// and the shop stays open.
		Click("ButtonBuySmall");
		Assert.Equal("PanelShop", panel);
		Assert.Equal(0, coin);

		// Once it answers paid, the medium pack adds 5000 and unlock-all opens every level and
		// ball 2.
		JavaSide.MyPay.AnswerPaid(true);
		Click("ButtonBuyMedium");
		Assert.Equal(5000, coin);
		Assert.Equal("购买成功，水晶已到账！", Text("PanelMessageLabel"));
		Host.Run(3.1f);
		Assert.Equal("PanelShop", panel);
		Click("ButtonUnlockAllItems");
		Assert.True(GameDataControl.CheckAllLevelUnlocked());
		Assert.False(GameDataControl.gameData.ballDataSaveArray[2].locked);
		Assert.Equal("购买成功，全部内容已解锁！", Text("PanelMessageLabel"));
	}

	[Fact]
	public void RestoreAsksTheAppStore()
	{
		LoadSelect();
		Click("ButtonEnterShop");
		Click("ButtonRestore");
		Assert.Equal("购买没有成功。", Text("PanelMessageLabel"));
		Assert.False(GameDataControl.CheckAllLevelUnlocked());
		Host.Run(3.1f);
		Assert.Equal("PanelShop", panel);
		// A recorded purchase turns the next restore into a success that unlocks all levels.
		AppStore.RecordPurchase(true);
		Click("ButtonRestore");
		Assert.True(GameDataControl.CheckAllLevelUnlocked());
		Assert.Equal("购买已恢复，全部内容已解锁！", Text("PanelMessageLabel"));
	}

	[Fact]
	public void WithoutInAppPurchaseTheShopIsANoticeThatOpensTheStorePage()
	{
		SystemData.noIAP = true;
		LoadSelect();
		Click("ButtonEnterShop");
		Assert.Equal("PanelNoti", panel);
		Assert.Equal("我们十分抱歉，此版本已经过时，不支持商店等最新的功能。", Text("LabelNoti"));
		Click("ButtonNoti");
		// Closing the notice opens SystemData.taptapPage and nothing else, and returns to level
		// selection.
		Assert.Equal(new[] { SystemData.taptapPage }, Host.openedUrls);
		Assert.Equal("PanelSelectLevel", panel);
	}
}

// Reminders, extra coins.
public class ReminderTests : SelectTest
{
	/// <summary>
	/// Opening the ball panel and going back is the return on which the reminders are checked.
	/// </summary>
	static void BackFromTheBalls()
	{
		Press(LevelButton(0));
		Host.Run(0.02f);
		Click("ButtonSelectLevel");
	}

	[Fact]
	public void ReviewShopAndShareRemindersComeAfterTheirTimesOnceUntilDone()
	{
		UserData user = GameDataControl.gameData.userData;
		// Each counter sits one short of a multiple of 60 (360, 240, 480), and the 1.1 s run
		// carries all three over it; the review comes first, then the shop, then the share on
		// leaving the shop.
		user.countTimeToReview = 359;
		user.countTimeToShowShop = 239;
		user.countTimeToShare = 479;
		LoadSelect();
		Assert.Equal("PanelSelectLevel", panel);
		Host.Run(1.1f);

		BackFromTheBalls();
		Assert.Equal("喜欢这个游戏吗？给我们评个分吧？", Text("LabelConfirm"));
		Click("ButtonConfirmYes");
		Assert.True(user.reviewed);
		Assert.Equal(new[] { SystemData.thisStorePageCH }, Host.openedUrls);

		BackFromTheBalls();
		Assert.Equal("商店里有水晶包，去看看？", Text("LabelConfirm"));
		Click("ButtonConfirmYes");
		Assert.Equal("PanelShop", panel);

		Click("ButtonExitShop");
		Assert.Equal("把游戏分享给朋友？", Text("LabelConfirm"));
		Click("ButtonConfirmYes");
		// One frame lets the share finish, which hands a single file to the share SDK.
		Host.Run(0.02f);
		Assert.True(user.shared);
		Assert.Single(JavaSide.MyShare.sharedFiles);

		// With all three done, countTimeToReview is back to 0 and a return opens no dialog.
		Host.Run(1);
		Assert.Equal(0, user.countTimeToReview);
		BackFromTheBalls();
		Assert.Equal("PanelSelectLevel", panel);
	}

	[Fact]
	public void AVideoGivesTwentyCrystalsAndItsButtonShowsOnlyWhileOneIsReady()
	{
		// With neither network filled there is no button; once Vungle fills, 5 s is enough for it
		// to appear.
		Vungle.SetNoFill(true);
		MobileAds.SetNoFill(true);
		LoadSelect();
		Assert.Null(Find("ButtonExtraCoin"));

		Vungle.SetNoFill(false);
		Host.Run(5);
		Click("ButtonExtraCoin");
		Assert.Equal(20, coin);
		Assert.Equal("恭喜您获得20个水晶！", Text("PanelMessageLabel"));
	}
}
