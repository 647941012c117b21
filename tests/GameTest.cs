using System;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, fresh stand-ins and a new player's data, in a store build.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
		GameDataControl.gameData = new GameData();
		SystemData.debugInEditor = false;
		SystemData.googlePlay = false;
		SystemData.noIAP = false;
		SystemData.noAD = false;
		AudioListener.volume = 1;
		Vungle.ResetForTest();
		MobileAds.ResetForTest();
		JavaSide.MyGDTAD.bannerShown = false;
		JavaSide.MyGDTAD.interstitialRequests = 0;
		JavaSide.MyPay.AnswerPaid(false);
		AppStore.RecordPurchase(false);
		JavaSide.MyShare.sharedFiles.Clear();
		NGUITools.lastSound = null;
	}

	public void Dispose()
	{
		Assert.Empty(Host.exceptions);
	}
}

/// <summary>
/// A level built by the start's scene builder, played as a player would.
/// </summary>
public abstract class LevelTest : GameTest
{
	// The phone's tilt: held as at calibration, or tipped to roll the ball forward, back, left, right.
	protected static readonly Vector3 hold = new Vector3(0, -0.5f, -0.85f);
	protected static readonly Vector3 forward = new Vector3(0, -0.3f, -0.95f);
	protected static readonly Vector3 back = new Vector3(0, -0.7f, -0.7f);
	protected static readonly Vector3 left = new Vector3(-0.4f, -0.5f, -0.85f);
	protected static readonly Vector3 right = new Vector3(0.4f, -0.5f, -0.85f);

	protected static LevelCenter level
	{
		get { return LevelCenter.Instance; }
	}

	protected static GameObject ball
	{
		get { return LevelCenter.Instance.player; }
	}

	protected static string panel
	{
		get { return UIPanelControl.Instance.currentPanelName; }
	}

	protected static void Load(string scene = "Level0")
	{
		Scenes.Register();
		Host.LoadLevel(scene);
	}

	/// <summary>Loads the level, skips the preview, holds the phone and waits out the count-down.</summary>
	protected static void StartLevel(string scene = "Level0")
	{
		GameDataControl.gameData.settingData.helpDisplay = false;
		Load(scene);
		Input.acceleration = hold;
		Host.Run(1.6f);
		Touch();
		Host.Run(3.1f);
	}

	protected static void Touch()
	{
		Input.SetTouches(new Touch(new Vector2(400, 240), Vector2.zero, TouchPhase.Began));
		Host.Run(0.02f);
		Input.SetTouches();
	}

	protected static void Click(string button)
	{
		UICamera.Click(GameObject.Find(button));
	}

	/// <summary>Tilts the phone and plays frames of dt until done holds, for at most 20 seconds; then holds it level.</summary>
	protected static void Roll(Vector3 tilt, System.Func<bool> done, float dt = 0.02f)
	{
		Input.acceleration = tilt;
		for (float t = 0; t < 20 && !done(); t += dt)
		{
			Host.Frame(dt);
		}
		Input.acceleration = hold;
		Assert.True(done());
	}

	/// <summary>Puts the ball where it touches the goal at the next step, so the clock stops at the time given.</summary>
	protected static void FinishAt(float seconds)
	{
		level.time = seconds;
		Place(0, 109.5f);
		Host.Run(12);
	}

	/// <summary>Puts the ball, at rest, where a part of the level is to be tried.</summary>
	protected static void Place(float x, float z)
	{
		ball.transform.position = new Vector3(x, 0.5f, z);
		ball.rigidbody.velocity = Vector3.zero;
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static string Text(string path)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		Transform t = GameObject.Find(parts[0]).transform;
		return (parts.Length > 1 ? t.Find(parts[1]) : t).GetComponent<UILabel>().text;
	}

	/// <summary>Rating elements lit (stars, ball stats).</summary>
	protected static int Lit(Transform elements)
	{
		int lit = 0;
		foreach (UISprite element in elements.GetComponentsInChildren<UISprite>())
		{
			lit += element.color == Color.white ? 1 : 0;
		}
		return lit;
	}
}
