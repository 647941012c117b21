// The engine's part for the game's scenes: what the scene files would hold. Each builder creates the
// named objects that the scripts look up and sets the fields a scene sets; art and meshes are left out.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Services builds one ball prefab per name in this order, and the index sets its price and
	/// grades. The three entries match SystemData.totalBallNumber, which sizes GameData's ball
	/// saves, so the two counts must change together.
	/// </summary>
	public static readonly string[] ballNames = { "Glass_Ball", "Wood_Ball", "Steel_Ball" };

	public static void Register()
	{
		// Splash, Start and Select each get their own builder, while every level shares one.
		Host.RegisterScene("Splash", BuildSplash);
		Host.RegisterScene("Start", BuildStart);
		Host.RegisterScene("Select", BuildSelect);
		// With totalLevelNumber 12 this registers Level0 to Level11, all built by BuildLevel, so
		// every level scene gets the same course.
		for (int i = 0; i < SystemData.totalLevelNumber; i++)
		{
			Host.RegisterScene("Level" + i, BuildLevel);
		}
	}

	// A level on a floor whose top is at y = 0, with an edge all round and a kill zone below: the
	// spawn point, ten crystals in a row up to the goal with a checkpoint and a low-friction stretch
	// on the way, hazards and parts beside the row, and the moving platforms off the floor's right
	// edge (x = 35), their tops level with it.
	public static void BuildLevel()
	{
		// Button's default target name is "_LevelCenter", so the in-level buttons built below are
		// pointed at this object by its name.
		Make("_LevelCenter").AddComponent<LevelCenter>();
		Services();

		// Tagged MainCamera so Camera.main finds it. It sits 12 up and 20 behind the spawn point,
		// pitched 30 degrees down over the course.
		GameObject cam = Make("Main Camera", null, new Vector3(0, 12, -20));
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(30, 0, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow>();

		// Centred at y -0.5 with height 1, so its top is at y 0. It spans x -35 to 35 and z -4 to
		// 120 (58 ± 62), which covers the spawn at z 0 and the goal at z 110.
		Box("Floor", new Vector3(0, -0.5f, 58), new Vector3(70, 1, 124));
		// A 4-wide strip over z 20 to 40 with the same top as the floor. It differs from the floor
		// only by its collider's material, a new PhysicMaterial given just a name.
		Box("Pipe", new Vector3(0, -0.5f, 30), new Vector3(4, 1, 20)).sharedMaterial = new PhysicMaterial { name = "Pipe_LowFriction" };
		// Spans y -25 to -15 and 300 by 300 around the course, so anything falling off the floor
		// or the platforms reaches it. As a trigger it blocks nothing.
		BoxCollider killZone = Box("KillZone", new Vector3(0, -20, 58), new Vector3(300, 10, 300));
		killZone.isTrigger = true;
		killZone.gameObject.AddComponent<TouchThenDead>();

		// Only the first point is initial. The checkpoint sits at z 60, the same z as Crystal5.
		SpawnPoint(new Vector3(0, 0, 0), true, "Spawn Point");
		SpawnPoint(new Vector3(0, 0, 60), false, "Checkpoint");
		for (int i = 0; i < 10; i++)
		{
			// Crystal i sits at z 10·(i+1): Crystal0 at 10 and Crystal9 at 100. That leaves the
			// goal ten units past the last crystal.
			Trigger<Crystal>("Crystal" + i, new Vector3(0, 0.5f, 10 * (i + 1)));
		}
		Trigger<Goal>("Goal", new Vector3(0, 0.5f, 110));

		// Uses the same TouchThenDead as the kill zone, beside the row at x 20, with a SpikeSet
		// added.
		Trigger<TouchThenDead>("Spikes", new Vector3(20, 0, 10)).AddComponent<SpikeSet>();

		GameObject laser = Make("Laser", null, new Vector3(-30, 0.5f, 0));
		// The Laser gets its effects through fields. The Beam child holds the LineRenderer, and
		// FX_LaserHit is an empty object under the laser.
		Laser beam = laser.AddComponent<Laser>();
		Make("Beam", laser).AddComponent<LineRenderer>();
		beam.fxLaser = Make("FX_Laser", laser).AddComponent<ParticleSystem>();
		beam.fxLaser.loop = true;
		beam.fxLaserHit = Make("FX_LaserHit", laser);
		// A 4 by 4 by 1 wall at the laser's x, 40 units further along z.
		Box("LaserWall", new Vector3(-30, 1, 40), new Vector3(4, 4, 1));

		// Trigger returns the GameObject, so each Teleporter is fetched back with GetComponent.
		// The links can only be set once both exist, and each points at the other.
		Teleporter teleporterA = Trigger<Teleporter>("TeleporterA", new Vector3(20, 0, 40)).GetComponent<Teleporter>();
		Teleporter teleporterB = Trigger<Teleporter>("TeleporterB", new Vector3(20, 0, 80)).GetComponent<Teleporter>();
		teleporterA.relativeTeleporter = teleporterB;
		teleporterB.relativeTeleporter = teleporterA;

		GameObject lights = Make("Lights");
		lights.AddComponent<LightControl>();
		Make("Directional light", lights).AddComponent<Light>();
		// transform.Find searches only direct children, which is where Make put the light. The
		// directional light starts off and the spot light stays on.
		lights.transform.Find("Directional light").gameObject.SetActive(false);
		Make("Spot light", lights).AddComponent<Light>();
		// The switch holds the Lights object and the name "SwitchLight". Its Light child gets its
		// own new Material.
		TriggerControl lightSwitch = Trigger<TriggerControl>("LightSwitch", new Vector3(-20, 0, 60)).GetComponent<TriggerControl>();
		lightSwitch.target = lights;
		lightSwitch.functionName = "SwitchLight";
		Make("Light", lightSwitch.gameObject).AddComponent<Renderer>().sharedMaterial = new Material();

		Make("Magnet", null, new Vector3(-20, 0, 100)).AddComponent<Magnet>();
		// A 1-unit cube centred at y 0.5, so its bottom rests on the floor top.
		Box("MovingBlock", new Vector3(25, 0.5f, 100), Vector3.one).gameObject.AddComponent<MoveUniformlyBackAndForth>();

		GameObject sparks = Make("FX_Sparks", null, new Vector3(25, 0, 20));
		sparks.AddComponent<ParticleSystem>();
		sparks.AddComponent<AutoDestroyParticleSystem>();

		// Platforms are placed at z 0, 20, 40, 60, 80 and 100. The one-way platform gets an end
		// offset of 10 along z, and PlatformMove one of 6.
		Platform("PlatformMoveOneWay", 0).AddComponent<PlatformMoveOneWay>().endOffset = new Vector3(0, 0, 10);
		GameObject unstable = Platform("PlatformUnstable", 20);
		unstable.AddComponent<Rigidbody>();
		unstable.AddComponent<PlatformUnstable>();
		// The unstable platform has a Rigidbody, and ModuleNeedReset records kinematic as its
		// default.
		unstable.AddComponent<ModuleNeedReset>().defaultKinematic = true;
		Platform("PlatformMove", 40).AddComponent<PlatformMove>().endOffset = new Vector3(0, 0, 6);
		Platform("PlatformRotate", 60).AddComponent<PlatformRotate>();
		GameObject roller = Platform("PlatformRoller", 80);
		roller.AddComponent<PlatformRoller>();
		// Rollers groups the empty children Roller0 to Roller2 under the roller platform.
		GameObject rollers = Make("Rollers", roller);
		for (int i = 0; i < 3; i++)
		{
			Make("Roller" + i, rollers);
		}
		GameObject seesaw = Platform("Seesaw", 100);
		// The seesaw's Rigidbody ignores gravity, so its weight does not pull it off its place.
		seesaw.AddComponent<Rigidbody>().useGravity = false;
		seesaw.AddComponent<Seesaw>();

		// UIRoot already holds the shared panels; the level hangs its own panels from the same
		// root.
		GameObject ui = UIRoot();
		GameObject prepare = Panel("PanelPrepare", ui);
		GameObject levelSet = Make("LevelSet", prepare);
		Label("Label", Make("Count", levelSet));
		// The key is empty rather than null, so this label still gets a UILocalize.
		Label("Label", Make("Name", levelSet), "");
		Label("SkipPreview", prepare);
		GameObject countDown = Make("CountDown", prepare);
		countDown.AddComponent<UITweener>();
		Make("Sprite", countDown).AddComponent<UISprite>();

		GameObject inGame = Panel("PanelInGame", ui);
		Label("CoinInGame", inGame).gameObject.AddComponent<ChangeLabelFX>();
		Make("Life_Icon", inGame).AddComponent<UISprite>();
		Label("Life", inGame).gameObject.AddComponent<ChangeLabelFX>();
		JoyStick("JoyStick_L", inGame, new Vector3(-300, -150, 0));
		JoyStick("JoyStick_R", inGame, new Vector3(300, -150, 0));
		// Both bird-view buttons send the same press and release pair, so either side works. Brake
		// follows the same pattern.
		HeldButton("BtnBirdView_L", inGame, "BirdView");
		HeldButton("BtnBirdView_R", inGame, "BirdView");
		HeldButton("ButtonBrake", inGame, "Brake");
		Button("ButtonCamera", inGame, "OnPressCamera");
		Button("ButtonSelectControl", inGame, "OnPressSelectControl");
		Button("ButtonCalibrateInGame", inGame, "OnPressCalibrate");
		Button("ButtonTurnLeft", inGame, "OnPressTurnLeft");
		Button("ButtonTurnRight", inGame, "OnPressTurnRight");
		Button("ButtonPause", inGame, "OnPressPause");
		Indicator indicator = Make("Indicator", inGame).AddComponent<Indicator>();
		indicator.foreground = Make("Foreground", indicator.gameObject).transform;
		Make("TouchArea", inGame).AddComponent<TouchRotateCam>();

		// Retry and Select here send the same messages as the retry and select buttons on the
		// game-over panels.
		GameObject pause = Panel("PanelPause", ui);
		Button("ButtonContinue", pause, "OnPressContinue");
		Button("ButtonRetry", pause, "OnPressRetry");
		Button("ButtonSelect", pause, "OnPressSelect");
		Button("ButtonSettings", pause, "OnPressSettings");
		Button("ButtonAbout", pause, "OnPressAbout");

		GameObject settings = Panel("PanelSettings", ui);
		GameObject controlType = Make("ControlTypeCheckbox", settings);
		// The prefixes 0 to 2 follow SettingData.controlType's codes. All three checkboxes report
		// to the one OnActivateControlType.
		Checkbox("0_Tilt", controlType, "OnActivateControlType");
		Checkbox("1_JoyStickLeft", controlType, "OnActivateControlType");
		Checkbox("2_JoyStickRight", controlType, "OnActivateControlType");
		Checkbox("HelpDisplayCheckbox", settings, "OnActivateHelpDisplay");
		Checkbox("LoadingDisplayCheckbox", settings, "OnActivateLoadingDisplay");
		Checkbox("MuteCheckbox", settings, "OnActivateMute");
		Checkbox("SlideCameraCheckbox", settings, "OnActivateSlideCamera");
		Checkbox("ReverseCameraCheckbox", settings, "OnActivateReverseCamera");
		GameObject slider = Make("CamRotSpeedSlider", settings);
		// The slider names its change function and gets SetUISliderTarget, as buttons get
		// SetUIButtonMessageTarget. Its value label is the child Val.
		slider.AddComponent<UISlider>().functionName = "OnCamRotSpeedSliderChange";
		slider.AddComponent<SetUISliderTarget>();
		Label("Val", slider);
		Button("ButtonExitSettings", settings, "OnPressExitSettings");

		Button("ButtonExitSelectControl", Panel("PanelSelectControl", ui), "OnPressExitSelectControl");
		GameObject calibrate = Panel("PanelCalibrate", ui);
		Button("ButtonStartCalibrate", calibrate, "OnPressStartCalibrate");
		Button("ButtonExitCalibrate", calibrate, "OnPressExitCalibrate");
		Button("ButtonExitAbout", Panel("PanelAbout", ui), "OnPressExitAbout");

		GameObject win = Panel("PanelGameOverWin", ui);
		Label("Label", Make("Count", Make("LevelSetWin", win)));
		// Three star children named 0 to 2, each with a sprite and a tweener, cover a rank of up
		// to 3 in LevelDataSave. The StarRank clip goes on the control.
		ElementControl stars = Make("StarControlGameOver", win).AddComponent<ElementControl>();
		stars.starRankClip = Clip("StarRank");
		for (int i = 0; i < 3; i++)
		{
			GameObject star = Make(i.ToString(), stars.gameObject);
			star.AddComponent<UISprite>();
			star.AddComponent<UITweener>();
		}
		Label("Time", win);
		Label("Best", win, "NotFinished");
		Label("Label", Make("GetCoin", win)).gameObject.AddComponent<ChangeLabelFX>();
		Button("ButtonDoubleCoin", win, "OnPressDoubleCoin");
		GameObject continueSet = Make("ButtonContinueSet", win);
		// Button returns the button's GameObject, so the Background sprite becomes a child of
		// ButtonNextLevel.
		Make("Background", Button("ButtonNextLevel", continueSet, "OnPressNextLevel")).AddComponent<UISprite>();
		Button("ButtonRetryWin", continueSet, "OnPressRetry");
		Button("ButtonSelectWin", continueSet, "OnPressSelect");
		GameObject shareSet = Make("ButtonShareSet", win);
		Button("ButtonShareResult", shareSet, "OnPressShareResult");
		Button("ButtonShareResultNo", shareSet, "OnPressShareResultNo");
		Make("ShareResultSet", win);
		Make("UINewRecordResult", win).AddComponent<UITweener>();
		Button("ButtonLeaderboard", win, "OnPressLeaderBoard");

		GameObject lose = Panel("PanelGameOverLose", ui);
		Button("ButtonRetryLose", lose, "OnPressRetry");
		Button("ButtonSelectLose", lose, "OnPressSelect");
	}

	/// <summary>
	/// Builds no services, camera or UI root, only the splash sprite and its controller.
	/// </summary>
	static void BuildSplash()
	{
		GameObject splash = Make("Splash");
		splash.AddComponent<UISprite>();
		splash.AddComponent<SplashScreen>();
	}

	// The title screen: links, profile, leaderboard, language, and the two title cameras.
	static void BuildStart()
	{
		// The title scene gets the same services as a level. FontFix receives a new Font as its
		// base.
		Services();
		Make("FontFix").AddComponent<FixFontBugs>().baseFont = new Font();

		GameObject cam = Make("Main Camera", null, new Vector3(0, 5, -10));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<StartSceneCamera>();
		GameObject showcase = Make("Showcase");
		// The orbit camera starts 3 units in front of Showcase at the origin, inside its 2 to 6
		// range. The main camera gets no rotation, unlike the level's.
		GameObject orbitCam = Make("OrbitCamera", null, new Vector3(0, 0, -3));
		orbitCam.AddComponent<Camera>();
		CameraOrbit orbit = orbitCam.AddComponent<CameraOrbit>();
		orbit.target = showcase.transform;
		orbit.minDistance = 2;
		orbit.maxDistance = 6;

		GameObject ui = UIRoot();
		// The panel control is told that PanelStart is current before that panel exists; the
		// panel's tweener is then played forward.
		ui.GetComponent<UIPanelControl>().currentPanelName = "PanelStart";
		GameObject start = Panel("PanelStart", ui);
		start.GetComponent<UITweener>().Play(true);
		Label("Tip", start, "Tip0");
		Make("ButtonLanguage", start).AddComponent<SelectLanguage>();
		// Each link name yields a button and a message, so "QQ" gives ButtonQQ sending OnPressQQ.
		// All of them go to UI Root, since this scene builds no _LevelCenter.
		string[] links = { "Leaderboard", "Profile", "Promote1", "Promote2", "Promote3", "QQ", "QQGroup", "Email", "TapTap", "BiliBili", "Facebook", "Twitter", "Youtube", "Review" };
		foreach (string link in links)
		{
			Button("Button" + link, start, "OnPress" + link, "UI Root");
		}
		GameObject profile = Panel("PanelProfile", ui);
		// The profile fields send their submits to UI Root, the profile panel's parent.
		TextField("IDInput", profile, "OnSubmitID");
		TextField("CountryInput", profile, "OnSubmitCountry");
		TextField("CheatCodeInput", profile, "OnSubmitCheatCode");
		Button("ButtonExitProfile", profile, "OnPressExitProfile", "UI Root");
	}

	// Level select, ball choice, prize wheel and shop.
	static void BuildSelect()
	{
		// Made under this name because SelectButton points every button in this scene at
		// _SelectCenter.
		GameObject center = Make("_SelectCenter");
		SelectCenter select = center.AddComponent<SelectCenter>();
		Services();
		Make("_Backdrop").AddComponent<Renderer>().sharedMaterial = new Material();
		Make("BallBase", null, new Vector3(0, 1, 5));
		Make("FX_Star_Gush").AddComponent<ParticleSystem>();

		// A level button template. Pressing it sends OnPressLevelOK to _SelectCenter, and it
		// carries a tinted background, a lock sprite, an index label and three star elements.
		// SelectCenter gets it as its prefab.
		GameObject levelButton = Host.CreatePrefab("LevelButton");
		levelButton.AddComponent<UIButtonMessage>().functionName = "OnPressLevelOK";
		levelButton.AddComponent<SetUIButtonMessageTarget>().targetName = "_SelectCenter";
		Make("Background", levelButton).AddComponent<UISprite>().color = new Color(0.2f, 0.6f, 1);
		Make("Lock", levelButton).AddComponent<UISprite>();
		Label("Index", levelButton);
		Elements("Stars", levelButton, 3);
		select.uiLevelButtonPrefab = levelButton;

		GameObject ui = UIRoot();
		// UIRoot made CoinSet empty as a direct child. Find fetches it so this scene can fill it
		// with a label and an icon.
		GameObject coinSet = ui.transform.Find("CoinSet").gameObject;
		Label("CoinSetLabel", coinSet).gameObject.AddComponent<ChangeLabelFX>();
		Make("Plus", Make("Icon", coinSet));
		SelectButton("ButtonExtraCoin", ui, "OnPressExtraCoin");
		SelectButton("ButtonMainMenu", ui, "OnPressMainMenu");

		GameObject levels = Panel("PanelSelectLevel", ui);
		GameObject place = Make("LevelButtonPlace", levels);
		for (int i = 0; i < 6; i++)
		{
			// Six slots in three columns and two rows, 150 apart. Slot i sits at (150·(i%3),
			// -150·(i/3)), so slot 4 is at (150, -150).
			Make(i.ToString(), place, new Vector3(150 * (i % 3), -150 * (i / 3), 0));
		}
		SelectButton("ButtonPreviousLevelPage", levels, "OnPressPreviousLevelPage");
		SelectButton("ButtonNextLevelPage", levels, "OnPressNextLevelPage");
		Label("MoreLevels", levels, "MoreLevels");
		Label("TotalStar", levels);
		SelectButton("ButtonUnlockAllLevels", levels, "OnPressUnlockAllLevels");
		Label("Unlock_AllLevels_Price", levels);
		SelectButton("ButtonPrizeWheelSign", levels, "OnPressEnterPrizeWheel");
		SelectButton("ButtonEnterShop", levels, "OnPressEnterShop");

		GameObject balls = Panel("PanelSelectBall", ui);
		SelectButton("ButtonPreviousBall", balls, "OnPressPreviousBall");
		SelectButton("ButtonNextBall", balls, "OnPressNextBall");
		SelectButton("ButtonStart", balls, "OnPressStart");
		SelectButton("ButtonSelectLevel", balls, "OnPressSelectLevel");
		Label("UnlockedBallCount", balls);
		Label("Label", Make("BallDescription", balls), "");
		// Five elements per stat. Services gives speed grades 2 to 4, acceleration 4 to 2 and
		// handling 3, all within five.
		Elements("ParaSpeed", balls, 5);
		Elements("ParaAccel", balls, 5);
		Elements("ParaHandle", balls, 5);
		// SelectButton returns the button, so the price label becomes its child.
		Label("Unlock_Ball_Price", SelectButton("UnlockBall", balls, "OnPressUnlockBall"));
		GameObject life = Make("MaxLifeSet", Make("ChangeBallLife", balls));
		Make("MaxLife_Icon", life).AddComponent<UISprite>();
		Label("MaxLife", life);
		Label("AddMaxLife_Price", SelectButton("ButtonAddMaxLife", life, "OnPressAddMaxLife"));

		GameObject wheelPanel = Panel("PanelPrizeWheel", ui);
		PrizeWheel wheel = Make("PrizeWheel", wheelPanel).AddComponent<PrizeWheel>();
		wheel.needleLoopClip = Clip("NeedleLoop");
		// The wheel gets its pieces through fields: a pointer child, a looping effect under the
		// pointer, and its start button.
		wheel.pointer = Make("Pointer", wheel.gameObject).transform;
		wheel.fxPointer = Make("FX_Pointer", wheel.pointer.gameObject);
		wheel.fxPointer.AddComponent<ParticleSystem>().loop = true;
		wheel.uiBtnStartPrizeWheel = SelectButton("ButtonStartPrizeWheel", wheelPanel, "OnPressStartPrizeWheel");
		Label("RemainingTimes", wheelPanel);
		Label("Label", Make("TimeLeft_Set", wheelPanel), "TimeLeft");
		SelectButton("ButtonExitPrizeWheel", wheelPanel, "OnPressExitPrizeWheel");

		GameObject shop = Panel("PanelShop", ui);
		Label("Coin_Label_Small", SelectButton("ButtonBuySmall", shop, "OnPressBuySmall"));
		Label("Coin_Label_Medium", SelectButton("ButtonBuyMedium", shop, "OnPressBuyMedium"));
		Label("Coin_Label_Big", SelectButton("ButtonBuyBig", shop, "OnPressBuyBig"));
		SelectButton("ButtonUnlockAllItems", shop, "OnPressUnlockAllItems");
		SelectButton("ButtonRestore", shop, "OnPressRestore");
		SelectButton("ButtonExitShop", shop, "OnPressExitShop");
		Make("ShopNote", shop);
	}

	/// <summary>
	/// Same as Button, but aimed at _SelectCenter instead of _LevelCenter.
	/// </summary>
	static GameObject SelectButton(string name, GameObject parent, string functionName)
	{
		return Button(name, parent, functionName, "_SelectCenter");
	}

	// A row of rating elements named "0", "1", ... for ElementControl.
	static void Elements(string name, GameObject parent, int count)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<ElementControl>().elementNumber = count;
		for (int i = 0; i < count; i++)
		{
			Make(i.ToString(), go).AddComponent<UISprite>();
		}
	}

	// The objects that every scene holds: sound, music, ads, the balls and the languages.
	static void Services()
	{
		SoundCenter sound = Make("SoundCenter").AddComponent<SoundCenter>();
		sound.ballHitClip = Clip("BallHit");
		sound.ballRollClip = Clip("BallRoll");
		sound.dieClip = Clip("Die");
		sound.respawnClip = Clip("Respawn");
		sound.getCoinClip = Clip("GetCoin");
		sound.uiGetCoinPackClip = Clip("GetCoinPack");
		sound.uiNewRecordClip = Clip("NewRecord");

		// MusicCenter.Play matches tracks by clip name.
		Make("MusicCenter").AddComponent<MusicCenter>().tracks = new[] { Clip("Intro"), Clip("Level1"), Clip("Level2") };
		Make("ADCenter").AddComponent<ADCenter>();

		BallDatabase balls = Make("BallDatabase").AddComponent<BallDatabase>();
		balls.ballPrefabs = new GameObject[ballNames.Length];
		for (int i = 0; i < ballNames.Length; i++)
		{
			GameObject ball = Host.CreatePrefab(ballNames[i]);
			// The Player tag is what Goal and Crystal check on the collider entering them.
			ball.tag = "Player";
			ball.AddComponent<SphereCollider>();
			ball.AddComponent<Rigidbody>();
			MarbleControl marble = ball.AddComponent<MarbleControl>();
			// Price grows with the square of the index: 0, 500 and 2000 for i 0 to 2. Speed grade
			// rises from 2 to 4 while acceleration falls from 4 to 2.
			marble.unlockPrice = 500 * i * i;
			marble.topSpeedGrade = 2 + i;
			marble.accelGrade = 4 - i;
			marble.handleGrade = 3;
			balls.ballPrefabs[i] = ball;
		}

		// The order matters because SettingData.language indexes this array.
		Make("Localization").AddComponent<Localization>().languages = new Object[] { Resources.Load("Chinese"), Resources.Load("English") };
	}

	// The UI root with the panel control and the panels that every scene shares.
	static GameObject UIRoot()
	{
		GameObject ui = Make("UI Root");
		ui.AddComponent<UIRoot>();
		ui.AddComponent<UIPanelControl>();
		ui.AddComponent<ShareCenter>();
		ui.AddComponent<LocalizationInit>();
		GameObject uiCamera = Make("Camera", ui, new Vector3(0, 0, -10));
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<UICamera>();
		Make("CoinSet", ui);
		Make("ExitPrompt", ui);

		GameObject confirm = Panel("PanelConfirm", ui);
		Label("LabelConfirm", confirm, "");
		// These buttons get a UIButtonMessage with no function name or target set here.
		Make("ButtonConfirmYes", confirm).AddComponent<UIButtonMessage>();
		Make("ButtonConfirmNo", confirm).AddComponent<UIButtonMessage>();
		GameObject noti = Panel("PanelNoti", ui);
		Label("LabelNoti", noti, "");
		Make("ButtonNoti", noti).AddComponent<UIButtonMessage>();
		Label("PanelMessageLabel", Panel("PanelMessage", ui), "");

		GameObject loading = Panel("PanelLoading", ui);
		Label("LoadingText", loading, "");
		Label("Tip_Val", loading, "");
		Make("Tip_Sprite", loading).AddComponent<UISprite>();
		Make("LoadingBar", loading).AddComponent<UISlider>();

		GameObject board = Panel("PanelLeaderboardFake", ui);
		Label("TotalPlayer_Num", board);
		Label("OnlinePlayer_Num", board);
		Label("LeaderboardIndex", board);
		Button("ButtonPreviousLeaderboard", board, "OnPressPreviousLeaderboard", "UI Root");
		Button("ButtonNextLeaderboard", board, "OnPressNextLeaderboard", "UI Root");
		Button("ButtonExitLeaderboard", board, "OnPressExitLeaderboard", "UI Root");
		// Rows for the leaderboard come from this prefab. Its four labels carry index prefixes 0
		// to 3 in column order.
		GameObject row = Host.CreatePrefab("LeaderboardContent");
		row.AddComponent<UISprite>();
		foreach (string column in new[] { "0_Ranking", "1_ID", "2_Country", "3_Score" })
		{
			Label(column, row);
		}
		Make("LeaderboardContentMount", board).AddComponent<Leaderboard>().uiLeaderboardContentPrefab = row;
		return ui;
	}

	static void SpawnPoint(Vector3 position, bool initial, string name)
	{
		// A trigger sphere, with a looping FX_Active effect and a point light as children.
		GameObject point = Make(name, null, position);
		point.AddComponent<SphereCollider>().isTrigger = true;
		point.AddComponent<SpawnPoint>().initial = initial;
		Make("FX_Active", point).AddComponent<ParticleSystem>().loop = true;
		Make("Point light", point).AddComponent<Light>();
	}

	static void JoyStick(string name, GameObject parent, Vector3 position)
	{
		GameObject stick = Make(name, parent, position);
		// Make sets a world position, so the thumb lands on the stick's own position, at its local
		// origin.
		stick.AddComponent<UIJoyStick>().target = Make("Thumb", stick, position).transform;
	}

	static BoxCollider Box(string name, Vector3 position, Vector3 size)
	{
		// position is the box's centre, so the top sits at position.y + size.y / 2.
		BoxCollider box = Make(name, null, position).AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	// A platform 6 by 6 just beyond the floor's right edge, at the given z.
	static GameObject Platform(string name, float z)
	{
		// Centred at x 38 and y -0.25 with size 6 by 0.5, a platform spans x 35 to 41 and its top
		// is at y 0.
		return Box(name, new Vector3(38, -0.25f, z), new Vector3(6, 0.5f, 6)).gameObject;
	}

	/// <summary>
	/// The caller gets the GameObject back and uses GetComponent&lt;T&gt; when it needs the
	/// component.
	/// </summary>
	static GameObject Trigger<T>(string name, Vector3 position) where T : MonoBehaviour
	{
		GameObject go = Make(name, null, position);
		go.AddComponent<SphereCollider>().isTrigger = true;
		go.AddComponent<T>();
		return go;
	}

	static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Setting transform.parent keeps the world position, so localPosition is reset to put
			// the child on its parent's origin.
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	static GameObject Make(string name, GameObject parent, Vector3 position)
	{
		GameObject go = Make(name, parent);
		// Set in world space after parenting, overriding the zero local position. Where the
		// parents sit at the origin, as the UI panels do, it equals the local position.
		go.transform.position = position;
		return go;
	}

	static GameObject Panel(string name, GameObject ui)
	{
		GameObject panel = Make(name, ui);
		// Every panel is tagged Panel and gets a tweener; BuildStart plays PanelStart's.
		panel.tag = "Panel";
		panel.AddComponent<UITweener>();
		return panel;
	}

	// A label; with a key, it also shows that key's text in the current language.
	static UILabel Label(string name, GameObject parent, string key = null)
	{
		GameObject go = Make(name, parent);
		UILabel label = go.AddComponent<UILabel>();
		// Only null skips localization.
		if (key != null)
		{
			go.AddComponent<UILocalize>().key = key;
		}
		return label;
	}

	/// <summary>
	/// The Start and Select scenes pass "UI Root" or "_SelectCenter" in place of the default.
	/// </summary>
	static GameObject Button(string name, GameObject parent, string functionName, string targetName = "_LevelCenter")
	{
		GameObject go = Make(name, parent);
		go.AddComponent<UIButtonMessage>().functionName = functionName;
		go.AddComponent<SetUIButtonMessageTarget>().targetName = targetName;
		return go;
	}

	// A button held down: "OnPress" + action when pressed, "OnRelease" + action when let go.
	static void HeldButton(string name, GameObject parent, string action)
	{
		// The button's first UIButtonMessage is switched to fire on press. A second one on the
		// same object fires OnRelease, so "Brake" gives OnPressBrake and OnReleaseBrake.
		GameObject go = Button(name, parent, "OnPress" + action);
		go.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		UIButtonMessage release = go.AddComponent<UIButtonMessage>();
		release.functionName = "OnRelease" + action;
		release.trigger = UIButtonMessage.Trigger.OnRelease;
	}

	// A text field whose submits go to UI Root's functionName.
	static void TextField(string name, GameObject panel, string functionName)
	{
		UIInput input = Make(name, panel).AddComponent<UIInput>();
		// For panels made by Panel the parent is UI Root, and the panel must have a parent.
		input.eventReceiver = panel.transform.parent.gameObject;
		input.functionName = functionName;
	}

	static void Checkbox(string name, GameObject parent, string functionName)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<UICheckbox>().functionName = functionName;
		// No target name is given here, unlike Button.
		go.AddComponent<SetUICheckBoxTarget>();
	}

	static AudioClip Clip(string name)
	{
		// Only the name is set, which is what MusicCenter.Play matches on.
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}
}
