/*
 * Runs the level-select, ball-select, prize-wheel and shop screens of one scene. Start finds the
 * scene's UI objects by name, builds the purchase list, works out the level page count and opens
 * the level panel. Panels are switched through UIPanelControl, and player progress (coins, page
 * and ball index, locks, timers) lives in GameDataControl.gameData, which the handlers read and
 * write directly. Update adds to the reminder timers each frame and refreshes the prize-wheel
 * countdown, the extra-coin button and the ball base. Coins are spent through UseCoin and earned
 * through GetCoin, and both animate the coin label.
 */
using UnityEngine;
using System.Collections;

public class SelectCenter : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake to the first instance; any later copy destroys its own game object.
	/// </summary>
	public static SelectCenter Instance;
	
	private string appkey = "YOUR_TRPAY_APP_KEY";
	/// <summary>
	/// Assigned only in InitTrPay, which Start calls only when SystemData.noIAP is false and which
	/// returns early when SystemData.debugInEditor is set.
	/// </summary>
	private AndroidJavaObject trPayInstance;
	/// <summary>
	/// Filled in Start with four entries: indexes 0 to 2 are coin packs and index 3 is the
	/// unlock-all item. The coin field holds either an amount as text or "unlock_all", which
	/// GetPurchase tests for.
	/// </summary>
	public PurchaseData [] purchaseData;

	public GameObject ballBase;

	/// <summary>
	/// True while saved spins remain. UpdateGift sets it back to true once the waiting interval has
	/// passed, and OnPressStartPrizeWheel clears it when spins reach zero.
	/// </summary>
	private bool timeToGetGift;
	public GameObject uiBtnGiftSign;
	public GameObject uiTimeLeft;

	public GameObject uiFxClickGift;

	public GameObject uiLevelButtonPrefab;
	private Color levelButtonActiveColor;
	private Color levelButtonInActiveColor;
	public GameObject uiLevelButtonPlace;
	public Transform[] levelButtons;

	public GameObject uiCoinSet;
	public GameObject uiCoinSetPlus;
	public GameObject uiBtnExtraCoin;
	
	public int unlockAllLevelsPrice = 4000;
	public int addMaxLifePrice = 1000;

	public PrizeWheel uiPrizeWheel;
	public GameObject uiPrizeWheelTimes;
	/// <summary>
	/// Wait in seconds between spin refills: 86400 seconds is 24 hours.
	/// </summary>
	private int giftTimeInterval = 86400;

	public GameObject uiPreviousLevelPage;
	public GameObject uiNextLevelPage;
	public GameObject uiPreviousBall;
	public GameObject uiNextBall;
	public GameObject uiMaxLifeSet;
	public GameObject uiMaxLifeIcon;
	public GameObject uiMaxLife;
	public GameObject uiStartLevel;
	public GameObject uiTotalStar;
	public GameObject uiUnlockBall;
	public GameObject uiUnlockAllLevels;
	public GameObject uiChangeBallLife;
	
	public GameObject uiUnlockBallPrice;
	public GameObject uiUnlockAllLevelsPrice;
	public GameObject uiAddMaxLifePrice;
	
	public GameObject uiParaSpeed;
	public GameObject uiParaAccel;
	public GameObject uiParaHandle;
	
	public GameObject uiBallDescription;
	
	public GameObject uiPanelMessageLabel;
	public GameObject uiMoreLevelsLabel;
	
	public GameObject uiCoinPackSmallLabel;
	public GameObject uiCoinPackMediumLabel;
	public GameObject uiCoinPackBigLabel;

	public GameObject uiShopNote;
	
	public GameObject uiUnlockedBallCount;
	
	private GameObject currentBall;

	/// <summary>
	/// Set when an unlocked level is chosen, so leaving the shop goes back to ball selection
	/// instead of the level list.
	/// </summary>
	public bool finishSelectLevel = false;
	/// <summary>
	/// Zero-based level number, parsed from the button label minus one; OnPressStart loads the
	/// scene "Level" plus this number.
	/// </summary>
	public int levelIndex;
	
	/// <summary>
	/// Index of the last level page. This page holds no levels and shows only the MoreLevels label.
	/// </summary>
	private int maxLevelPage = 1;
	private int prizeWheelTimesMax = 3;
	
	public Material backdropMat;
	/// <summary>
	/// One texture per page index 0..maxLevelPage; the last slot reuses the one before it.
	/// </summary>
	public Texture2D[] backdropTextures;
	
	void Awake()
	{
		if(Instance && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		Instance = this;

		// Time.timeScale persists across scene loads, so it is set back to normal speed here.
		Time.timeScale = 1f;
	}
	
	// Use this for initialization
	void Start () 
	{
		if(MusicCenter.Instance)
		{
			MusicCenter.Instance.Play("Intro");
		}
		
		if(GameDataControl.gameData.userData.prizeWheelTimes > 0)
		{timeToGetGift = true;}
		else{timeToGetGift = false;}

		//PanelShop
		purchaseData = new PurchaseData[4];

		purchaseData[0] = new PurchaseData("crystal_small", "迷你水晶包（2500个水晶）", "2500", "4.99");
		purchaseData[1] = new PurchaseData("crystal_medium", "普通水晶包（5000个水晶）", "5000", "8.99");
		purchaseData[2] = new PurchaseData("crystal_big", "超级水晶包（10000个水晶）", "10000", "16.99");
		purchaseData[3] = new PurchaseData("unlock_all", "解锁全部内容（霸王权限）", "unlock_all", "49.99");

		// Taken from the prefab's Background sprite so unlocked buttons keep their authored color,
		// while locked ones turn gray.
		levelButtonActiveColor = uiLevelButtonPrefab.transform.Find("Background").GetComponent<UISprite>().color;
		levelButtonInActiveColor = Color.gray;

		// GameObject.Find returns only active objects, so every object looked up here must be
		// active when Start runs.
		ballBase = GameObject.Find("BallBase");

		uiFxClickGift = GameObject.Find("FX_Star_Gush");

		uiCoinSet = GameObject.Find("CoinSet");
		uiCoinSetPlus = MyTools.FindInChildren(uiCoinSet,"Plus");
		uiBtnExtraCoin = GameObject.Find("ButtonExtraCoin");
		
		uiPrizeWheel = GameObject.Find("PrizeWheel").GetComponent<PrizeWheel>();
		uiPrizeWheelTimes = GameObject.Find("RemainingTimes");

		uiPreviousLevelPage = GameObject.Find("ButtonPreviousLevelPage");
		uiNextLevelPage = GameObject.Find("ButtonNextLevelPage");
		
		uiPreviousBall = GameObject.Find("ButtonPreviousBall");
		uiNextBall = GameObject.Find("ButtonNextBall");

		uiMaxLifeSet = GameObject.Find("MaxLifeSet");
		uiMaxLifeIcon = GameObject.Find("MaxLife_Icon");
		uiMaxLife = GameObject.Find("MaxLife");

		uiStartLevel = GameObject.Find("ButtonStart");

		uiTotalStar = GameObject.Find("TotalStar");
		uiUnlockBall = GameObject.Find("UnlockBall");
		uiUnlockAllLevels = GameObject.Find("ButtonUnlockAllLevels");
		uiChangeBallLife = GameObject.Find("ChangeBallLife");
		
		
		uiUnlockBallPrice = GameObject.Find("Unlock_Ball_Price");
		uiUnlockAllLevelsPrice = GameObject.Find("Unlock_AllLevels_Price");
		uiAddMaxLifePrice = GameObject.Find("AddMaxLife_Price");
		
		uiParaSpeed = GameObject.Find("ParaSpeed");
		uiParaAccel = GameObject.Find("ParaAccel");
		uiParaHandle = GameObject.Find("ParaHandle");

		uiBallDescription = GameObject.Find("BallDescription");

		uiPanelMessageLabel = GameObject.Find("PanelMessageLabel");
		
		uiMoreLevelsLabel = GameObject.Find ("MoreLevels");

		uiBtnGiftSign = GameObject.Find("ButtonPrizeWheelSign");
		uiTimeLeft = GameObject.Find ("TimeLeft_Set");
		uiCoinPackSmallLabel = GameObject.Find("Coin_Label_Small");
		uiCoinPackMediumLabel = GameObject.Find("Coin_Label_Medium");
		uiCoinPackBigLabel = GameObject.Find("Coin_Label_Big");
		// Must run after purchaseData is built and the three labels are found, because it reads
		// both.
		UpdateCoinPack();
		
		uiShopNote = GameObject.Find("ShopNote");
		if (GameDataControl.gameData.settingData.language == 0)
		{
			uiShopNote.SetActive(true);
		}
		else
		{
			uiShopNote.SetActive(false);
		}
		
		uiUnlockedBallCount = GameObject.Find("UnlockedBallCount");
		
		uiLevelButtonPlace = GameObject.Find("LevelButtonPlace");
		// Slots are found by child names "0", "1" and so on, so the children of LevelButtonPlace
		// must be named with consecutive indexes.
		levelButtons = new Transform[uiLevelButtonPlace.transform.childCount];
		for (int i = 0; i < levelButtons.Length; i++)
		{
			levelButtons[i] = uiLevelButtonPlace.transform.Find(i.ToString());
		}
		
		// Example: 25 levels and 12 slots give ceil(25/12) = 3, minus 1 = 2, then the increment
		// makes 3. Pages 0 to 2 hold levels and page 3 is the extra page.
		maxLevelPage = Mathf.CeilToInt((float)GameDataControl.gameData.levelDataSaveArray.Length / levelButtons.Length) - 1;
		//因为大于1关的level都是锁住的，所以还需要多生成一页
		maxLevelPage++;
		
		print("maxLevelPage = " + maxLevelPage);
		
		// A saved index that points at the extra page is stepped back one, so the screen opens on
		// a page that has level buttons.
		if (GameDataControl.gameData.userData.levelPageIndex == maxLevelPage)
		{
			GameDataControl.gameData.userData.levelPageIndex--;
		}
		
		SetUICoinSetActive(true);
		InitializeUICoin();

		uiAddMaxLifePrice.GetComponent<UILabel>().text = addMaxLifePrice.ToString();

		uiTotalStar.GetComponent<UILabel>().text = GameDataControl.GetTotalRank().ToString();
		
		if(!SystemData.noIAP)
		{InitTrPay();}
		
		// Uses sharedMaterial, so setting mainTexture changes every renderer that shares this
		// material.
		backdropMat = GameObject.Find("_Backdrop").renderer.sharedMaterial;
		
		// Loads Backdrop_0 up to Backdrop_(maxLevelPage-1); the extra page copies the backdrop of
		// the last level page.
		backdropTextures = new Texture2D[maxLevelPage + 1];
		for (int i = 0; i < backdropTextures.Length - 1; i++)
		{
			backdropTextures[i] = Resources.Load<Texture2D>("Pic/Backdrop_" + i.ToString());
		}
		backdropTextures[backdropTextures.Length - 1] = backdropTextures[backdropTextures.Length - 2];
		
		// Runs last because it needs levelButtons, maxLevelPage and the backdrops set above.
		SelectLevel();
	}

	//TrPay
	private void InitTrPay()
	{
		// In editor debug mode the Android Java calls are skipped.
		if(SystemData.debugInEditor)
		{return;}

		AndroidJavaClass trPayClass = new AndroidJavaClass("com.trsoft.trpay.MyPay");
		// GetInstance receives this object's name, then InitKeyAndChannel receives the key and
		// SystemData.channel; the Java object must exist before Buy is called.
		trPayInstance = trPayClass.CallStatic<AndroidJavaObject>("GetInstance", new object[]{gameObject.name});
		trPayInstance.Call("InitKeyAndChannel",new object[]{appkey, SystemData.channel});
		
	}
	
	private void UpdateCoinPack()
	{
		uiCoinPackSmallLabel.GetComponent<UILabel>().text = "+" + purchaseData[0].coin.ToString();
		uiCoinPackMediumLabel.GetComponent<UILabel>().text = "+" + purchaseData[1].coin.ToString();
		uiCoinPackBigLabel.GetComponent<UILabel>().text = "+" + purchaseData[2].coin.ToString();
	}

	IEnumerator ShowPageAD()
	{
		//刚进入此页面产生的order级别的touch没有了，所以需要等个1秒钟才能播放广告
		yield return new WaitForSeconds(1f);
		print("Ready to Show Interstitial AD.");
		if(ADCenter.Instance)
		{ADCenter.Instance.ShowInters();}
	}

	//更新关卡ui，按照需求判断解锁与否
	private void UpdateLevelButtons()
	{
		// The backdrop is picked by page index, which is why backdropTextures has one entry per
		// page.
		backdropMat.mainTexture = backdropTextures[GameDataControl.gameData.userData.levelPageIndex];

		//计算此页应该显示的关卡按钮个数。最后一页的按钮可能会少一些
		int count = GameDataControl.gameData.levelDataSaveArray.Length - GameDataControl.gameData.userData.levelPageIndex * levelButtons.Length;
		// Example with 25 levels and 12 slots: page 0 gives 25, clamped to 12; page 2 gives 25 -
		// 24 = 1 button. On the extra page the count is negative, but that branch builds no
		// buttons.
		if (count > levelButtons.Length)
		{count = levelButtons.Length;}
		
		// Clears the previous page's buttons from every slot. Destroy takes effect at the end of
		// the frame, so each new button is added beside the old one until then.
		for (int i = 0; i < levelButtons.Length; i++)
		{
			if (levelButtons[i].childCount > 0)
			{
				Destroy(levelButtons[i].GetChild(0).gameObject);
			}
		}

		if(GameDataControl.gameData.userData.levelPageIndex < maxLevelPage)
		{
			uiMoreLevelsLabel.SetActive(false);
			for (int i = 0; i < count; i++)
			{
				//levels是从0开始计数的
				int levelIndex = GameDataControl.gameData.userData.levelPageIndex * levelButtons.Length + i;
				// The local levelIndex hides the field of the same name; the field is not changed
				// here.
				GameObject newLevelButton = Instantiate(uiLevelButtonPrefab,levelButtons[i].position,Quaternion.identity)as GameObject;
				newLevelButton.transform.parent = levelButtons[i];
				newLevelButton.transform.localScale = Vector3.one;
				newLevelButton.transform.localPosition = Vector3.zero;
				// The label is one-based, and OnPressLevelOK parses it back, so it must stay a
				// plain number.
				newLevelButton.GetComponentInChildren<UILabel>().text = (levelIndex + 1).ToString();
				if (!GameDataControl.gameData.levelDataSaveArray[levelIndex].locked)
				{
					newLevelButton.transform.Find("Background").GetComponent<UISprite>().color = levelButtonActiveColor;
					newLevelButton.transform.Find("Lock").GetComponent<UISprite>().enabled = false;
					newLevelButton.transform.Find("Index").GetComponent<UILabel>().enabled = true;
					
					newLevelButton.GetComponentInChildren<ElementControl>().DisplayImmediately(GameDataControl.gameData.levelDataSaveArray[levelIndex].rank);
				}
				else
				{
					newLevelButton.transform.Find("Background").GetComponent<UISprite>().color = levelButtonInActiveColor;
					newLevelButton.transform.Find("Lock").GetComponent<UISprite>().enabled = true;
					newLevelButton.transform.Find("Index").GetComponent<UILabel>().enabled = false;
					// -1 is passed for locked levels, in place of a saved star rank.
					newLevelButton.GetComponentInChildren<ElementControl>().DisplayImmediately(-1);
				}
			}
		}
		else
		{
			uiMoreLevelsLabel.SetActive(true);
		}

		// The first page hides the back arrow and the extra page hides the forward arrow.
		if (GameDataControl.gameData.userData.levelPageIndex == 0)
		{
			uiPreviousLevelPage.SetActive(false);
			uiNextLevelPage.SetActive(true);
		}
		else if (GameDataControl.gameData.userData.levelPageIndex == maxLevelPage)
		{
			uiPreviousLevelPage.SetActive(true);
			uiNextLevelPage.SetActive(false);
		}
		else
		{
			uiPreviousLevelPage.SetActive(true);
			uiNextLevelPage.SetActive(true);
		}
		
		// The unlock-all-levels button and its price show only while at least one level is still
		// locked.
		if (GameDataControl.CheckAllLevelUnlocked())
		{
			uiUnlockAllLevels.SetActive(false);
		}
		else
		{
			uiUnlockAllLevels.SetActive(true);
			uiUnlockAllLevelsPrice.GetComponent<UILabel>().text = unlockAllLevelsPrice.ToString();
		}
	}
	
	//在这里判断已经到第1页，不能再往前翻了
	private void OnPressPreviousLevelPage()
	{
		// Clamped at 0 so repeated presses cannot go below the first page.
		GameDataControl.gameData.userData.levelPageIndex--;
		if(GameDataControl.gameData.userData.levelPageIndex < 0)
		{GameDataControl.gameData.userData.levelPageIndex = 0;}
		UpdateLevelButtons();
	}
	
	//在这里判断已经到最后一页，不能再往后翻了
	private void OnPressNextLevelPage()
	{
		GameDataControl.gameData.userData.levelPageIndex++;
		// Clamped at maxLevelPage, which is the extra page.
		if(GameDataControl.gameData.userData.levelPageIndex > maxLevelPage)
		{GameDataControl.gameData.userData.levelPageIndex = maxLevelPage;}
		UpdateLevelButtons();
	}
	
	private void SelectLevel()
	{
		SetPanelActiveExclusively("PanelSelectLevel");
		
		// Lock states are refreshed before the buttons are drawn, so they match the latest
		// progress.
		GameDataControl.UpdateLevelLocked();
		
		UpdateLevelButtons();
		
		// At most one reminder per call, checked in order: review after 360 seconds, shop after
		// 240, share after 480. Time is added by Update only while its flag is unset. Each counter
		// resets when its branch fires, so the reminder comes back after another interval.
		if (!GameDataControl.gameData.userData.reviewed && GameDataControl.gameData.userData.countTimeToReview > 6 * 60)
		{
			GameDataControl.gameData.userData.countTimeToReview = 0;
			PanelConfirmPara panelPara = new PanelConfirmPara("ReviewReminder",gameObject,"Review");
			UIPanelControl.Instance.ShowPanelConfirm(panelPara);
		}
		else if (!GameDataControl.gameData.userData.showedShop && GameDataControl.gameData.userData.countTimeToShowShop > 4 * 60)
		{
			// With noIAP set the counter still resets but no prompt is shown.
			GameDataControl.gameData.userData.countTimeToShowShop = 0;
			if(!SystemData.noIAP)
			{
				PanelConfirmPara panelPara = new PanelConfirmPara("ShopReminder",gameObject,"OnPressEnterShop");
				UIPanelControl.Instance.ShowPanelConfirm(panelPara);
			}
		}
		else if (!GameDataControl.gameData.userData.shared && GameDataControl.gameData.userData.countTimeToShare > 8 * 60)
		{
			GameDataControl.gameData.userData.countTimeToShare = 0;
			PanelConfirmPara panelPara = new PanelConfirmPara("ShareReminder",gameObject,"Share");
			UIPanelControl.Instance.ShowPanelConfirm(panelPara);
		}
	}
	
	private void OnPressStartPrizeWheel()
	{
		// Every spin stamps lastSignTime, so the 24-hour wait counts from the final spin of the
		// batch.
		GameDataControl.gameData.userData.prizeWheelTimes--;
		if (GameDataControl.gameData.userData.prizeWheelTimes <= 0)
		{
			timeToGetGift = false;
		}
		GameDataControl.gameData.userData.lastSignTime = System.DateTime.Now;
		
		uiPrizeWheel.StartRotate();
	}
	
	private void OnPressEnterPrizeWheel()
	{
		// The wheel is reset both on entering and on exiting its panel.
		uiPrizeWheel.Reset(true);
		SetPanelActiveExclusively("PanelPrizeWheel");
	}
	
	private void OnPressExitPrizeWheel()
	{
		uiPrizeWheel.Reset(true);
		SetPanelActiveExclusively("PanelSelectLevel");
	}
	
	//更新转轮的状态显示
	private void UpdateGift()
	{
		//根据每天3次规则进行判断
		if (!timeToGetGift)
		{
			// Runs every frame once spins are used up. Example: a last spin 20 hours ago gives
			// 86400 - 72000 = 14400 seconds still to wait, shown after the localized prefix.
			System.DateTime lastSignDate = GameDataControl.gameData.userData.lastSignTime;
			System.DateTime currentDate = System.DateTime.Now;
			System.TimeSpan timeInterval = currentDate - lastSignDate;
			float timeForWaiting = giftTimeInterval - (float)timeInterval.TotalSeconds;
			uiTimeLeft.SetActive(true);
			uiPrizeWheelTimes.SetActive(false);
			uiPrizeWheel.avail = false;
			
			string s = uiTimeLeft.GetComponentInChildren<UILocalize>().GetVal();
			s += " " + MyTools.TimeToStringHMS(timeForWaiting);
			uiTimeLeft.GetComponentInChildren<UILabel>().text = s;
			
			uiBtnGiftSign.SetActive(false);
			
			//使用上次登录的时间，判断与新的时间之间的间隔大于24小时就把标志变为可抽奖
			if (lastSignDate.Year == 1 || (int)timeForWaiting <= 0)
			{
				timeForWaiting = 0;
				timeToGetGift = true;
				GameDataControl.gameData.userData.prizeWheelTimes = prizeWheelTimesMax;
			}
		}
		else
		{
			uiTimeLeft.SetActive(false);
			uiPrizeWheelTimes.SetActive(true);
			uiPrizeWheel.avail = true;
			
			uiBtnGiftSign.SetActive(true);
			
			UpdateUIPrizeWheelTimes();
		}
	}
	
	private void UpdateUIPrizeWheelTimes()
	{
		// Language 0 gets the Chinese text; every other language gets English.
		string s = GameDataControl.gameData.userData.prizeWheelTimes.ToString();
		string prizeWheelTimesString = "REMAINING SPINS: " + s;
		//默认为Chinese = 0，所以对比Chinese
		if (GameDataControl.gameData.settingData.language == 0)
		{
			prizeWheelTimesString = "今日剩余次数: " + s;
		}
		uiPrizeWheelTimes.GetComponent<UILabel>().text = prizeWheelTimesString;
	}
	
	private void SelectBall()
	{
		SetPanelActiveExclusively("PanelSelectBall");
		
		UpdateBall();
		UpdateBallUI();
	}
	
	void Update()
	{
		UpdateReviewTime();
		UpdateShopTime();
		UpdateShareTime();
		
		UpdateGift();
		UpdateBtnExtraCoin();
		UpdateBallBase();
	}

	private void UpdateBallBase()
	{
		// Checked every frame, so the ball base is visible only while the ball panel is current.
		if(UIPanelControl.Instance.currentPanelName == "PanelSelectBall")
		{ballBase.SetActive(true);}
		else
		{ballBase.SetActive(false);}
	}
	
	private void UpdateReviewTime()
	{
		if (!GameDataControl.gameData.userData.reviewed)
		{
			// Each timer grows only until its done flag is set; SelectLevel reads and resets them.
			GameDataControl.gameData.userData.countTimeToReview += Time.deltaTime;
		}
	}
	
	private void UpdateShopTime()
	{
		if (!GameDataControl.gameData.userData.showedShop)
		{
			GameDataControl.gameData.userData.countTimeToShowShop += Time.deltaTime;
		}
	}
	
	private void UpdateShareTime()
	{
		if (!GameDataControl.gameData.userData.shared)
		{
			GameDataControl.gameData.userData.countTimeToShare += Time.deltaTime;
		}
	}
	
	private void UpdateBtnExtraCoin()
	{
		// The extra-coin button shows only when ADCenter exists and reports a rewarded ad as
		// available.
		if(ADCenter.Instance)
		{uiBtnExtraCoin.SetActive(ADCenter.Instance.CheckRewardedAvail());}
		else{uiBtnExtraCoin.SetActive(false);}
	}
	
	private void UpdateBall()
	{
		if (currentBall) 
		{
			Destroy(currentBall);
		}
		// Replaces the displayed ball with the prefab at ballIndex. It is made kinematic so
		// physics does not move it off the base, and parented so it follows the base.
		currentBall = Instantiate(BallDatabase.Instance.ballPrefabs[GameDataControl.gameData.userData.ballIndex], ballBase.transform.position,Quaternion.identity)as GameObject;
		currentBall.rigidbody.isKinematic = true;
		currentBall.transform.parent = ballBase.transform;
	}
	
	private void UpdateBallUI()
	{
		int unlockedBallCount = 0;
		for (int i = 0; i < GameDataControl.gameData.ballDataSaveArray.Length; i++)
		{
			if (!GameDataControl.gameData.ballDataSaveArray[i].locked)
			{
				unlockedBallCount ++;
			}
		}
		
		// Shows unlocked over total, for example "3/8".
		uiUnlockedBallCount.GetComponent<UILabel>().text = unlockedBallCount.ToString() + "/" + GameDataControl.gameData.ballDataSaveArray.Length.ToString();
		
		if (GameDataControl.gameData.userData.ballIndex == 0)
		{
			uiPreviousBall.SetActive(false);
			uiNextBall.SetActive(true);
		}
		//最后一个球
		else if (GameDataControl.gameData.userData.ballIndex == BallDatabase.Instance.ballPrefabs.Length - 1)
		{
			uiPreviousBall.SetActive(true);
			uiNextBall.SetActive(false);
		}
		else
		{
			uiPreviousBall.SetActive(true);
			uiNextBall.SetActive(true);
		}
		
		if (currentBall)
		{
			// Price and stat grades are read from the MarbleControl on the displayed instance, so
			// UpdateBall must run before this method.
			uiUnlockBallPrice.GetComponent<UILabel>().text = currentBall.GetComponent<MarbleControl>().unlockPrice.ToString();			
			uiParaSpeed.GetComponent<ElementControl>().DisplayImmediately(currentBall.GetComponent<MarbleControl>().topSpeedGrade);
			uiParaAccel.GetComponent<ElementControl>().DisplayImmediately(currentBall.GetComponent<MarbleControl>().accelGrade);
			uiParaHandle.GetComponent<ElementControl>().DisplayImmediately(currentBall.GetComponent<MarbleControl>().handleGrade);
		}
		
		string s = BallDatabase.Instance.ballPrefabs[GameDataControl.gameData.userData.ballIndex].name;
		// The part of the prefab name before the first underscore is the base for keys: a prefab
		// named "Foo_A" uses "Foo_Description" and "Foo_SmallIcon".
		string[] name_sp = s.Split('_');
		uiBallDescription.GetComponentInChildren<UILabel>().GetComponent<UILocalize>().SetKey(name_sp[0] + "_Description");

		// A locked ball shows only the unlock button and hides the life purchase and the start
		// button.
		if (GameDataControl.gameData.ballDataSaveArray[GameDataControl.gameData.userData.ballIndex].locked)
		{
			uiUnlockBall.SetActive(true);
			uiMaxLifeSet.SetActive(false);
			uiStartLevel.SetActive(false);
		}
		else
		{
			uiUnlockBall.SetActive(false);
			uiMaxLifeSet.SetActive(true);
			uiStartLevel.SetActive(true);
		}
		
		uiMaxLifeIcon.GetComponent<UISprite>().spriteName = name_sp[0] + "_SmallIcon";
		uiMaxLifeIcon.GetComponent<UISprite>().MakePixelPerfect();
		uiMaxLife.GetComponent<UILabel>().text = "x" + GameDataControl.gameData.ballDataSaveArray[GameDataControl.gameData.userData.ballIndex].life.ToString();
	}
	
	private void NotEnoughCoin()
	{
		print("Not Enough Coin");
		
		// With purchases allowed, the prompt leads to the shop through OnPressEnterShop; otherwise
		// a plain notice is shown.
		if (!SystemData.noIAP)
		{
			PanelConfirmPara panelPara = new PanelConfirmPara("NotEnoughCoin",gameObject,"OnPressEnterShop");
			UIPanelControl.Instance.ShowPanelConfirm(panelPara);
		}
		else
		{
			PanelNotiPara panelPara = new PanelNotiPara("NotEnoughCoinNoIAP");
			UIPanelControl.Instance.ShowNoti(panelPara);
		}
	}
	
	private void MaxLifeCanNotBeyondLimit()
	{
		PanelMessagePara para = new PanelMessagePara("MaxLifeCanNotBeyondLimit");
		UIPanelControl.Instance.ShowPanelMessage(para);
	}
	
	void Review()
	{
		print("Open review page!");
		
		UIRoot uiRoot = GameObject.FindObjectOfType<UIRoot>();
		// Sends OnPressReview to the UIRoot object, then returns to the level panel.
		uiRoot.gameObject.SendMessage("OnPressReview");
		
		SetPanelActiveExclusively("PanelSelectLevel");
	}
	
	void Share()
	{
		UIPanelControl.Instance.GetComponent<ShareCenter>().OnPressShare();
		SetPanelActiveExclusively("PanelSelectLevel");
	}
	
	private void OnPressPreviousBall()
	{
		// Clamped to the first ball, just as OnPressNextBall clamps to the last prefab index.
		GameDataControl.gameData.userData.ballIndex--;
		if(GameDataControl.gameData.userData.ballIndex < 0)
		{GameDataControl.gameData.userData.ballIndex = 0;}
		
		UpdateBall();
		UpdateBallUI();
	}
	
	private void OnPressNextBall()
	{
		GameDataControl.gameData.userData.ballIndex++;
		if(GameDataControl.gameData.userData.ballIndex > BallDatabase.Instance.ballPrefabs.Length - 1)
		{GameDataControl.gameData.userData.ballIndex = BallDatabase.Instance.ballPrefabs.Length - 1;}
		
		UpdateBall();
		UpdateBallUI();
	}
	
	private void OnPressStart()
	{
		// Hides the coin display before the level scene loads; for example levelIndex 4 loads
		// "Level4".
		SetUICoinSetActive(false);
		
		string s = "Level" + levelIndex.ToString();
		StartCoroutine(UIPanelControl.Instance.LoadScene(s));
	}
	
	private void OnPressLevelOK(GameObject btn)
	{

		// Parsed from the one-based label. The Lock sprite set by UpdateLevelButtons decides
		// whether the level can be played.
		levelIndex = int.Parse(btn.GetComponentInChildren<UILabel>().text) - 1;
		
		if(!btn.transform.Find("Lock").GetComponent<UISprite>().enabled)
		{
			finishSelectLevel = true;
			SelectBall();
		}
		else
		{
			// A locked first level gives no message; the eleventh level (index 10) asks for stars
			// instead of the previous level.
			if (levelIndex == 0)
			{return;}
			
			PanelMessagePara panelPara = new PanelMessagePara("NeedPassPreviousLevel",null,3f,"PanelSelectLevel");
			if (levelIndex == 10)
			{
				panelPara.key = "NeedStars_1";
			}
			UIPanelControl.Instance.ShowPanelMessage(panelPara);
		}
	}

	private void OnPressSelectLevel()
	{
		finishSelectLevel = false;
		SelectLevel();
	}

	private void OnPressUnlockBall()
	{
		// Uses the displayed ball's price, so a ball must have been created by SelectBall or the
		// arrow handlers first.
		if (GameDataControl.gameData.userData.coin >= currentBall.GetComponent<MarbleControl>().unlockPrice)
		{
			UseCoin(currentBall.GetComponent<MarbleControl>().unlockPrice);
			
			GameDataControl.gameData.ballDataSaveArray[GameDataControl.gameData.userData.ballIndex].locked = false;
			UpdateBallUI();
			
		}
		else 
		{
			NotEnoughCoin();
		}
	}
	
	private void OnPressUnlockAllLevels()
	{
		if (GameDataControl.gameData.userData.coin >= unlockAllLevelsPrice)
		{
			UseCoin(unlockAllLevelsPrice);
			
			// Unlocks levels only; balls stay as they are, unlike UnlockAllItems.
			for (int i = 0; i < GameDataControl.gameData.levelDataSaveArray.Length; i++)
			{
				GameDataControl.gameData.levelDataSaveArray[i].locked = false;
			}
			
			UpdateLevelButtons();
		}
		else 
		{
			NotEnoughCoin();
		}
	}
	
	private void OnPressAddMaxLife()
	{
		if (GameDataControl.gameData.userData.coin >= addMaxLifePrice)
		{
			UseCoin(addMaxLifePrice);
			
			// Each purchase adds one life to the ball currently shown.
			GameDataControl.gameData.ballDataSaveArray[GameDataControl.gameData.userData.ballIndex].life++;
			UpdateBallUI();
		}
		else 
		{
			NotEnoughCoin();
		}
	}
	
	private void OnPressMainMenu()
	{
		Application.LoadLevel("Start");
	}
	
	private void OnPressExtraCoin()
	{
		// The reward type is set before the ad starts.
		ADCenter.Instance.videoRewardType = VideoRewardType.ExtraCoin;
		ADCenter.Instance.ShowRewarded();
	}
	
	public void ShowGetReward(string reward,string nextPanelName)
	{
		// reward must be integer text, because GetCoin(string) parses it with int.Parse.
		string message = "You've been given " + reward + " crystals!";
		if(GameDataControl.gameData.settingData.language == 0)
		{message = "恭喜您获得" + reward + "个水晶！";}
		
		PanelMessagePara para = new PanelMessagePara(null,message,3f,nextPanelName);
		UIPanelControl.Instance.ShowPanelMessage(para);
		
		GetCoin(reward);
	}
	
	public void ShowGetRewardFail()
	{
		SetPanelActiveExclusively("PanelSelectLevel");
	}
	
	/// <summary>
	/// showedShop is set in both branches, which stops the timed shop reminder.
	/// </summary>
	private void OnPressEnterShop()
	{
		if(SystemData.noIAP)
		{
			GameDataControl.gameData.userData.showedShop = true;
			string message = "We are so sorry that in-app purchase is not supported in your country now. We will implement this feature asap.";
			if(GameDataControl.gameData.settingData.language == 0)
			{message = "我们十分抱歉，此版本已经过时，不支持商店等最新的功能。";}

			PanelNotiPara para = new PanelNotiPara(null,message,gameObject,"GoTapTap");
			UIPanelControl.Instance.ShowNoti(para);
		}
		else
		{
			GameDataControl.gameData.userData.showedShop = true;
			SetPanelActiveExclusively("PanelShop");
		}
	}

	private void GoTapTap()
	{
		// The page is opened only on non-Google Play builds; both paths then return to the level
		// panel.
		if(!SystemData.googlePlay)
		{Application.OpenURL(SystemData.taptapPage);}
		SetPanelActiveExclusively("PanelSelectLevel");
	}
	
	private void OnPressExitShop()
	{
		if(finishSelectLevel)
		{SelectBall();}
		else{SelectLevel();}
	}

	private void Buy(int index)
	{
		// Sends the item's name and price to the Java object's Buy method.
		trPayInstance.Call("Buy",new object[]{purchaseData[index].name, purchaseData[index].price});
	}
	
	/// <summary>
	/// val is the item's coin field: "unlock_all" unlocks everything, and any other value is parsed
	/// as a coin amount.
	/// </summary>
	private void GetPurchase(string val)
	{
		PanelMessagePara panelPara = new PanelMessagePara(string.Empty,null,3f,"PanelShop");
		
		if(val == "unlock_all")
		{
			UnlockAllItems();
			panelPara.key = "BuySuccessUnlockAll";
		}
		else
		{
			GetCoin(val);
			panelPara.key = "BuySuccessGetCoin";
		}
		
		UIPanelControl.Instance.ShowPanelMessage(panelPara);
	}
	
	private void OnPressBuySmall()
	{
		BuyWait();
		Buy(0);
	}
	
	private void OnPressBuyMedium()
	{
		BuyWait();
		Buy(1);
	}
	
	private void OnPressBuyBig()
	{
		BuyWait();
		Buy(2);
	}
	
	private void OnPressUnlockAllItems()
	{
		BuyWait();
		Buy(3);
	}
	
	private void BuyWait()
	{
		;
	}

	private void OnPressRestore()
	{
		AppStore.RestoreBuy();
	}

	private void RestoreSuccess()
	{
		UnlockAllItems();
		PanelMessagePara panelPara = new PanelMessagePara("RestoreSuccess",null,3f,"PanelShop");
		UIPanelControl.Instance.ShowPanelMessage(panelPara);
	}
	
	private void BuySuccess()
	{
	}

	private void BuyFail()
	{
		PanelMessagePara panelPara = new PanelMessagePara("BuyFail",null,3f,"PanelShop");
		UIPanelControl.Instance.ShowPanelMessage(panelPara);
	}
	
	private void CheckNet()
	{
		PanelMessagePara panelPara = new PanelMessagePara("BuyCheckNet",null,3f,"PanelShop");
		UIPanelControl.Instance.ShowPanelMessage(panelPara);
	}

	private void PayResult(string resultStr)
	{
		print("Unity: PayResult: resultStr = " + resultStr);

		// Any result other than "fail" is matched against purchase names; for example
		// "crystal_medium" finds index 1, and that entry's coin value is granted. An unknown name
		// is only logged.
		if(resultStr != "fail")
		{
			int i = 0;
			for(; i < purchaseData.Length; i++)
			{
				if(purchaseData[i].name == resultStr)
				{break;}
			}
			if(i < purchaseData.Length)
			{
				GetPurchase(purchaseData[i].coin);
			}
			else
			{
				print("Unity: Error! Can't find a matched name of para of PayResult in purchaseData!!");
			}
		}
		else
		{
			SetPanelActiveExclusively("PanelShop");
		}
	}

	private void UnlockAllItems()
	{
		// Unlocks every level and every ball, for the unlock-all purchase and for restore.
		for (int i = 0; i < GameDataControl.gameData.levelDataSaveArray.Length; i++)
		{
			GameDataControl.gameData.levelDataSaveArray[i].locked = false;
		}
		
		for (int i = 0; i < GameDataControl.gameData.ballDataSaveArray.Length; i++)
		{
			GameDataControl.gameData.ballDataSaveArray[i].locked = false;
		}
	}
	
	/// <summary>
	/// Hides the coins by scaling to zero rather than deactivating, so activeSelf stays true and
	/// GetCoin keeps using the animated update.
	/// </summary>
	public void SetUICoinSetActive(bool val)
	{
		if(val)
		{
			uiCoinSet.transform.localScale = Vector3.one;
		}
		else
		{
			uiCoinSet.transform.localScale = Vector3.zero;
		}
	}
	
	public void InitializeUICoin()
	{
		uiCoinSet.transform.Find("CoinSetLabel").GetComponent<ChangeLabelFX>().ChangeLabel(GameDataControl.gameData.userData.coin,false);
	}

	public void GetCoin(string s)
	{
		int num = int.Parse(s);
		GetCoin(num);
	}
	
	public void GetCoin(int num)
	{
		// Plays the gift effect and sound, adds the coins, then animates the label, or sets it at
		// once if the coin set is inactive.
		MyTools.FXPlay(uiFxClickGift);
		
		GameDataControl.gameData.userData.coin += num;
		
		NGUITools.PlaySound(SoundCenter.Instance.uiGetCoinPackClip);
		
		if(uiCoinSet.activeSelf)
		{UpdateUICoin(num);}
		else
		{InitializeUICoin();}
	}
	
	public void UseCoin(int num)
	{
		GameDataControl.gameData.userData.coin -= num;
		
		// Passes twice the spent amount as the step for the label animation.
		UpdateUICoin(num * 2f);
	}
	
	private void UpdateUICoin(float step)
	{
		uiCoinSet.transform.Find("CoinSetLabel").GetComponent<ChangeLabelFX>().ChangeLabelGradually(GameDataControl.gameData.userData.coin,step,false,true);
	}
	
	/// <summary>
	/// A coroutine: it must be started with StartCoroutine, and it waits before showing or hiding
	/// the ball base.
	/// </summary>
	public IEnumerator SetBallDisplay(bool val)
	{
		if(val)
		{
			print("Show Ball Base");
			yield return new WaitForSeconds(0.4f);
			ballBase.SetActive(true);
		}
		else
		{
			print("Hidden Ball Base");
			yield return new WaitForSeconds(0.001f);
			ballBase.SetActive(false);
		}
	}
	
	private void SetPanelActiveExclusively(string name)
	{
		// Forwards to UIPanelControl, which keeps the named panel as the only one active.
		UIPanelControl.Instance.SetPanelActiveExclusively(name);
	}
}
