// The start: does the engine's part for the game's scenes and plays as a player would: a level to the
// goal, then level select and the next level, printing what the screens show.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Host.LoadLevel("Level0");

		// Runs 1.6 seconds of game time so that the level's first screen can set its labels before
		// they are read.
		Host.Run(1.6f);
		Show("Prepare", "LevelSet/Count/Label", "LevelSet/Name/Label");

		// A touch is pressed for one 0.02 s step and then cleared, so it counts as a single tap
		// and not a held finger.
		Input.SetTouches(new Touch(new Vector2(400, 240), Vector2.zero, TouchPhase.Began));
		Host.Run(0.02f);
		Input.SetTouches();
		Print("Preview skipped by a touch");

		// The player holds the phone tilted toward them; the count-down takes that as level.
		Input.acceleration = new Vector3(0, -0.5f, -0.85f);
		Host.Run(3.5f);
		Print("State " + LevelCenter.Instance.gameState + ", panel " + UIPanelControl.Instance.currentPanelName);
		// If the count-down ends on the control-choice panel, it is closed so that the in-game
		// labels can be read.
		if (UIPanelControl.Instance.currentPanelName == "PanelSelectControl")
		{
			Click("ButtonExitSelectControl");
			Host.Run(0.02f);
		}
		Show("In game", "Life", "CoinInGame");

		// Tilting forward rolls the ball along the row of crystals to the goal.
		Input.acceleration = new Vector3(0, -0.3f, -0.95f);
		string crystals = Text("CoinInGame");
		// The loop is capped at 3000 steps of 0.02 s, which is 60 s of game time. It stops earlier
		// once the state leaves InGame, and it prints only when the crystal label changes.
		for (int i = 0; i < 3000 && LevelCenter.Instance.gameState == GameState.InGame; i++)
		{
			Host.Run(0.02f);
			if (Text("CoinInGame") != crystals)
			{
				crystals = Text("CoinInGame");
				Print(string.Format("Crystals {0} at {1:F2} s", crystals, LevelCenter.Instance.time));
			}
		}
		Input.acceleration = new Vector3(0, -0.5f, -0.85f);

		Host.Run(12);
		Show("Result", "LevelSetWin/Count/Label", "Time", "Best", "GetCoin/Label");
		int stars = 0;
		foreach (UISprite star in GameObject.Find("StarControlGameOver").GetComponentsInChildren<UISprite>())
		{
			// A star counts as earned only when its sprite is fully white. UIWidget.color clamps
			// every channel to 0..1.
			stars += star.color == Color.white ? 1 : 0;
		}
		Print("Stars " + stars + ", coins in the purse " + GameDataControl.gameData.userData.coin
			+ ", level 2 " + (GameDataControl.gameData.levelDataSaveArray[1].locked ? "locked" : "unlocked"));

		// Share the result for 5 coins, then back to level select: page through the levels, pick
		// level 2, look at the balls, start.
		Click("ButtonShareResult");
		Host.Run(2);
		Click("ButtonSelectWin");
		Host.Run(2);
		ShowSelect();
		Click("ButtonNextLevelPage");
		Host.Run(0.1f);
		ShowSelect();
		Click("ButtonPreviousLevelPage");
		Host.Run(0.1f);
		Print("Press level 2");
		// Level places are named by a zero-based index, so "1" is level 2. The button is the
		// place's first child.
		UICamera.Click(GameObject.Find("LevelButtonPlace").transform.Find("1").GetChild(0).gameObject);
		Host.Run(0.1f);
		ShowBall();
		Click("ButtonNextBall");
		Host.Run(0.1f);
		ShowBall();
		Click("ButtonPreviousBall");
		Host.Run(0.1f);
		Click("ButtonStart");
		Host.Run(7);
		Host.Run(1.6f);
		Show("Loaded " + Application.loadedLevelName, "LevelSet/Count/Label", "LevelSet/Name/Label");
	}

	static void ShowSelect()
	{
		string buttons = "";
		// Places with no child are skipped. A button is marked locked while its Lock sprite is
		// enabled.
		foreach (Transform place in GameObject.Find("LevelButtonPlace").transform)
		{
			if (place.childCount > 0)
			{
				Transform button = place.GetChild(0);
				bool locked = button.Find("Lock").GetComponent<UISprite>().enabled;
				buttons += " " + button.Find("Index").GetComponent<UILabel>().text + (locked ? "(locked)" : "");
			}
		}
		// GameObject.Find gives null for an absent object, which tests false, so "more levels"
		// appears only when MoreLevels is found.
		Show("Select page " + GameDataControl.gameData.userData.levelPageIndex + ":" + buttons
			+ (GameObject.Find("MoreLevels") ? " more levels" : ""), "CoinSetLabel", "TotalStar");
	}

	static void ShowBall()
	{
		string ball = "Ball " + BallDatabase.Instance.ballPrefabs[GameDataControl.gameData.userData.ballIndex].name;
		// A found UnlockBall panel means the chosen ball is locked, so its price is shown instead
		// of its lives.
		if (GameObject.Find("UnlockBall"))
		{
			Show(ball + " locked, price " + Text("Unlock_Ball_Price"), "BallDescription/Label", "UnlockedBallCount");
		}
		else
		{
			Show(ball + " lives", "MaxLife", "BallDescription/Label", "UnlockedBallCount");
		}
	}

	static void Show(string screen, params string[] labels)
	{
		string line = screen + " [" + UIPanelControl.Instance.currentPanelName + "]";
		foreach (string path in labels)
		{
			line += " | " + Text(path);
		}
		Print(line);
	}

	static string Text(string path)
	{
		// A split count of 2 keeps the rest of the path whole: "LevelSet/Count/Label" gives
		// "LevelSet" and "Count/Label" for Transform.Find.
		string[] parts = path.Split(new[] { '/' }, 2);
		Transform t = GameObject.Find(parts[0]).transform;
		if (parts.Length > 1)
		{
			t = t.Find(parts[1]);
		}
		// Bracketed hex colour tags, such as [FF0000] and [-], are removed from the label text.
		return Regex.Replace(t.GetComponent<UILabel>().text, @"\[[0-9A-Fa-f-]*\]", "");
	}

	static void Click(string button)
	{
		Print("Press " + button);
		UICamera.Click(GameObject.Find(button));
	}

	static void Print(string line)
	{
		// The game time is padded to six characters with two decimals, so 3.5 prints as "  3.50s".
		Console.WriteLine(string.Format("== {0,6:F2}s  {1}", Time.time, line));
	}
}
