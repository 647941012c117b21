/*
 * Plays whole levels through the host's frame loop as a player would, with one class per area: the
 * start and count-down, ball control, the follow camera, lives, crystals and the finish, the pause
 * menu and settings, and the moving level parts. Time passes only through Host.Run, Host.Frame and
 * Roll, so the order and length of those calls sets which phase the level is in: preview, then a
 * spawn on touch, count-down, play and the result panel. Input is tilt, touches and clicks on
 * named UI objects, and some tests also set positions, the clock or settings directly before
 * checking panels, labels, saved data and positions.
 */
using UnityEngine;
using Xunit;

// Level start.
public class LevelStartTests : LevelTest
{
	[Fact]
	public void TitlePreviewSpawnCountDownCalibrationAndTimer()
	{
		// Help is off, so the count-down ends in play and not on the control help panel that the
		// next test expects.
		GameDataControl.gameData.settingData.helpDisplay = false;
		Load();
		Input.acceleration = new Vector3(0, -0.4f, -0.9f);
		// 1.6 s covers the title and the preview, and the ball is not spawned until the touch.
		Host.Run(1.6f);
		CameraFollow cam = Camera.main.GetComponent<CameraFollow>();
		Assert.Equal("PanelPrepare", panel);
		Assert.Equal("第 1 关", Text("LevelSet/Count/Label"));
		Assert.Equal("初次滚动", Text("LevelSet/Name/Label"));
		Assert.True(cam.preview);
		Assert.Null(ball);

		Touch();
		Assert.False(cam.preview);
		Assert.Equal(new Vector3(0, 0.5f, 0), ball.transform.position);
		Assert.Equal("Respawn", NGUITools.lastSound.name);
		Assert.Same(ball.transform, cam.target);

		// Only 1.5 s after the touch, the count-down still shows Ready, the state is Start and the
		// clock is at zero.
		Host.Run(1.5f);
		Assert.Equal("CountDown_Ready", Find("CountDown").GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal(GameState.Start, level.gameState);
		Assert.Equal(0, level.time);

		Host.Run(1.6f);
		Assert.Equal(GameState.InGame, level.gameState);
		// The calibration keeps the y of the tilt held through the count-down, -0.4 here, under
		// the name touchBaseValueZ.
		Assert.Equal(-0.4f, level.touchBaseValueZ);
		Assert.Equal("PanelInGame", panel);
		// Of the 3.12 s since the touch, about one second is on the clock; the range allows for
		// whole frame steps.
		Assert.InRange(level.time, 1.0f, 1.15f);
		// Scene Level0 is shown as level 1 and plays the track named Level1, and scene Level1
		// plays Level2.
		Assert.Equal("Level1", MusicCenter.Instance.GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void HelpComesFirstAndStopsTheClock()
	{
		Load();
		Input.acceleration = hold;
		Host.Run(1.6f);
		Touch();
		// With help on, 3.2 s after the touch the help panel stands in for play, and a timeScale
		// of 0 holds the clock still for the next second.
		Host.Run(3.2f);
		Assert.Equal("PanelSelectControl", panel);
		Assert.Equal(0, Time.timeScale);
		float time = level.time;
		Host.Run(1);
		Assert.Equal(time, level.time);

		Click("ButtonExitSelectControl");
		Host.Run(1);
		Assert.Equal("PanelInGame", panel);
		Assert.True(level.time > time + 0.9f);
	}

	[Fact]
	public void AnExistingPlayerIsFollowedAndTheSecondLevelPlaysTheOtherTrack()
	{
		Load("Level1");
		// A Player-tagged ball made before the touch becomes the player and the camera target, and
		// Single shows that no second ball is spawned.
		GameObject own = new GameObject("OwnBall");
		own.tag = "Player";
		own.AddComponent<SphereCollider>();
		own.AddComponent<Rigidbody>();
		own.AddComponent<MarbleControl>();
		Host.Run(1.6f);
		Touch();
		Assert.Same(own, level.player);
		Assert.Same(own.transform, Camera.main.GetComponent<CameraFollow>().target);
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Equal("第 2 关", Text("LevelSet/Count/Label"));
		Assert.Equal("Level2", MusicCenter.Instance.GetComponent<AudioSource>().clip.name);
	}
}

// Ball control.
public class BallControlTests : LevelTest
{
	[Fact]
	public void TiltIsReadAgainstTheCalibrationWithDeadZoneAndClamp()
	{
		StartLevel();
		MarbleControl marble = ball.GetComponent<MarbleControl>();
		// Against the hold calibration (0, -0.5, -0.85), this reading is off by 0.03 in x and 0.02
		// in y, inside the dead zone, so dir stays zero.
		Input.acceleration = new Vector3(0.03f, -0.48f, -0.87f);
		Host.Run(0.04f);
		Assert.Equal(Vector3.zero, marble.dir);

		// Offsets of 0.2 in x and in y give dir (0.3, 0, 0.4), and the indicator's knob sits at
		// dir times 95, with dir.z on its y axis.
		Input.acceleration = new Vector3(0.2f, -0.3f, -0.93f);
		Host.Run(0.04f);
		Assert.Equal(new Vector3(0.3f, 0, 0.4f), marble.dir);
		Assert.Equal(new Vector3(0.3f * 95, 0.4f * 95, 0), Find("Indicator").GetComponent<Indicator>().foreground.localPosition);

		// A tilt far past the limit is clamped to 0.6 on each axis.
		Input.acceleration = new Vector3(0.6f, 0.1f, -0.5f);
		Host.Run(0.04f);
		Assert.Equal(new Vector3(0.6f, 0, 0.6f), marble.dir);
	}

	[Fact]
	public void TheBallIsPushedOnlyInGameAndAlongTheCameraYaw()
	{
		GameDataControl.gameData.settingData.helpDisplay = false;
		GameDataControl.gameData.settingData.slideCamera = false;
		Load();
		Input.acceleration = hold;
		Host.Run(1.6f);
		Touch();
		// 0.5 s after the touch the level is still counting down: the tilt is read (dir.z is
		// -0.5), yet the ball gets no push.
		Host.Run(0.5f);
		Assert.Equal(GameState.Start, level.gameState);
		Assert.Equal(-0.5f, ball.GetComponent<MarbleControl>().dir.z);
		Assert.Equal(0, ball.rigidbody.velocity.z);

		// 2.6 s more passes the count-down. With the camera yaw at 0, the forward tilt then pushes
		// along +z only.
		Host.Run(2.6f);
		Input.acceleration = forward;
		Host.Run(0.5f);
		Assert.True(ball.rigidbody.velocity.z > 2);
		Assert.Equal(0, ball.rigidbody.velocity.x, 3);

		// With slideCamera off the turn buttons exist; a right turn makes the yaw 90, and the same
		// tilt then drives the ball mostly along +x.
		Click("ButtonTurnRight");
		Host.Run(1.5f);
		Assert.Equal(90, ball.GetComponent<MarbleControl>().angleY, 1);
		Assert.True(ball.rigidbody.velocity.x > 2 * Mathf.Abs(ball.rigidbody.velocity.z));
	}

	[Fact]
	public void JoystickKnobClampsDrivesTheBallAndSpringsBack()
	{
		// controlType 1 is the left joystick, with the bird-view button on the right.
		GameDataControl.gameData.settingData.controlType = 1;
		StartLevel();
		Assert.Null(Find("JoyStick_R"));
		Assert.NotNull(Find("BtnBirdView_R"));
		GameObject stick = Find("JoyStick_L");
		Transform thumb = stick.transform.Find("Thumb");
		MarbleControl marble = ball.GetComponent<MarbleControl>();

		// A drag to x -300 leaves the thumb at x 0, so the stick's centre is at x -300. A press 50
		// to its right then gives 0.3, half of the 0.6 that the knob's full reach of 100 gives;
		// the drag 300 up is clamped to that reach.
		UICamera.Press(stick, new Vector3(-250, -150, 0));
		Host.Run(0.04f);
		Assert.Equal(new Vector3(0.3f, 0, 0), marble.dir);

		UICamera.Drag(new Vector3(-300, 150, 0));
		Assert.Equal(new Vector3(0, 100, 0), thumb.localPosition);
		Host.Run(0.04f);
		Assert.Equal(new Vector3(0, 0, 0.6f), marble.dir);

		UICamera.Release();
		// Within 1 s of the release, the thumb has sprung back to the centre and dir is zero
		// again.
		Host.Run(1);
		Assert.Equal(Vector3.zero, thumb.localPosition);
		Assert.Equal(Vector3.zero, marble.dir);
	}

	[Fact]
	public void RightJoystickMovesTheBirdViewButtonLeft()
	{
		// controlType 2 mirrors this: the stick is on the right and the bird-view button on the
		// left. There is no in-game calibrate button, as the settings test also expects for the
		// left stick.
		GameDataControl.gameData.settingData.controlType = 2;
		StartLevel();
		Assert.Null(Find("JoyStick_L"));
		Assert.NotNull(Find("JoyStick_R"));
		Assert.NotNull(Find("BtnBirdView_L"));
		Assert.Null(Find("BtnBirdView_R"));
		Assert.Null(Find("ButtonCalibrateInGame"));
	}

	[Fact]
	public void TheBrakeIsHeldOnItsButton()
	{
		StartLevel();
		GameObject button = Find("ButtonBrake");
		UICamera.Press(button, button.transform.position);
		Host.Run(0.04f);
		Assert.True(ball.GetComponent<MarbleControl>().brake);
		UICamera.Release();
		Host.Run(0.04f);
		Assert.False(ball.GetComponent<MarbleControl>().brake);
	}

	[Fact]
	public void TheFloorHitsRollsAndThePipeLowersTheDrag()
	{
		StartLevel();
		MarbleControl marble = ball.GetComponent<MarbleControl>();
		AudioSource roll = SoundCenter.Instance.GetComponent<AudioSource>();
		// The landing after the spawn plays BallHit, and the rolling loop stays silent while the
		// ball is at rest.
		Assert.Equal("BallHit", NGUITools.lastSound.name);
		Assert.Equal(0, roll.volume);

		// With lastSound cleared, the null at the end shows that rolling along the pipe plays no
		// hit sound.
		NGUITools.lastSound = null;
		// By z 25 the ball is inside the pipe, where drag falls to a fifth of normal. Past z 42 it
		// is back to normal, and 3 s after the tilt returns to hold the roll sound has faded to
		// zero.
		Roll(forward, () => ball.transform.position.z > 25);
		Assert.Equal(marble.dragFactorNormal * 0.2f, marble.dragFactor);
		Assert.True(roll.loop && roll.isPlaying && roll.volume > 0.2f);
		Assert.Null(NGUITools.lastSound);

		Roll(forward, () => ball.transform.position.z > 42);
		Assert.Equal(marble.dragFactorNormal, marble.dragFactor);
		Host.Run(3);
		Assert.Equal(0, roll.volume);
	}
}

// Follow camera.
public class FollowCameraTests : LevelTest
{
	[Fact]
	public void BirdViewRestoresThePitchAndTurnsFollowReverse()
	{
		GameDataControl.gameData.settingData.slideCamera = false;
		StartLevel();
		Transform cam = Camera.main.transform;
		Host.Run(1);
		// The default pitch is 45; holding bird view raises it to 70, and a release brings it
		// back.
		Assert.Equal(45, cam.eulerAngles.x, 1);
		GameObject birdView = Find("BtnBirdView_R");
		UICamera.Press(birdView, birdView.transform.position);
		Host.Run(1);
		Assert.Equal(70, cam.eulerAngles.x, 1);
		UICamera.Release();
		Host.Run(1);
		Assert.Equal(45, cam.eulerAngles.x, 1);

		Click("ButtonTurnRight");
		Host.Run(1);
		Assert.Equal(90, cam.eulerAngles.y, 1);
		// With reverseCamera the left turn button turns the other way, from 90 on to 180 instead
		// of back to 0.
		GameDataControl.gameData.settingData.reverseCamera = true;
		Click("ButtonTurnLeft");
		Host.Run(1);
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
		UICamera.Press(touchArea, Vector3.zero);
		// With slideCamera off, a drag leaves camRotY at 45.
		UICamera.Drag(new Vector3(100, -1000, 0));
		Assert.Equal(45, settings.camRotY);

		settings.slideCamera = true;
		UICamera.Drag(new Vector3(200, -2000, 0));
		// The pitch stops at 70 and at 30, the two ends of its range.
		Assert.Equal(70, settings.camRotY);
		UICamera.Drag(new Vector3(200, -1000, 0));
		Assert.Equal(30, settings.camRotY);
		settings.camRotSpeedSliderVal = 1;
		UICamera.Drag(new Vector3(300, -1000, 0));
		UICamera.Release();
		Host.Run(1);
		// The expected yaw adds 16 degrees from the drags made before the slider is raised and
		// 28.8 from the one made at the slider's full value of 1.
		Assert.Equal(16 + 28.8f, cam.eulerAngles.y, 1);
		Assert.Equal(30, cam.eulerAngles.x, 1);

		// The camera button turns the yaw back to face +z, so forward has no x.
		Click("ButtonCamera");
		Host.Run(1);
		Assert.Equal(0, cam.forward.x, 3);
	}
}

// Damage and lives.
public class DamageTests : LevelTest
{
	[Fact]
	public void AFallOffTheEdgeCostsALifeAndRespawnsAtTheLastCheckpoint()
	{
		StartLevel();
		// Past z 62 the ball has rolled over the checkpoint, whose active effect lights while the
		// spawn point's goes out.
		Roll(forward, () => ball.transform.position.z > 62);
		Assert.True(Find("Checkpoint").transform.Find("FX_Active").gameObject.activeSelf);
		Assert.False(Find("Spawn Point").transform.Find("FX_Active").gameObject.activeSelf);

		// Rolling left runs off the edge; the ball is destroyed, so ball reads null, and one life
		// is spent.
		Roll(left, () => ball == null);
		Assert.Equal(1, level.life);
		Assert.Equal("Die", NGUITools.lastSound.name);
		// 2.1 s later the ball respawns on the checkpoint at z 60, and the label shows x1.
		Host.Run(2.1f);
		Assert.Equal(new Vector3(0, 0.5f, 60), ball.transform.position);
		Assert.Equal("x1", Text("Life"));
	}

	[Fact]
	public void AtNoLivesLeftAVideoForOneMoreLifeIsOfferedOncePerRun()
	{
		StartLevel();
		// Rolling back drops the ball off behind the start after each respawn, until the offer
		// appears with life at -1.
		Roll(back, () => panel == "PanelConfirm");
		Assert.Equal(-1, level.life);
		Assert.Equal("生命用完了！看一段视频再得一条命？", Text("LabelConfirm"));

		// Yes grants the life at once (life 0) and resumes play. The next fall goes straight to
		// the lose panel because the offer comes only once per run.
		Click("ButtonConfirmYes");
		Assert.Equal(0, level.life);
		Assert.Equal("PanelInGame", panel);
		Host.Run(0.1f);
		Assert.NotNull(ball);

		Roll(back, () => panel == "PanelGameOverLose");
		Assert.Equal(GameState.Over, level.gameState);
	}
}

// Crystals and finish.
public class FinishTests : LevelTest
{
	[Fact]
	public void CrystalsCountUpToTenInYellowAndLeaveTheirEffect()
	{
		StartLevel();
		// Crystal0 lies at z 10, where its pick-up effect appears. The count is yellow ([FFFF00]
		// markup) below ten and plain at 10/10.
		Roll(forward, () => Find("Crystal0") == null);
		Assert.Equal("[FFFF00]1[-]/10", Text("CoinInGame"));
		Assert.Equal(new Vector3(0, 0.5f, 10), Find("FX_GetCrystal(Clone)").transform.position);
		Roll(forward, () => Find("Crystal9") == null);
		Assert.Equal("10/10", Text("CoinInGame"));
	}

	/// <summary>
	/// Stars by time: 120 s gives 3, just over it 2, over 180 s 1 and over 240 s none, with 10
	/// bonus coins per star. Three crystals are taken first, so coins are 3 plus the bonus; for
	/// example, 120.5 s gives 2 stars and 23 coins.
	/// </summary>
	[Theory]
	[InlineData(120f, 3, 30)]
	[InlineData(120.5f, 2, 20)]
	[InlineData(180.5f, 1, 10)]
	[InlineData(240.5f, 0, 0)]
	public void TheGoalScoresStarsAndBonusByTimeSavesTheRecordAndUnlocksTheNextLevel(float seconds, int stars, int bonus)
	{
		StartLevel();
		Roll(forward, () => Find("Crystal2") == null);
		// FinishAt sets the clock and puts the ball on the goal, so the stop time is exactly the
		// given seconds.
		FinishAt(seconds);
		LevelDataSave save = GameDataControl.gameData.levelDataSaveArray[0];
		Assert.Equal("PanelGameOverWin", panel);
		Assert.Equal("第 1 关  初次滚动", Text("LevelSetWin/Count/Label"));
		Assert.Equal(MyTools.TimeToStringMSC(seconds), Text("Time"));
		Assert.Equal(stars, Lit(Find("StarControlGameOver").transform));
		Assert.Equal(stars, save.rank);
		Assert.Equal(seconds, save.bestTime);
		Assert.Equal(MyTools.TimeToStringMSC(seconds), Text("Best"));
		// This is the first finish, so it is always a new record and unlocks the next level.
		Assert.NotNull(Find("UINewRecordResult"));
		Assert.Equal((3 + bonus).ToString(), Text("GetCoin/Label"));
		Assert.Equal(3 + bonus, GameDataControl.gameData.userData.coin);
		Assert.False(GameDataControl.gameData.levelDataSaveArray[1].locked);
	}

	[Fact]
	public void ASlowerFinishKeepsTheRankAndTheBestTime()
	{
		// A saved rank of 3 and best of 100 s beat a 150 s run: the panel lights 2 stars for this
		// run, but the save keeps both, and 100 s shows as 01:40:00 (minutes, seconds,
		// hundredths).
		LevelDataSave save = GameDataControl.gameData.levelDataSaveArray[0];
		save.rank = 3;
		save.bestTime = 100;
		StartLevel();
		FinishAt(150);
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
		Roll(forward, () => level.gameState == GameState.Over);
		Host.Run(12);
		// The 40 matches ten crystals plus the 30 coin bonus of a three-star time.
		Assert.Equal(40, GameDataControl.gameData.userData.coin);

		Click("ButtonDoubleCoin");
		// Doubling gives 80, and the button is removed so it can be used only once.
		Assert.Equal(80, GameDataControl.gameData.userData.coin);
		Assert.Equal("PanelGameOverWin", panel);
		Assert.Null(Find("ButtonDoubleCoin"));

		Click("ButtonShareResult");
		Host.Run(2);
		// Sharing adds 5 to make 85, saves one shared file, sets the shared flag and leaves the
		// next-level button white.
		Assert.Equal(85, GameDataControl.gameData.userData.coin);
		Assert.Equal("85", Text("GetCoin/Label"));
		Assert.Single(JavaSide.MyShare.sharedFiles);
		Assert.True(GameDataControl.gameData.userData.shared);
		Assert.Equal(Color.white, Find("ButtonNextLevel").transform.Find("Background").GetComponent<UISprite>().color);

		Click("ButtonNextLevel");
		Host.Run(0.1f);
		// The next level goes through the loading panel, and Level1 is loaded within 7 s.
		Assert.Equal("PanelLoading", panel);
		Host.Run(7);
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void TheLastLevelHasNoNextLevel()
	{
		// Level11 is the last scene: its next-level button is gray, and a press shows a message
		// that returns to the win panel after 3 s.
		StartLevel("Level11");
		FinishAt(100);
		Click("ButtonShareResultNo");
		Assert.Equal(Color.gray, Find("ButtonNextLevel").transform.Find("Background").GetComponent<UISprite>().color);

		Click("ButtonNextLevel");
		Assert.Equal("PanelMessage", panel);
		Assert.Equal("更多关卡即将推出！", Text("PanelMessageLabel"));
		Host.Run(3.1f);
		Assert.Equal("PanelGameOverWin", panel);
		Assert.Equal("Level11", Application.loadedLevelName);
	}
}

// Pause menu and settings.
public class PauseMenuTests : LevelTest
{
	[Fact]
	public void PauseStopsTheClockAndRetryOrSelectAskFirst()
	{
		StartLevel();
		Click("ButtonPause");
		Assert.Equal("PanelPause", panel);
		Assert.Equal(GameState.Pause, level.gameState);
		// A timeScale of 0 holds the clock still while paused; Continue restores 1.
		Assert.Equal(0, Time.timeScale);
		float time = level.time;
		Host.Run(1);
		Assert.Equal(time, level.time);
		Click("ButtonContinue");
		Assert.Equal(1, Time.timeScale);
		Host.Run(1);
		Assert.True(level.time > time + 0.9f);

		Click("ButtonPause");
		// Retry and Select both ask through PanelConfirm. No goes back to the pause panel, and Yes
		// on Select loads the Select scene one frame later.
		Click("ButtonRetry");
		Assert.Equal("PanelConfirm", panel);
		Assert.Equal("重新开始本关？", Text("LabelConfirm"));
		Click("ButtonConfirmNo");
		Assert.Equal("PanelPause", panel);
		Click("ButtonSelect");
		Assert.Equal("离开本关，返回选关？", Text("LabelConfirm"));
		Click("ButtonConfirmYes");
		Host.Run(0.02f);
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

		// Choosing the left joystick saves controlType 1, unchecks tilt, shows the stick and hides
		// the calibrate button at once.
		Click("1_JoyStickLeft");
		Assert.Equal(1, settings.controlType);
		Assert.False(Find("0_Tilt").GetComponent<UICheckbox>().isChecked);
		Assert.NotNull(Find("JoyStick_L"));
		Assert.Null(Find("ButtonCalibrateInGame"));

		// Mute sets AudioListener.volume to 0, and a second click sets it back to 1.
		Click("MuteCheckbox");
		Assert.True(settings.mute);
		Assert.Equal(0, AudioListener.volume);
		Click("MuteCheckbox");
		Assert.Equal(1, AudioListener.volume);

		// The turn buttons exist only with slideCamera off, which is why they appear once the box
		// is unticked.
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

		// The slider's 0.35 is saved unchanged and shown as the percentage 35.
		Find("CamRotSpeedSlider").GetComponent<UISlider>().sliderValue = 0.35f;
		Assert.Equal(0.35f, settings.camRotSpeedSliderVal);
		Assert.Equal("35", Text("CamRotSpeedSlider/Val"));
		Click("ButtonExitSettings");
		Assert.Equal("PanelPause", panel);
	}

	[Fact]
	public void CalibrateAndAbout()
	{
		StartLevel();
		Click("ButtonCalibrateInGame");
		Assert.Equal("PanelCalibrate", panel);
		Assert.Equal(0, Time.timeScale);
		// Calibrating while y is -0.3 stores -0.3, so the forward tilt used elsewhere now reads as
		// the rest position.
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
	}

	[Fact]
	public void TheResultPanelShowsThisLevelsLeaderboardAndComesBack()
	{
		StartLevel();
		FinishAt(100);
		Click("ButtonLeaderboard");
		Assert.Equal("PanelLeaderboardFake", panel);
		Assert.Equal("第 1 关  初次滚动", Text("LeaderboardIndex"));
		Click("ButtonExitLeaderboard");
		Assert.Equal("PanelGameOverWin", panel);
	}
}

// Moving level parts.
public class LevelPartTests : LevelTest
{
	[Fact]
	public void OneWayPlatformCarriesTheBallOnceFromItsStartAndGoesBackAfterADeath()
	{
		StartLevel();
		GameObject platform = Find("PlatformMoveOneWay");
		PlatformMoveOneWay oneWay = platform.GetComponent<PlatformMoveOneWay>();
		// Rolling right from the start boards the one-way platform, which becomes the ball's
		// parent and starts its run.
		Roll(right, () => ball.transform.parent == platform.transform);
		Assert.True(oneWay.run);
		Host.Run(5.2f);
		// After 5.2 s the platform has stopped at z 10 with the ball on it; it had started at z 0,
		// the place it returns to after the death below.
		Assert.True(Vector3.Distance(new Vector3(38, -0.25f, 10), platform.transform.position) < 0.01f);
		Assert.Equal(10, ball.transform.position.z, 0);
		Assert.False(oneWay.run);

		Roll(left, () => ball.transform.parent == null);
		// Leaving and boarding again does not restart it: it runs only once.
		Roll(right, () => ball.transform.parent == platform.transform);
		Assert.False(oneWay.run);

		Roll(right, () => ball == null);
		Host.Run(2.1f);
		Assert.Equal(new Vector3(38, -0.25f, 0), platform.transform.position);
		Assert.False(oneWay.run);
	}

	[Fact]
	public void UnstablePlatformFallsWithTheBallASecondAfterItLandsAndIsPutBack()
	{
		StartLevel();
		GameObject platform = Find("PlatformUnstable");
		for (int touch = 0; touch < 2; touch++)
		{
			// The ball is placed afresh in each round, so the second round shows that the
			// platform, put back after the death, works again.
			Place(30, 20);
			Roll(right, () => platform.GetComponent<PlatformUnstable>().hasBall);
			float landed = Time.time;
			// 0.6 s after landing, the platform is still in place; it turns non-kinematic about 1
			// s after landing.
			Host.Run(0.6f);
			Assert.Equal(new Vector3(38, -0.25f, 20), platform.transform.position);
			Roll(hold, () => !platform.rigidbody.isKinematic);
			Assert.Equal(1, Time.time - landed, 0.1f);
			float y = platform.transform.position.y;
			Host.Run(0.2f);
			// Falling from rest under gravity for 0.2 s drops it 9.81 × 0.2² / 2, about 0.196,
			// checked within 0.1.
			Assert.Equal(-Physics.gravity.y * 0.2f * 0.2f / 2, y - platform.transform.position.y, 0.1f);
			Roll(hold, () => ball == null);

			Host.Run(2.1f);
			Assert.Equal(new Vector3(38, -0.25f, 20), platform.transform.position);
			// After the respawn the platform is back in place and kinematic again.
			Assert.True(platform.rigidbody.isKinematic);
		}
	}

	[Theory]
	[InlineData("PlatformMove")]
	[InlineData("PlatformRotate")]
	public void MovingPlatformsCarryTheBall(string name)
	{
		StartLevel();
		Transform platform = Find(name).transform;
		// The ball starts level with the platform. Once on board, its local position moves under
		// 0.2 in 1 s while its world position moves over 0.5, so it rides with the platform.
		Place(30, platform.position.z);
		Roll(right, () => ball.transform.parent == platform);
		Host.Run(0.5f);
		Vector3 local = ball.transform.localPosition, world = ball.transform.position;
		Host.Run(1);
		Assert.Same(platform, ball.transform.parent);
		Assert.True(Vector3.Distance(local, ball.transform.localPosition) < 0.2f);
		Assert.True(Vector3.Distance(world, ball.transform.position) > 0.5f);
	}

	[Fact]
	public void RollerPushesTheBallAlongItsForward()
	{
		StartLevel();
		Place(30, 78);
		// Past x 37 the ball is on the roller, which drives it along +z with almost no x.
		Roll(right, () => ball.transform.position.x > 37);
		Host.Run(1);
		Assert.True(ball.rigidbody.velocity.z > 1);
		Assert.Equal(0, ball.rigidbody.velocity.x, 1);
	}

	[Fact]
	public void MagnetPullsTheBallOnlyInsideItsRadius()
	{
		StartLevel();
		// At z 112 the ball is outside the magnet's reach and stays still; at z 105 it is pulled
		// toward -z.
		Place(-20, 112);
		Host.Run(0.1f);
		Assert.Equal(0, ball.rigidbody.velocity.z, 3);
		Place(-20, 105);
		Host.Run(0.1f);
		Assert.True(ball.rigidbody.velocity.z < -1);
	}

	[Fact]
	public void TeleporterSendsTheBallToItsPartnerWhichRestsTwoSeconds()
	{
		StartLevel();
		Teleporter partner = Find("TeleporterB").GetComponent<Teleporter>();
		Place(20, 37);
		Roll(forward, () => ball.transform.position.z > 60);
		// The ball comes out at (20, 1, 80) with its z speed stopped. Its partner stays
		// unavailable 1.9 s after the arrival and is ready again by 2.2 s, by which time the ball
		// has rolled off it.
		Assert.Equal(new Vector3(20, 1, 80), ball.transform.position);
		Host.Run(0.1f);
		Assert.Equal(0, ball.rigidbody.velocity.z, 1);
		Assert.False(partner.available);
		Host.Run(1.8f);
		Assert.True(ball.transform.position.z > 75);
		Assert.False(partner.available);
		Host.Run(0.3f);
		Assert.True(partner.available);
	}

	[Fact]
	public void LightSwitchLightsTheLevelThenBlinksAndTurnsBack()
	{
		StartLevel();
		GameObject lightSwitch = Find("LightSwitch");
		Material lamp = lightSwitch.transform.Find("Light").renderer.material;
		Place(-20, 57);
		Roll(forward, () => ball.transform.position.z > 61.5f);
		// The switch swaps the spot light for a directional light.
		Assert.NotNull(Find("Directional light"));
		Assert.Null(Find("Spot light"));
		Host.Run(2.9f);
		// 2.9 s later the lamp is at full intensity 3. Over the next second it blinks to 0 at
		// least once, then stays off, and the spot light is back 2 units above the ball.
		Assert.Equal(3, lamp.GetFloat("_Intensity"));

		bool blinked = false;
		for (int i = 0; i < 50; i++)
		{
			Host.Run(0.02f);
			blinked |= lamp.GetFloat("_Intensity") == 0;
		}
		Assert.True(blinked);
		Host.Run(1.2f);
		Assert.Equal(0, lamp.GetFloat("_Intensity"));
		Assert.Null(Find("Directional light"));
		Assert.True(Vector3.Distance(ball.transform.position + new Vector3(0, 2, 0), Find("Spot light").transform.position) < 0.01f);
	}

	[Fact]
	public void LaserStopsAtWhatItHitsAndCostsOneLifeWithinTheCooldown()
	{
		StartLevel();
		Laser laser = Find("Laser").GetComponent<Laser>();
		// The beam stops where it hits, at z 39.5: the line's end is 39.5 along the laser, and the
		// particle lifetime is that length / 100, 0.395.
		Assert.Equal(new Vector3(-30, 0.5f, 39.5f), laser.fxLaserHit.transform.position);
		Assert.Equal(new Vector3(0, 0, 39.5f), Find("Beam").GetComponent<LineRenderer>().positions[1]);
		Assert.Equal(39.5f / 100, laser.fxLaser.startLifetime, 4);

		// A slow frame holds three physics steps, so the beam hits the ball three times before it goes.
		Place(-27, 20);
		Roll(left, () => ball == null, 0.06f);
		// The hits cost only one life in all, leaving 1 as after a single fall.
		Assert.Equal(1, level.life);
	}

	[Fact]
	public void EffectsDestroyThemselvesWhenTheirParticlesDieAndTheSeesawTilts()
	{
		// Without a touch the level is still in its preview. The seesaw tilts within 0.2 s, and
		// the sparks effect, alive at 1.9 s, has destroyed itself by 2.1 s.
		Load();
		Host.Run(0.2f);
		Assert.True(Find("Seesaw").transform.up.z < -0.1f);
		Host.Run(1.7f);
		Assert.NotNull(Find("FX_Sparks"));
		Host.Run(0.2f);
		Assert.Null(Find("FX_Sparks"));
	}
}
