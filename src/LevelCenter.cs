/*
 * Runs one level scene as a singleton. It loads effects, finds the NGUI widgets by name, syncs
 * them to the saved settings, and plays the intro sequence before starting the timer at "Go".
 * While the level runs it tracks time, coins and lives, and it handles deaths through a
 * half-second damage lock. Once lives run out it can offer a rewarded video for one extra life. On
 * a win it scores rank, best time and coins into the saved data. Button and checkbox handlers
 * switch panels through UIPanelControl and set gameState and Time.timeScale together, so pausing
 * and resuming stay consistent.
 */
using UnityEngine;
using System.Collections;

public class LevelCenter : MonoBehaviour {
	/// <summary>
	/// Set in Awake. A second LevelCenter destroys itself, so this always points at the first one
	/// that woke.
	/// </summary>
	public static LevelCenter Instance;

	public GameObject fxDestroyPrefab;
	public GameObject fxGetCrystalPrefab;
	public GameObject uiCoinSet;

	public GameObject uiLevelSet;
	public GameObject uiSkipPreview;
	public GameObject uiCountDown;
	public GameObject uiLevelSetWin;
	public ElementControl elementControl;
	public GameObject uiTime;
	public GameObject uiBest;
	public GameObject uiLifeIcon;
	public GameObject uiLife;
	public GameObject uiControlTypeCheckbox;
	public GameObject uiJoyStick_L;
	public GameObject uiJoyStick_R;
	public GameObject uiBtnBirdView_L;
	public GameObject uiBtnBirdView_R;
	public GameObject uiCalibrateButtonInGame;
	public GameObject uiHelpDisplay;
	public GameObject uiLoadingDisplay;
	public GameObject uiMute;
	public GameObject uiSlideCamera;
	public GameObject uiReverseCamera;
	public GameObject uiCamRotSpeed;
	public GameObject uiBtnTurnLeft;
	public GameObject uiBtnTurnRight;
	public GameObject uiGetCoinInGame;
	public GameObject uiGetCoin;
	public GameObject uiBtnDoubleCoin;
	public GameObject uiBtnContinueSet;
	public GameObject uiBtnShareSet;
	public GameObject uiShareResultSet;
	public GameObject uiButtonNextLevel;
	public GameObject uiPanelMessageLabel;
	public GameObject uiNewRecordResult;

	public GameState gameState;
	public GameObject player;
	
	/// <summary>
	/// Lives left beyond the current ball. Start sets it to the ball's saved life minus one, and
	/// reaching -1 means the run is over.
	/// </summary>
	public int life = 10;
	public float time;
	public int rank;
	/// <summary>
	/// Coins picked up during this run. The in-game label treats 10 as the full count.
	/// </summary>
	public int coinCollect;
	/// <summary>
	/// Set only by GetRank on a win, as 10, 20 or 30 for ranks 1 to 3.
	/// </summary>
	public int coinBonus;
	/// <summary>
	/// coinCollect plus coinBonus, computed in GameOver. GetDoubleCoin credits this amount a second
	/// time.
	/// </summary>
	public int coinGet;
	
	public int levelNum;

	/// <summary>
	/// Scaled seconds since the last damage. Only counts while canGetDamage is false.
	/// </summary>
	public float countGetDamageInterval;
	/// <summary>
	/// Tilt baseline taken from accelerometer y by CalibrateTilt, always within [-0.7, 0].
	/// </summary>
	public float touchBaseValueZ;
	public float touchBaseValueX;
	public bool canGetDamage = true;
	/// <summary>
	/// Set once an extra life has been granted, so the rewarded-video offer appears at most once
	/// per level.
	/// </summary>
	public bool savedLife;
	/// <summary>
	/// True when no later entry exists in levelDataSaveArray, which disables the next-level path.
	/// </summary>
	public bool lastLevel;

	Color btnInActiveColor = Color.gray;

	void Awake() {
		if(Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		Instance = this;

		// Time.timeScale is global and survives scene loads, so a level reloaded from the pause
		// panel (timeScale 0) would start frozen without this reset.
		Physics.gravity = new Vector3(0f, -20f, 0f);
		Time.timeScale = 1f;

		fxDestroyPrefab = Resources.Load<GameObject>("Prefabs/FX/FX_Destroy");
		fxGetCrystalPrefab = Resources.Load<GameObject>("Prefabs/FX/FX_GetCrystal");

		// GameObject.Find only returns active objects, so these settings widgets must be active
		// when Awake runs.
		uiControlTypeCheckbox = GameObject.Find("ControlTypeCheckbox");
		uiHelpDisplay = GameObject.Find("HelpDisplayCheckbox");
		uiLoadingDisplay = GameObject.Find("LoadingDisplayCheckbox");
		uiMute = GameObject.Find("MuteCheckbox");
		uiSlideCamera = GameObject.Find("SlideCameraCheckbox");
		uiReverseCamera = GameObject.Find("ReverseCameraCheckbox");
		uiCamRotSpeed = GameObject.Find("CamRotSpeedSlider");
	}
	
	void Start () {
		// Set bool lastLevel
		lastLevel = false;
		// The scene name is expected to be "Level" plus an index. For example, "Level3" gives
		// levelNum 3, matching the "Level"+(levelNum+1) name that OnPressNextLevel loads.
		levelNum = int.Parse(Application.loadedLevelName.Substring(5));
		// Example: with 20 saved levels, levelNum 19 gives 20 > 19, so this is the last level.
		if(levelNum+1 > GameDataControl.gameData.levelDataSaveArray.Length-1) {
			lastLevel = true;
		}

		// Set BGM
		if(MusicCenter.Instance) {
			// Alternates music by level. levelNum 0 plays Level1, levelNum 1 plays Level2, and so
			// on.
			if((levelNum+1)%2 == 0) {
				MusicCenter.Instance.Play("Level2");
			} else {
				MusicCenter.Instance.Play("Level1");
			}
		}

		// The same expression is recomputed in UpdateUILife to tell whether any life has been lost
		// yet.
		life = GameDataControl.gameData.ballDataSaveArray[GameDataControl.gameData.userData.ballIndex].life-1;

		uiCoinSet = GameObject.Find("CoinSet");

		uiLevelSet = GameObject.Find("LevelSet");
		uiSkipPreview = GameObject.Find("SkipPreview");
		uiCountDown = GameObject.Find("CountDown");
		uiLevelSetWin = GameObject.Find("LevelSetWin");
		elementControl = GameObject.Find("StarControlGameOver").GetComponent<ElementControl>();
		uiTime = GameObject.Find("Time");
		uiBest = GameObject.Find("Best");
		uiLifeIcon = GameObject.Find("Life_Icon");
		uiLife = GameObject.Find("Life");
		uiGetCoinInGame = GameObject.Find("CoinInGame");
		uiGetCoin = GameObject.Find("GetCoin");
		uiBtnDoubleCoin = GameObject.Find("ButtonDoubleCoin");
		uiBtnContinueSet = GameObject.Find("ButtonContinueSet");
		uiBtnShareSet = GameObject.Find("ButtonShareSet");
		uiShareResultSet = GameObject.Find("ShareResultSet");
		uiButtonNextLevel = GameObject.Find("ButtonNextLevel");
		uiJoyStick_L = GameObject.Find("JoyStick_L");
		uiJoyStick_R = GameObject.Find("JoyStick_R");
		uiBtnBirdView_L = GameObject.Find("BtnBirdView_L");
		uiBtnBirdView_R = GameObject.Find("BtnBirdView_R");
		uiCalibrateButtonInGame = GameObject.Find("ButtonCalibrateInGame");
		uiBtnTurnLeft = GameObject.Find("ButtonTurnLeft");
		uiBtnTurnRight = GameObject.Find("ButtonTurnRight");
		uiPanelMessageLabel = GameObject.Find("PanelMessageLabel");
		uiNewRecordResult = GameObject.Find("UINewRecordResult");

		// Hidden only after Find, because Find cannot see inactive objects.
		uiCoinSet.SetActive(false);

		// Update uiLifeIcon and uiLife
		string srcLifeIconName = BallDatabase.Instance.ballPrefabs[GameDataControl.gameData.userData.ballIndex].name;
		// The icon uses the prefab name's first '_' segment. A prefab "Glass_Ball" would give
		// sprite "Glass_SmallIcon".
		string[] exLifeIconName = srcLifeIconName.Split('_');
		uiLifeIcon.GetComponent<UISprite>().spriteName = exLifeIconName[0] + "_SmallIcon";
		UpdateUILife();

		// Init skipPreview alpha
		Color col = uiSkipPreview.GetComponent<UILabel>().color;
		// The skip-preview label starts fully transparent. Its alpha is left at 0 here while the
		// object stays active.
		col.a = 0f;
		uiSkipPreview.GetComponent<UILabel>().color = col;

		UpdateUIGetCoinInGame();
		UpdateControlType();
		UpdateUIHelpDisplay();
		UpdateUILoadingDisplay();
		UpdateUIMute();
		UpdateUISlideCamera();
		UpdateUIReverseCamera();
		UpdateUICamRotSpeed();

		StartCoroutine(StartGame());
	}

	/// <summary>
	/// Intro sequence: clear all panels, show the level title, wait for the camera preview to end,
	/// ensure a player exists, then count down. Timing and coins only begin after gameState becomes
	/// InGame at "Go".
	/// </summary>
	IEnumerator StartGame() {
		if(ADCenter.Instance) {
			ADCenter.Instance.ShowBanner();
		}

		SetPanelActiveExclusively(string.Empty);
		yield return new WaitForSeconds(0.5f);

		SetPanelActiveExclusively("PanelPrepare");
		NGUITools.SetActive(uiLevelSet, true);
		NGUITools.SetActive(uiSkipPreview, true);
		NGUITools.SetActive(uiCountDown, false);

		uiLevelSet.transform.Find("Count").GetComponentInChildren<UILabel>().text = GetLevelNameText();
		uiLevelSet.transform.Find("Name").GetComponentInChildren<UILocalize>().SetKey("LevelName_" + levelNum);

		yield return new WaitForSeconds(1f);
		// Blocks until CameraFollow clears its preview flag, however long the flyover or skip
		// takes.
		while(Camera.main.GetComponent<CameraFollow>().preview) {
			yield return null;
		}
		NGUITools.SetActive(uiSkipPreview, false);

		// Spawn player
		player = GameObject.FindWithTag("Player");
		// A player already placed in the scene is reused and handed to the camera. Otherwise the
		// current spawn point creates one.
		if(player == null) {
			print("Spawn Player");
			SpawnPoint.currentSpawnPoint.SpawnPlayer();
		} else {
			print("Already a player: " + player.name);
			Camera.main.GetComponent<CameraFollow>().target = player.transform;
		}

		yield return new WaitForSeconds(1f);
		CountDown("Ready");
		yield return StartCoroutine(MyTools.WaitForRealSeconds(1f));
		CountDown("Go");
		// Recalibrating at "Go" makes the baseline the pose the device is held in when play
		// starts.
		CalibrateTilt();
		gameState = GameState.InGame;

		yield return new WaitForSeconds(1f);
		NGUITools.SetActive(uiCountDown, false);

		// When help display is on, the control-selection panel opens and pauses the game with
		// timeScale 0 until it is dismissed.
		if(GameDataControl.gameData.settingData.helpDisplay) {
			OnPressSelectControl();
		} else {
			SetPanelActiveExclusively("PanelInGame");
		}

		if(ADCenter.Instance) {
			ADCenter.Instance.HideBanner();
		}
	}

	void CountDown(string s) {
		uiCountDown.SetActive(true);

		// Swaps the sprite to "CountDown_" + s and restarts the tween from the beginning so each
		// step animates again.
		UISprite uiCDSprite = uiCountDown.GetComponentInChildren<UISprite>();
		UITweener ut = uiCountDown.GetComponent<UITweener>();
		uiCDSprite.spriteName = "CountDown_" + s;
		uiCDSprite.MakePixelPerfect();
		ut.Reset();
		ut.Play(true);
	}

	void UpdateUIGetCoinInGame() {
		// NGUI colour tags show the count in yellow until it reaches exactly 10, which is shown
		// uncoloured. For example, 4 gives "[FFFF00]4[-]/10". The label effect runs only once at
		// least one coin is collected.
		string s = "[FFFF00]" + coinCollect.ToString() + "[-]/" + "10";
		if(coinCollect == 10) {
			s = coinCollect.ToString() + "/" + "10";
		}
		if(coinCollect > 0) {
			uiGetCoinInGame.GetComponent<ChangeLabelFX>().ChangeLabel(s, true);
		} else {
			uiGetCoinInGame.GetComponent<ChangeLabelFX>().ChangeLabel(s, false);
		}
	}

	void UpdateUILife() {
		string s = "x" + life.ToString();
		// Animates the label only after the count has moved from its starting value, so the
		// initial display in Start is set without the effect.
		if(life != GameDataControl.gameData.ballDataSaveArray[GameDataControl.gameData.userData.ballIndex].life-1) {
			uiLife.GetComponent<ChangeLabelFX>().ChangeLabel(s, true);
		} else {
			uiLife.GetComponent<ChangeLabelFX>().ChangeLabel(s, false);
		}
	}

	void UpdateControlType() {
		int controlType = GameDataControl.gameData.settingData.controlType;

		UICheckbox[] uiCheckboxes = uiControlTypeCheckbox.GetComponentsInChildren<UICheckbox>();
		for(int i = 0; i < uiCheckboxes.Length; i++) {
			// Checkbox names start with their control type and an underscore, such as "1_...". Any
			// other controlType leaves all checkboxes unchecked and matches no case below, so
			// widget visibility is left as it was.
			string[] name_sp = uiCheckboxes[i].name.Split('_');
			if(name_sp[0] == controlType.ToString()) {
				uiCheckboxes[i].isChecked = true;
			} else {
				uiCheckboxes[i].isChecked = false;
			}
		}

		// 0 is tilt (calibrate button shown), 1 adds a left joystick, and 2 a right joystick with
		// bird view moved to the left so the two never overlap.
		switch(controlType) {
		case 0:
			NGUITools.SetActive(uiJoyStick_L, false);
			NGUITools.SetActive(uiJoyStick_R, false);
			NGUITools.SetActive(uiBtnBirdView_L, false);
			NGUITools.SetActive(uiBtnBirdView_R, true);
			NGUITools.SetActive(uiCalibrateButtonInGame, true);
			break;
		case 1:
			NGUITools.SetActive(uiJoyStick_L, true);
			NGUITools.SetActive(uiJoyStick_R, false);
			NGUITools.SetActive(uiBtnBirdView_L, false);
			NGUITools.SetActive(uiBtnBirdView_R, true);
			NGUITools.SetActive(uiCalibrateButtonInGame, false);
			break;
		case 2:
			NGUITools.SetActive(uiJoyStick_L, false);
			NGUITools.SetActive(uiJoyStick_R, true);
			NGUITools.SetActive(uiBtnBirdView_L, true);
			NGUITools.SetActive(uiBtnBirdView_R, false);
			NGUITools.SetActive(uiCalibrateButtonInGame, false);
			break;
		}
	}

	void CalibrateTilt() {
		Vector3 inputDir = Input.acceleration;
		// Only readings longer than 1 g are normalised, so gentle tilts keep their raw y.
		if(inputDir.sqrMagnitude > 1f) {
			inputDir.Normalize();
		}
		touchBaseValueZ = inputDir.y;
		// Example: y = -0.9 stores -0.7, and y = 0.2 stores 0.
		touchBaseValueZ = Mathf.Clamp(touchBaseValueZ, -0.7f, 0f);
	}

	void UpdateUIHelpDisplay() {
		uiHelpDisplay.GetComponent<UICheckbox>().isChecked = GameDataControl.gameData.settingData.helpDisplay;
	}

	void UpdateUILoadingDisplay() {
		print("Update loading display checkbox to " + GameDataControl.gameData.settingData.loadingDisplay);
		uiLoadingDisplay.GetComponent<UICheckbox>().isChecked = GameDataControl.gameData.settingData.loadingDisplay;
	}

	void UpdateUIMute() {
		uiMute.GetComponent<UICheckbox>().isChecked = GameDataControl.gameData.settingData.mute;

		bool state = GameDataControl.gameData.settingData.mute;
		if(state) {
			// Sets the global listener volume, so mute covers all audio, not only this scene's.
			AudioListener.volume = 0f;
		} else {
			AudioListener.volume = 1f;
		}
	}

	void UpdateUISlideCamera() {
		uiSlideCamera.GetComponent<UICheckbox>().isChecked = GameDataControl.gameData.settingData.slideCamera;

		bool state = GameDataControl.gameData.settingData.slideCamera;
		if(state) {
			NGUITools.SetActive(uiBtnTurnLeft, false);
			NGUITools.SetActive(uiBtnTurnRight, false);
		} else {
			// Turning slide camera off snaps the camera back and shows the 90-degree turn buttons
			// instead.
			Camera.main.GetComponent<CameraFollow>().ResetCamera();
			NGUITools.SetActive(uiBtnTurnLeft, true);
			NGUITools.SetActive(uiBtnTurnRight, true);
		}
	}

	void UpdateUIReverseCamera() {
		uiReverseCamera.GetComponent<UICheckbox>().isChecked = GameDataControl.gameData.settingData.reverseCamera;
	}

	void UpdateUICamRotSpeed() {
		uiCamRotSpeed.GetComponent<UISlider>().sliderValue = GameDataControl.gameData.settingData.camRotSpeedSliderVal;
		UpdateUICamRotSpeedText();
	}

	void UpdateUICamRotSpeedText() {
		// The slider runs 0 to 1 and is shown as a percentage. For example, 0.456 gives "46".
		uiCamRotSpeed.transform.Find("Val").GetComponent<UILabel>().text = Mathf.RoundToInt(uiCamRotSpeed.GetComponent<UISlider>().sliderValue*100).ToString();
	}

	void Update () {
		UpdateTime();
		UpdateGetDamageInterval();
	}

	void UpdateTime() {
		// Only count time when inGame
		if(gameState != GameState.InGame) {
			return;
		}

		time += Time.deltaTime;
	}

	/// <summary>
	/// Re-arms damage once the elapsed time passes 0.5 s. Scaled delta means the lock does not
	/// expire while paused.
	/// </summary>
	void UpdateGetDamageInterval() {
		if(!canGetDamage) {
			countGetDamageInterval += Time.deltaTime;
			if(countGetDamageInterval > 0.5f) {
				countGetDamageInterval = 0f;
				canGetDamage = true;
			}
		}
	}

	/// <summary>
	/// Coroutine run per hit. A call during the lock waits one frame and ends without effect.
	/// </summary>
	public IEnumerator GetDamage() {
		if(!canGetDamage) {
			yield return null;
			yield break;
		}
		canGetDamage = false;
		countGetDamageInterval = 0f;

		Instantiate(fxDestroyPrefab, player.transform.position, Quaternion.identity);
		Destroy(player);
		life -= 1;
		SoundCenter.Instance.PlayDie();

		// After destroy, stop active ball roll volume
		yield return null;
		SoundCenter.Instance.UpdateBallRollVolume(0f);

		yield return new WaitForSeconds(2f);
		// Example: starting with life 2, deaths leave 1, 0, then -1. Only the third death reaches
		// the extra-life or game-over branch.
		if(life >= 0) {
			RespawnPlayer();
		} else {
			if((savedLife == false) && ADCenter.Instance && ADCenter.Instance.CheckRewardedAvail()) {
				// Confirm callbacks are method names on this object, called by UIPanelControl.
				PanelConfirmPara para = new PanelConfirmPara("ConfirmWatchVideoToGetLife", gameObject, "OnPressExtraLife", "OnPressExtraLifeNo");
				UIPanelControl.Instance.ShowPanelConfirm(para);
			} else {
				StartCoroutine(GameOver(false));
			}
		}
	}

	void RespawnPlayer() {
		UpdateUILife();
		SpawnPoint.currentSpawnPoint.SpawnPlayer();
		// Tells modules in the level to return to their start state whenever the ball respawns.
		NotificationCenter.DefaultCenter().PostNotification(this, "ResetModule");
	}

	public void GetExtraLife() {
		savedLife = true;

		// From -1 back to 0, so the next death ends the run unless another life is granted.
		// savedLife blocks that.
		life += 1;
		RespawnPlayer();

		SetPanelActiveExclusively("PanelInGame");
	}

	public void GetExtraLifeFail() {
		StartCoroutine(GameOver(false));
	}

	public void GetDoubleCoin() {
		// Credits coinGet a second time, so the total matches double the win reward.
		GetAndUpdateUIGetCoin(coinGet);
		SetPanelActiveExclusively("PanelGameOverWin");
	}

	public void GetDoubleCoinFail() {
		SetPanelActiveExclusively("PanelGameOverWin");
	}

	/// <summary>
	/// Callable several times (loss, extra-life refusal, crystal hits after a win). The InGame
	/// check lets only the first call act, and setting Over also stops the timer.
	/// </summary>
	public IEnumerator GameOver(bool win) {
		// Judge because can hit additional crystal on GameOver
		if(gameState == GameState.InGame) {
			print("GameOver");
			gameState = GameState.Over;
			
			if(player) {
				// Freezes the ball so it cannot roll off or take damage during the result screens.
				player.rigidbody.isKinematic = true;
			}
			
			yield return new WaitForEndOfFrame();
			
			if(win) {
				// Clearing help after a win keeps later levels from opening the control panel at
				// start.
				GameDataControl.gameData.settingData.helpDisplay = false;
				SetPanelActiveExclusively("PanelGameOverWin");

				// Update uiName and uiLevelSetWin
				uiLevelSetWin.transform.Find("Count").GetComponentInChildren<UILabel>().text = GetLevelNameText() + "  " + Localization.instance.Get("LevelName_" + levelNum);

				// Don't show UICoinSet before (beginning)action done, because the utter position update
				uiGetCoin.SetActive(false);
				uiBtnContinueSet.SetActive(false);
				uiBtnShareSet.SetActive(false);
				uiShareResultSet.SetActive(false);
				
				// Init uiCoinSet
				uiNewRecordResult.SetActive(false);
				
				// Update time
				uiTime.GetComponent<UILabel>().text = MyTools.TimeToStringMSC(time);
				
				// Update best
				if(GameDataControl.gameData.levelDataSaveArray[levelNum].rank != -1) {
					ShowBestRecord();
				}
				
				// GetRank also sets coinBonus, which coinGet below depends on. The saved rank only
				// ever increases.
				rank = GetRank();
				if(rank > GameDataControl.gameData.levelDataSaveArray[levelNum].rank) {
					GameDataControl.gameData.levelDataSaveArray[levelNum].rank = rank;
				}
				
				yield return new WaitForSeconds(1f);
				
				if(rank > 0) {
					// Rank 0 skips the star display and its 3-second wait.
					StartCoroutine(elementControl.Display(rank));
					yield return new WaitForSeconds(3f);
				}
				
				GameDataControl.UpdateLevelLocked();
				
				// Show NewRecord
				bool newRecord = false;
				// Only a strictly lower time counts as a record. It is saved before ShowBestRecord
				// reads it back.
				if(time < GameDataControl.gameData.levelDataSaveArray[levelNum].bestTime) {
					GameDataControl.gameData.levelDataSaveArray[levelNum].bestTime = time;
					newRecord = true;
				}
				
				if(newRecord) {
					yield return new WaitForSeconds(0.5f);
					uiNewRecordResult.SetActive(true);
					uiNewRecordResult.GetComponent<UITweener>().Play(true);
					NGUITools.PlaySound(SoundCenter.Instance.uiNewRecordClip);
					
					ShowBestRecord();
				}

				yield return new WaitForSeconds(1f);
				
				// Show uiCoinSet, add coins one by one using interval
				uiGetCoin.SetActive(true);
				uiBtnDoubleCoin.SetActive(false);
				ChangeLabelFX clfx = uiGetCoin.GetComponentInChildren<ChangeLabelFX>();
				// Example: 7 collected at rank 2 gives 7 + 20 = 27. The label shows "7", then "7 +
				// 20", then counts up from 0 to 27.
				coinGet = coinCollect + coinBonus;
				if(coinBonus != 0) {
					clfx.ChangeLabel(coinCollect.ToString(), false);
					yield return new WaitForSeconds(1f);
					clfx.ChangeLabel(coinCollect.ToString() + " + " + coinBonus.ToString(), false);
					yield return new WaitForSeconds(1f);
				}

				// Update GetCoinLabel and CoinLabelInPanelSelect
				clfx.ChangeLabel(0, false);
				GetAndUpdateUIGetCoin(coinGet);

				yield return new WaitForSeconds(1f);
				if(ADCenter.Instance) {
					// The double-coin button appears only if a rewarded video can be shown now.
					uiBtnDoubleCoin.SetActive(ADCenter.Instance.CheckRewardedAvail());
				} else {
					uiBtnDoubleCoin.SetActive(false);
				}
				yield return new WaitForSeconds(1f);
				uiBtnShareSet.SetActive(true);
			} else {
				SetPanelActiveExclusively("PanelGameOverLose");
			}
		}
	}

	void GetAndUpdateUIGetCoin(int coin) {
		// Update ui
		uiGetCoin.GetComponentInChildren<ChangeLabelFX>().ChangeLabelGradually(coin, coin, true);
		
		// Update coin
		GameDataControl.gameData.userData.coin += coin;
	}

	void ShowBestRecord() {
		UILocalize localize = uiBest.GetComponent<UILocalize>();
		if(localize != null) {
			// Removing the localizer keeps it from replacing the time text with its localized key.
			Destroy(localize);
		}
		uiBest.GetComponent<UILabel>().text = MyTools.TimeToStringMSC(GameDataControl.gameData.levelDataSaveArray[levelNum].bestTime);
	}

	void ShowPageAD() {
		print("Ready to Show Interstitial AD.");
		if(ADCenter.Instance) {
			ADCenter.Instance.ShowInters();
		}
	}

	/// <summary>
	/// Limits in seconds of play. Over 240 gives rank 0 and leaves coinBonus unchanged. Over 180
	/// gives rank 1 (+10), over 120 rank 2 (+20), and 120 or less rank 3 (+30). For example, 150 s
	/// gives rank 2.
	/// </summary>
	int GetRank() {
		if(time > 240f) {
			return 0;
		} else if(time > 180f) {
			coinBonus = 10;
			return 1;
		} else if(time > 120f) {
			coinBonus = 20;
			return 2;
		}
		coinBonus = 30;
		return 3;
	}
	
	public void AddCoin(int num) {
		coinCollect += num;
		UpdateUIGetCoinInGame();
	}

	void HelpOK() {
		SetPanelActiveExclusively("PanelInGame");
		// Resumes play after the help panel. State, panel and timeScale are set together, as in
		// the other resume handlers.
		LevelCenter.Instance.gameState = GameState.InGame;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Named as the notification callback in OnPressStartCalibrate.
	/// </summary>
	void CalibrateOK() {
		SetPanelActiveExclusively("PanelInGame");
		LevelCenter.Instance.gameState = GameState.InGame;
		Time.timeScale = 1f;
	}

	void OnPressCamera() {
		Camera.main.GetComponent<CameraFollow>().ResetCamera();
	}

	void OnPressBrake() {
		// Assumes a live player. Between death and respawn the player object has been destroyed.
		player.GetComponent<MarbleControl>().pressBrakeButton = true;
	}

	void OnReleaseBrake() {
		player.GetComponent<MarbleControl>().pressBrakeButton = false;
	}

	public void OnPressBirdView() {
		Camera.main.GetComponent<CameraFollow>().SetBirdViewEnable(true);
	}

	public void OnReleaseBirdView() {
		Camera.main.GetComponent<CameraFollow>().SetBirdViewEnable(false);
	}

	public void OnPressTurnLeft() {
		Camera.main.GetComponent<CameraFollow>().ChangeCamera90(false);
	}

	public void OnPressTurnRight() {
		Camera.main.GetComponent<CameraFollow>().ChangeCamera90(true);
	}

	void OnPressPause() {
		// timeScale 0 also halts UpdateTime and the damage-lock counter, so paused time is not
		// scored.
		gameState = GameState.Pause;
		SetPanelActiveExclusively("PanelPause");
		Time.timeScale = 0f;
	}

	void OnPressContinue() {
		gameState = GameState.InGame;
		SetPanelActiveExclusively("PanelInGame");
		Time.timeScale = 1f;
	}

	void OnPressRetry() {
		// Leaving from the pause panel asks for confirmation through the "Retry" callback name.
		// From result screens it retries at once.
		if(gameState == GameState.Pause) {
			PanelConfirmPara para = new PanelConfirmPara("ConfirmRetry", gameObject, "Retry");
			UIPanelControl.Instance.ShowPanelConfirm(para);
		} else {
			Retry();
		}
	}

	/// <summary>
	/// Shows an interstitial before reloading the current scene by its own name.
	/// </summary>
	void Retry() {
		ShowPageAD();
		StartCoroutine(UIPanelControl.Instance.LoadScene(Application.loadedLevelName));
	}

	void OnPressSelect() {
		if(gameState == GameState.Pause) {
			PanelConfirmPara para = new PanelConfirmPara("ConfirmSelect", gameObject, "GoToSelect");
			UIPanelControl.Instance.ShowPanelConfirm(para);
		} else {
			GoToSelect();
		}
	}

	void GoToSelect() {
		ShowPageAD();
		Application.LoadLevel("Select");
	}

	void OnPressNextLevel() {
		print("Press next level");
		if(!lastLevel) {
			// A locked next level shows a 5-second message that returns to the win panel. Reaching
			// index 10 uses a star-requirement message key instead.
			if(GameDataControl.gameData.levelDataSaveArray[levelNum+1].locked == false) {
				ShowPageAD();
				StartCoroutine(UIPanelControl.Instance.LoadScene("Level" + (levelNum+1).ToString()));
			} else {
				// Switch message based on level
				PanelMessagePara para = new PanelMessagePara("MoreLevels", null, 5f, "PanelGameOverWin");
				if(levelNum+1 == 10) {
					para.key = "NeedStars_1_InGame";
				}
				UIPanelControl.Instance.ShowPanelMessage(para);
			}
		} else {
			// On the last level only the "MoreLevels" message is shown, for 3 seconds.
			PanelMessagePara para = new PanelMessagePara("MoreLevels", null, 3f, "PanelGameOverWin");
			UIPanelControl.Instance.ShowPanelMessage(para);
		}
	}

	void OnPressSettings() {
		SetPanelActiveExclusively("PanelSettings");
	}

	void OnPressExitSettings() {
		SetPanelActiveExclusively("PanelPause");
	}

	void OnPressSelectControl() {
		SetPanelActiveExclusively("PanelSelectControl");

		// Pausing here is what holds play still while help is shown from StartGame.
		gameState = GameState.Pause;
		Time.timeScale = 0f;
	}

	void OnPressExitSelectControl() {
		SetPanelActiveExclusively("PanelInGame");
		gameState = GameState.InGame;
		Time.timeScale = 1f;
	}

	void OnPressCalibrate() {
		SetPanelActiveExclusively("PanelCalibrate");
		// Only the timeScale changes here. gameState is set back to InGame by the exit or OK
		// handlers.
		Time.timeScale = 0f;
	}

	void OnPressStartCalibrate() {
		CalibrateTilt();
		PanelNotiPara para = new PanelNotiPara("CalibrateDone", null, gameObject, "CalibrateOK");
		UIPanelControl.Instance.ShowNoti(para);
		// Calibration reads the accelerometer at once. The game stays frozen until CalibrateOK
		// runs from the notification.
		Time.timeScale = 0f;
	}

	void OnPressExitCalibrate() {
		SetPanelActiveExclusively("PanelInGame");
		gameState = GameState.InGame;
		Time.timeScale = 1f;
	}

	void OnPressAbout() {
		SetPanelActiveExclusively("PanelAbout");
	}

	void OnPressExitAbout() {
		SetPanelActiveExclusively("PanelPause");
	}

	void OnPressLeaderBoard() {
		UIPanelControl.Instance.ShowLeaderboard(levelNum);
	}

	void OnPressDoubleCoin() {
		uiBtnDoubleCoin.SetActive(false);
		// The reward type tells the ad side which result to deliver, such as GetDoubleCoin for
		// this one. The button hides first so it cannot be pressed twice.
		ADCenter.Instance.videoRewardType = VideoRewardType.DoubleCoin;
		ADCenter.Instance.ShowRewarded();
	}

	void OnPressExtraLife() {
		ADCenter.Instance.videoRewardType = VideoRewardType.ExtraLife;
		ADCenter.Instance.ShowRewarded();
	}

	void OnPressExtraLifeNo() {
		StartCoroutine(GameOver(false));
	}

	void OnPressShareResult() {
		StartCoroutine(ShareResult());
	}

	/// <summary>
	/// Hides the share button, waits for screenshot sharing to finish, then grants 5 coins before
	/// showing the continue buttons.
	/// </summary>
	IEnumerator ShareResult() {
		// Update display
		ShareCenter sc = UIPanelControl.Instance.gameObject.GetComponent<ShareCenter>();
		uiBtnShareSet.SetActive(false);
		uiShareResultSet.SetActive(true);

		yield return StartCoroutine( sc.TakeScreenshotAndShareCo() );

		uiShareResultSet.SetActive(false);
		GetAndUpdateUIGetCoin(5);
		yield return new WaitForSeconds(1.5f);
		ShowBtnContinueSet();
	}

	void OnPressShareResultNo() {
		uiBtnShareSet.SetActive(false);
		ShowBtnContinueSet();
	}

	void ShowBtnContinueSet() {
		uiBtnContinueSet.SetActive(true);
		// Next level stays clickable but is tinted grey. OnPressNextLevel then shows a message
		// instead of loading.
		if(lastLevel || GameDataControl.gameData.levelDataSaveArray[levelNum+1].locked) {
			// Create a fake inActive effect
			uiButtonNextLevel.transform.Find("Background").GetComponent<UISprite>().color = btnInActiveColor;

		}
	}

	void OnActivateControlType(bool state) {
		// Only the checkbox being turned on is handled. The matching off event from the previous
		// one is ignored.
		if(state) {
			string[] name_sp =  UICheckbox.current.name.Split('_');
			int controlType = int.Parse(name_sp[0]);
			print("controlType = " + controlType);

			// Switching to tilt recalibrates so the current pose becomes neutral.
			if(controlType == 0) {
				CalibrateTilt();
			}

			GameDataControl.gameData.settingData.controlType = controlType;
			UpdateControlType();
		}
	}

	void OnActivateHelpDisplay(bool state) {
		print("Click help display checkbox");
		GameDataControl.gameData.settingData.helpDisplay = state;
	}

	void OnActivateLoadingDisplay(bool state) {
		print("Click Loading display checkbox");
		GameDataControl.gameData.settingData.loadingDisplay = state;
		print("Set loading display to " + state);
	}

	void OnActivateMute(bool state) {
		print("Click mute checkbox");
		GameDataControl.gameData.settingData.mute = state;
		UpdateUIMute();
	}

	void OnActivateSlideCamera(bool state) {
		print("Click slide camera checkbox");
		GameDataControl.gameData.settingData.slideCamera = state;
		UpdateUISlideCamera();
	}

	void OnActivateReverseCamera(bool state) {
		GameDataControl.gameData.settingData.reverseCamera = state;
		UpdateUIReverseCamera();
	}

	void OnCamRotSpeedSliderChange(float val) {
		print("CamRotSpeedSlider's val = " + val);
		// Stored straight from the slider as 0 to 1. Only the label is scaled to a percentage.
		GameDataControl.gameData.settingData.camRotSpeedSliderVal = val;
		UpdateUICamRotSpeedText();
	}

	string GetLevelNameText() {
		string s = "LEVEL " + (levelNum + 1).ToString();
		// Language 0 uses a Chinese-format string. Otherwise levelNum 0 gives "LEVEL 1".
		if(GameDataControl.gameData.settingData.language == 0) {
			s = "第 " + (levelNum+1).ToString() + " 关";
		}
		return s;
	}

	/// <summary>
	/// All panel switches go through UIPanelControl. An empty name is passed from StartGame.
	/// </summary>
	void SetPanelActiveExclusively(string name) {
		UIPanelControl.Instance.SetPanelActiveExclusively(name);
	}
}
