using UnityEngine;
using Xunit;

// Job 1: level start.
public class LevelStartTests : LevelTest
{
	[Fact]
	public void TitlePreviewSpawnCountDownCalibrationAndTimer()
	{
		GameDataControl.gameData.settingData.helpDisplay = false;
		Load();
		Input.acceleration = new Vector3(0, -0.4f, -0.9f);
		Scenes.Run(1.6f);
		CameraFollow cam = Camera.main.GetComponent<CameraFollow>();
		Assert.Equal("PanelPrepare", panel);
		Assert.Equal("第 1 关", Text("LevelSet/Count/Label"));
		Assert.Equal("初次滚动", Text("LevelSet/Name/Label"));
		Assert.True(cam.preview);
		Assert.Null(ball);

		Touch();
		Assert.False(cam.preview);
		Assert.Equal(new Vector3(0, 0.5f, 0), ball.transform.position);
		Assert.Same(ball.transform, cam.target);

		Scenes.Run(1.5f);
		Assert.Equal("CountDown_Ready", Find("CountDown").GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal(GameState.Start, level.gameState);
		Assert.Equal(0, level.time);

		Scenes.Run(1.6f);
		Assert.Equal(GameState.InGame, level.gameState);
		Assert.Equal(-0.4f, level.touchBaseValueZ);
		Assert.Equal("PanelInGame", panel);
		Assert.InRange(level.time, 1.0f, 1.15f);
		Assert.Equal("Level1", MusicCenter.Instance.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void HelpComesFirstAndStopsTheClock()
	{
		Load();
		Input.acceleration = hold;
		Scenes.Run(1.6f);
		Touch();
		Scenes.Run(3.2f);
		Assert.Equal("PanelSelectControl", panel);
		Assert.Equal(0, Time.timeScale);
		float time = level.time;
		Scenes.Run(1);
		Assert.Equal(time, level.time);

		Click("ButtonExitSelectControl");
		Scenes.Run(1);
		Assert.Equal("PanelInGame", panel);
		Assert.True(level.time > time + 0.9f);
	}

	[Fact]
	public void AnExistingPlayerIsFollowedAndTheSecondLevelPlaysTheOtherTrack()
	{
		Load("Level1");
		GameObject own = new GameObject("OwnBall");
		own.tag = "Player";
		own.AddComponent<SphereCollider>();
		own.AddComponent<Rigidbody>();
		own.AddComponent<MarbleControl>();
		Scenes.Run(1.6f);
		Touch();
		Assert.Same(own, level.player);
		Assert.Same(own.transform, Camera.main.GetComponent<CameraFollow>().target);
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Equal("第 2 关", Text("LevelSet/Count/Label"));
		Assert.Equal("Level2", MusicCenter.Instance.GetComponent<AudioSource>().clip.name);
	}
}

// Job 2: ball control.
public class BallControlTests : LevelTest
{
	[Fact]
	public void TiltIsReadAgainstTheCalibrationWithDeadZoneAndClamp()
	{
		StartLevel();
		MarbleControl marble = ball.GetComponent<MarbleControl>();
		Input.acceleration = new Vector3(0.03f, -0.48f, -0.87f);
		Scenes.Run(0.04f);
		Assert.Equal(Vector3.zero, marble.dir);

		Input.acceleration = new Vector3(0.2f, -0.3f, -0.93f);
		Scenes.Run(0.04f);
		Assert.Equal(new Vector3(0.3f, 0, 0.4f), marble.dir);
		Assert.Equal(new Vector3(0.3f * 95, 0.4f * 95, 0), Find("Indicator").GetComponent<Indicator>().foreground.localPosition);

		Input.acceleration = new Vector3(0.6f, 0.1f, -0.5f);
		Scenes.Run(0.04f);
		Assert.Equal(new Vector3(0.6f, 0, 0.6f), marble.dir);
	}

	[Fact]
	public void TheBallIsPushedOnlyInGameAndAlongTheCameraYaw()
	{
		GameDataControl.gameData.settingData.helpDisplay = false;
		Load();
		Input.acceleration = hold;
		Scenes.Run(1.6f);
		Touch();
		Scenes.Run(0.5f);
		Assert.Equal(GameState.Start, level.gameState);
		Assert.Equal(-0.5f, ball.GetComponent<MarbleControl>().dir.z);
		Assert.Equal(0, ball.rigidbody.velocity.z);

		Scenes.Run(2.6f);
		Input.acceleration = new Vector3(0, -0.3f, -0.95f);
		Scenes.Run(0.5f);
		Assert.True(ball.rigidbody.velocity.z > 2);
		Assert.Equal(0, ball.rigidbody.velocity.x, 3);

		level.OnPressTurnRight();
		Scenes.Run(1.5f);
		Assert.Equal(90, ball.GetComponent<MarbleControl>().angleY, 1);
		Assert.True(ball.rigidbody.velocity.x > 2 * Mathf.Abs(ball.rigidbody.velocity.z));
	}

	[Fact]
	public void JoystickKnobClampsDrivesTheBallAndSpringsBack()
	{
		GameDataControl.gameData.settingData.controlType = 1;
		StartLevel();
		Assert.Null(Find("JoyStick_R"));
		Assert.NotNull(Find("BtnBirdView_R"));
		GameObject stick = Find("JoyStick_L");
		Transform thumb = stick.transform.Find("Thumb");
		MarbleControl marble = ball.GetComponent<MarbleControl>();
		UICamera.currentCamera = Find("UI Root").transform.Find("Camera").GetComponent<Camera>();
		UICamera.lastHit = new RaycastHit { point = stick.transform.position };

		UICamera.currentTouch.pos = new Vector3(-250, -150, 0);
		stick.SendMessage("OnPress", true);
		Scenes.Run(0.04f);
		Assert.Equal(new Vector3(0.3f, 0, 0), marble.dir);

		UICamera.currentTouch.pos = new Vector3(-300, 150, 0);
		stick.SendMessage("OnDrag", Vector2.zero);
		Assert.Equal(new Vector3(0, 100, 0), thumb.localPosition);
		Scenes.Run(0.04f);
		Assert.Equal(new Vector3(0, 0, 0.6f), marble.dir);

		stick.SendMessage("OnPress", false);
		Scenes.Run(1);
		Assert.Equal(Vector3.zero, thumb.localPosition);
		Assert.Equal(Vector3.zero, marble.dir);
	}

	[Fact]
	public void RightJoystickMovesTheBirdViewButtonLeft()
	{
		GameDataControl.gameData.settingData.controlType = 2;
		StartLevel();
		Assert.Null(Find("JoyStick_L"));
		Assert.NotNull(Find("JoyStick_R"));
		Assert.NotNull(Find("BtnBirdView_L"));
		Assert.Null(Find("BtnBirdView_R"));
		Assert.Null(Find("ButtonCalibrateInGame"));
	}

	[Fact]
	public void ContactsSetTheDragOnPipesAndPlayHitAndRollSounds()
	{
		StartLevel();
		MarbleControl marble = ball.GetComponent<MarbleControl>();
		Collider pipe = new GameObject("Pipe").AddComponent<BoxCollider>();
		pipe.sharedMaterial = new PhysicMaterial { name = "Pipe_LowFriction" };
		ContactPoint floor = new ContactPoint(Vector3.zero, Vector3.up);
		AudioSource roll = SoundCenter.Instance.GetComponent<AudioSource>();

		ball.SendMessage("OnCollisionStay", new Collision(pipe, new Vector3(0, 0, 5), floor));
		Assert.Equal(marble.dragFactorNormal * 0.2f, marble.dragFactor);
		Assert.Equal(0.25f, roll.volume, 4);

		ball.SendMessage("OnCollisionExit", new Collision(pipe, Vector3.zero, floor));
		Assert.Equal(marble.dragFactorNormal, marble.dragFactor);
		Assert.Equal(0, roll.volume);

		ball.SendMessage("OnCollisionEnter", new Collision(pipe, new Vector3(0, 0, 5), floor));
		Assert.Equal("Respawn", NGUITools.lastSound.name);
		ball.SendMessage("OnCollisionEnter", new Collision(pipe, new Vector3(0, -3, 1), floor));
		Assert.Equal("BallHit", NGUITools.lastSound.name);
	}
}

// Job 3: follow camera.
public class FollowCameraTests : LevelTest
{
	[Fact]
	public void BirdViewRestoresThePitchAndTurnsFollowReverse()
	{
		StartLevel();
		Transform cam = Camera.main.transform;
		Scenes.Run(1);
		Assert.Equal(45, cam.eulerAngles.x, 1);
		level.OnPressBirdView();
		Scenes.Run(1);
		Assert.Equal(70, cam.eulerAngles.x, 1);
		level.OnReleaseBirdView();
		Scenes.Run(1);
		Assert.Equal(45, cam.eulerAngles.x, 1);

		level.OnPressTurnRight();
		Scenes.Run(1);
		Assert.Equal(90, cam.eulerAngles.y, 1);
		GameDataControl.gameData.settingData.reverseCamera = true;
		level.OnPressTurnLeft();
		Scenes.Run(1);
		Assert.Equal(180, cam.eulerAngles.y, 1);
	}

	[Fact]
	public void SlideDragTurnsOnlyWithSlideCameraAtTheSliderSpeedWithinThePitchRange()
	{
		StartLevel();
		SettingData settings = GameDataControl.gameData.settingData;
		GameObject touchArea = Find("TouchArea");
		Transform cam = Camera.main.transform;

		settings.slideCamera = false;
		touchArea.SendMessage("OnDrag", new Vector2(100, -1000));
		Assert.Equal(45, settings.camRotY);

		settings.slideCamera = true;
		touchArea.SendMessage("OnDrag", new Vector2(100, -1000));
		Assert.Equal(70, settings.camRotY);
		touchArea.SendMessage("OnDrag", new Vector2(0, 1000));
		Assert.Equal(30, settings.camRotY);
		settings.camRotSpeedSliderVal = 1;
		touchArea.SendMessage("OnDrag", new Vector2(100, 0));
		Scenes.Run(1);
		Assert.Equal(16 + 28.8f, cam.eulerAngles.y, 1);
		Assert.Equal(30, cam.eulerAngles.x, 1);

		Find("_LevelCenter").SendMessage("OnPressCamera");
		Scenes.Run(1);
		Assert.Equal(0, cam.forward.x, 3);
	}
}

// Job 4: damage and lives.
public class DamageTests : LevelTest
{
	[Fact]
	public void DamageCostsOneLifeOnceAndRespawnsAtTheLastCheckpointWithModulesReset()
	{
		StartLevel();
		GameObject crate = Find("Crate");
		GameObject oneWay = Find("PlatformMoveOneWay");
		GameObject unstable = Find("PlatformUnstable");
		Host.Trigger(Find("Checkpoint"), ball);
		Assert.True(Find("Checkpoint").transform.Find("FX_Active").gameObject.activeSelf);
		Assert.False(Find("Spawn Point").transform.Find("FX_Active").gameObject.activeSelf);
		crate.transform.position = new Vector3(85, 3, 5);
		unstable.transform.position = new Vector3(40, -5, 20);
		oneWay.SendMessage("OnCollisionEnter", new Collision(ball.collider, Vector3.zero));
		Scenes.Run(2);
		Assert.True(oneWay.transform.position.z > 1);

		Host.Trigger(Find("KillZone"), ball);
		Host.Trigger(Find("Spikes"), ball);
		Assert.Equal(1, level.life);
		Scenes.Run(0.1f);
		Assert.True(ball == null);

		Scenes.Run(2.1f);
		Assert.Equal(new Vector3(0, 0.5f, 60), ball.transform.position);
		Assert.Equal("x1", Text("Life"));
		Assert.Equal(new Vector3(80, 0, 0), crate.transform.position);
		Assert.Equal(new Vector3(40, 0, 0), oneWay.transform.position);
		Assert.Equal(new Vector3(40, 0, 20), unstable.transform.position);
		Assert.True(unstable.rigidbody.isKinematic);
		Assert.False(oneWay.GetComponent<PlatformMoveOneWay>().run);
	}

	[Fact]
	public void AtNoLivesLeftAVideoForOneMoreLifeIsOfferedOncePerRun()
	{
		StartLevel();
		for (int i = 0; i < 3; i++)
		{
			Host.Trigger(Find("KillZone"), ball);
			Scenes.Run(2.2f);
		}
		Assert.Equal("PanelConfirm", panel);
		Assert.Equal("生命用完了！看一段视频再得一条命？", Text("LabelConfirm"));

		Click("ButtonConfirmYes");
		Assert.Equal(0, level.life);
		Assert.Equal("PanelInGame", panel);
		Scenes.Run(0.1f);
		Assert.NotNull(ball);

		Host.Trigger(Find("KillZone"), ball);
		Scenes.Run(2.2f);
		Assert.Equal("PanelGameOverLose", panel);
		Assert.Equal(GameState.Over, level.gameState);
	}
}

// Job 5: crystals and finish.
public class FinishTests : LevelTest
{
	[Fact]
	public void CrystalsCountUpToTenInYellowAndLeaveTheirEffect()
	{
		StartLevel();
		Host.Trigger(Find("Crystal0"), ball);
		Assert.Equal("[FFFF00]1[-]/10", Text("CoinInGame"));
		Scenes.Run(0.02f);
		Assert.Null(Find("Crystal0"));
		Assert.Equal(new Vector3(0, 0.5f, 10), Find("FX_GetCrystal(Clone)").transform.position);
		for (int i = 1; i < 10; i++)
		{
			Host.Trigger(Find("Crystal" + i), ball);
		}
		Assert.Equal("10/10", Text("CoinInGame"));
	}

	[Theory]
	[InlineData(120f, 3, 30)]
	[InlineData(120.5f, 2, 20)]
	[InlineData(180.5f, 1, 10)]
	[InlineData(240.5f, 0, 0)]
	public void TheGoalScoresStarsAndBonusByTimeSavesTheRecordAndUnlocksTheNextLevel(float seconds, int stars, int bonus)
	{
		StartLevel();
		for (int i = 0; i < 3; i++)
		{
			Host.Trigger(Find("Crystal" + i), ball);
		}
		level.time = seconds;
		Host.Trigger(Find("Goal"), ball);
		Scenes.Run(12);
		LevelDataSave save = GameDataControl.gameData.levelDataSaveArray[0];
		Assert.Equal("PanelGameOverWin", panel);
		Assert.Equal("第 1 关  初次滚动", Text("LevelSetWin/Count/Label"));
		Assert.Equal(MyTools.TimeToStringMSC(seconds), Text("Time"));
		Assert.Equal(stars, Lit(Find("StarControlGameOver").transform));
		Assert.Equal(stars, save.rank);
		Assert.Equal(seconds, save.bestTime);
		Assert.Equal(MyTools.TimeToStringMSC(seconds), Text("Best"));
		Assert.NotNull(Find("UINewRecordResult"));
		Assert.Equal((3 + bonus).ToString(), Text("GetCoin/Label"));
		Assert.Equal(3 + bonus, GameDataControl.gameData.userData.coin);
		Assert.False(GameDataControl.gameData.levelDataSaveArray[1].locked);
	}

	[Fact]
	public void ASlowerFinishKeepsTheRankAndTheBestTime()
	{
		LevelDataSave save = GameDataControl.gameData.levelDataSaveArray[0];
		save.rank = 3;
		save.bestTime = 100;
		StartLevel();
		level.time = 150;
		Host.Trigger(Find("Goal"), ball);
		Scenes.Run(12);
		Assert.Equal(2, Lit(Find("StarControlGameOver").transform));
		Assert.Equal(3, save.rank);
		Assert.Equal(100, save.bestTime);
		Assert.Equal("01:40:00", Text("Best"));
		Assert.Null(Find("UINewRecordResult"));
	}

	[Fact]
	public void CoinsDoubleByVideoSharingGivesFiveAndTheNextLevelLoads()
	{
		StartLevel();
		Host.Trigger(Find("Crystal0"), ball);
		level.time = 100;
		Host.Trigger(Find("Goal"), ball);
		Scenes.Run(12);
		Assert.Equal(31, GameDataControl.gameData.userData.coin);

		Click("ButtonDoubleCoin");
		Assert.Equal(62, GameDataControl.gameData.userData.coin);
		Assert.Equal("PanelGameOverWin", panel);
		Assert.Null(Find("ButtonDoubleCoin"));

		Click("ButtonShareResult");
		Scenes.Run(2);
		Assert.Equal(67, GameDataControl.gameData.userData.coin);
		Assert.Single(JavaSide.MyShare.sharedFiles);
		Assert.True(GameDataControl.gameData.userData.shared);
		Assert.Equal(Color.white, Find("ButtonNextLevel").transform.Find("Background").GetComponent<UISprite>().color);

		Click("ButtonNextLevel");
		Scenes.Run(0.1f);
		Assert.Equal("PanelLoading", panel);
		Scenes.Run(7);
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void TheLastLevelHasNoNextLevel()
	{
		Host.RegisterScene("Level11", Scenes.BuildLevel);
		StartLevel("Level11");
		level.time = 100;
		Host.Trigger(Find("Goal"), ball);
		Scenes.Run(12);
		Click("ButtonShareResultNo");
		Assert.Equal(Color.gray, Find("ButtonNextLevel").transform.Find("Background").GetComponent<UISprite>().color);

		Click("ButtonNextLevel");
		Assert.Equal("PanelMessage", panel);
		Assert.Equal("更多关卡即将推出！", Text("PanelMessageLabel"));
		Scenes.Run(3.1f);
		Assert.Equal("PanelGameOverWin", panel);
		Assert.Equal("Level11", Application.loadedLevelName);
	}
}

// Job 6: pause menu and settings.
public class PauseMenuTests : LevelTest
{
	[Fact]
	public void PauseStopsTheClockAndRetryOrSelectAskFirst()
	{
		StartLevel();
		Click("ButtonPause");
		Assert.Equal("PanelPause", panel);
		Assert.Equal(GameState.Pause, level.gameState);
		Assert.Equal(0, Time.timeScale);
		float time = level.time;
		Scenes.Run(1);
		Assert.Equal(time, level.time);
		Click("ButtonContinue");
		Assert.Equal(1, Time.timeScale);
		Scenes.Run(1);
		Assert.True(level.time > time + 0.9f);

		Click("ButtonPause");
		Click("ButtonRetry");
		Assert.Equal("PanelConfirm", panel);
		Assert.Equal("重新开始本关？", Text("LabelConfirm"));
		Click("ButtonConfirmNo");
		Assert.Equal("PanelPause", panel);
		Click("ButtonSelect");
		Assert.Equal("离开本关，返回选关？", Text("LabelConfirm"));
		Click("ButtonConfirmYes");
		Scenes.Run(0.02f);
		Assert.Equal("Select", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsChangeTheSavedValuesAndWhatTheyDrive()
	{
		StartLevel();
		SettingData settings = GameDataControl.gameData.settingData;
		Click("ButtonPause");
		Click("ButtonSettings");
		Assert.Equal("PanelSettings", panel);

		Click("1_JoyStickLeft");
		Assert.Equal(1, settings.controlType);
		Assert.False(Find("0_Tilt").GetComponent<UICheckbox>().isChecked);
		Assert.NotNull(Find("JoyStick_L"));
		Assert.Null(Find("ButtonCalibrateInGame"));

		Click("MuteCheckbox");
		Assert.True(settings.mute);
		Assert.Equal(0, AudioListener.volume);
		Click("MuteCheckbox");
		Assert.Equal(1, AudioListener.volume);

		Assert.Null(Find("ButtonTurnLeft"));
		Click("SlideCameraCheckbox");
		Assert.False(settings.slideCamera);
		Assert.NotNull(Find("ButtonTurnLeft"));

		Click("ReverseCameraCheckbox");
		Assert.True(settings.reverseCamera);
		Click("HelpDisplayCheckbox");
		Assert.True(settings.helpDisplay);
		Click("LoadingDisplayCheckbox");
		Assert.False(settings.loadingDisplay);

		Find("CamRotSpeedSlider").GetComponent<UISlider>().sliderValue = 0.35f;
		Assert.Equal(0.35f, settings.camRotSpeedSliderVal);
		Assert.Equal("35", Text("CamRotSpeedSlider/Val"));
		Click("ButtonExitSettings");
		Assert.Equal("PanelPause", panel);
	}

	[Fact]
	public void CalibrateAboutAndThisLevelsLeaderboard()
	{
		StartLevel();
		Click("ButtonCalibrateInGame");
		Assert.Equal("PanelCalibrate", panel);
		Assert.Equal(0, Time.timeScale);
		Input.acceleration = new Vector3(0, -0.3f, -0.95f);
		Click("ButtonStartCalibrate");
		Assert.Equal(-0.3f, level.touchBaseValueZ);
		Assert.Equal("校准完成！", Text("LabelNoti"));
		Click("ButtonNoti");
		Assert.Equal("PanelInGame", panel);
		Assert.Equal(1, Time.timeScale);

		Click("ButtonPause");
		Click("ButtonAbout");
		Assert.Equal("PanelAbout", panel);
		Click("ButtonExitAbout");
		Assert.Equal("PanelPause", panel);
		Click("ButtonLeaderboard");
		Assert.Equal("PanelLeaderboardFake", panel);
		Assert.Equal("第 1 关  初次滚动", Text("LeaderboardIndex"));
	}
}

// Job 7: moving level parts.
public class LevelPartTests : LevelTest
{
	[Fact]
	public void OneWayPlatformRidesOnceFromItsStartCarryingTheBall()
	{
		StartLevel();
		GameObject platform = Find("PlatformMoveOneWay");
		Collision touch = new Collision(ball.collider, Vector3.zero);
		platform.SendMessage("OnCollisionEnter", touch);
		platform.SendMessage("OnCollisionStay", touch);
		Assert.Same(platform.transform, ball.transform.parent);
		Scenes.Run(5.2f);
		Assert.True(Vector3.Distance(new Vector3(40, 0, 10), platform.transform.position) < 0.01f);
		Assert.False(platform.GetComponent<PlatformMoveOneWay>().run);

		platform.SendMessage("OnCollisionEnter", touch);
		Assert.False(platform.GetComponent<PlatformMoveOneWay>().run);
		platform.SendMessage("OnCollisionExit", touch);
		Assert.Null(ball.transform.parent);
	}

	[Fact]
	public void UnstablePlatformFallsASecondAfterTheBallLands()
	{
		StartLevel();
		GameObject platform = Find("PlatformUnstable");
		platform.SendMessage("OnCollisionEnter", new Collision(ball.collider, Vector3.zero));
		Scenes.Run(0.9f);
		Assert.True(platform.rigidbody.isKinematic);
		Scenes.Run(0.5f);
		Assert.False(platform.rigidbody.isKinematic);
		Assert.True(platform.transform.position.y < 0);
	}

	[Fact]
	public void MagnetPullsTheBallOnlyInsideItsRadius()
	{
		StartLevel();
		ball.transform.position = new Vector3(60, 0.5f, 12);
		Scenes.Run(0.1f);
		Assert.Equal(0, ball.rigidbody.velocity.z, 3);
		ball.transform.position = new Vector3(60, 0.5f, 5);
		Scenes.Run(0.1f);
		Assert.True(ball.rigidbody.velocity.z < -1);
	}

	[Fact]
	public void TeleporterSendsTheBallToItsPartnerWhichRestsTwoSeconds()
	{
		StartLevel();
		Teleporter partner = Find("TeleporterB").GetComponent<Teleporter>();
		Host.Trigger(Find("TeleporterA"), ball);
		Assert.Equal(new Vector3(60, 1, 40), ball.transform.position);
		Assert.False(partner.available);
		Host.Trigger(partner.gameObject, ball);
		Assert.Equal(new Vector3(60, 1, 40), ball.transform.position);
		Scenes.Run(1.9f);
		Assert.False(partner.available);
		Scenes.Run(0.2f);
		Assert.True(partner.available);
	}

	[Fact]
	public void LightSwitchLightsTheLevelThenBlinksAndTurnsBack()
	{
		StartLevel();
		GameObject lightSwitch = Find("LightSwitch");
		Material lamp = lightSwitch.transform.Find("Light").renderer.material;
		Host.Trigger(lightSwitch, ball);
		lightSwitch.SendMessage("OnTriggerStay", ball.collider);
		Assert.NotNull(Find("Directional light"));
		Assert.Null(Find("Spot light"));
		Scenes.Run(2.9f);
		Assert.Equal(3, lamp.GetFloat("_Intensity"));

		bool blinked = false;
		for (int i = 0; i < 50; i++)
		{
			Scenes.Run(0.02f);
			blinked |= lamp.GetFloat("_Intensity") == 0;
		}
		Assert.True(blinked);
		Scenes.Run(1.2f);
		Assert.Equal(0, lamp.GetFloat("_Intensity"));
		Assert.Null(Find("Directional light"));
		Assert.True(Vector3.Distance(ball.transform.position + new Vector3(0, 2, 0), Find("Spot light").transform.position) < 0.01f);
	}

	[Fact]
	public void LaserStopsAtWhatItHitsAndHurtsThePlayer()
	{
		StartLevel();
		Laser laser = Find("Laser").GetComponent<Laser>();
		Assert.Equal(new Vector3(-30, 1, 39.5f), laser.fxLaserHit.transform.position);
		Assert.Equal(new Vector3(0, 0, 39.5f), Find("Beam").GetComponent<LineRenderer>().positions[1]);
		Assert.Equal(39.5f / 100, laser.fxLaser.startLifetime, 4);

		ball.transform.position = new Vector3(-30, 1, 20);
		Scenes.Run(0.02f);
		Assert.Equal(1, level.life);
	}

	[Fact]
	public void EffectsDestroyThemselvesWhenTheirParticlesDie()
	{
		Load();
		Scenes.Run(1.9f);
		Assert.NotNull(Find("FX_Sparks"));
		Scenes.Run(0.2f);
		Assert.Null(Find("FX_Sparks"));
	}
}
