/*
 * Checks the save-data rules and the shared helpers: which levels
 * GameDataControl.UpdateLevelLocked leaves locked, how stars are summed, the all-unlocked check,
 * the two time formats, a wait that counts real time while Time.timeScale is 0, and delivery of a
 * posted notification to observers registered under its name. Each test works on
 * GameDataControl.gameData and the Host clock from GameTest.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class GameDataControlTests : GameTest
{
	[Fact]
	public void LevelOpensOnceThePreviousIsFinishedAndStaysOpen()
	{
		LevelDataSave[] levels = GameDataControl.gameData.levelDataSaveArray;
		GameDataControl.UpdateLevelLocked();
		Assert.False(levels[0].locked);
		Assert.True(levels[1].locked);

		// Rank 0 is enough for level 1 to count as finished, which opens level 2 but not level 3;
		// level 6, opened by hand, is not relocked by the update.
		levels[0].rank = 0;
		levels[5].locked = false;
		GameDataControl.UpdateLevelLocked();
		Assert.False(levels[1].locked);
		Assert.True(levels[2].locked);
		Assert.False(levels[5].locked);
	}

	[Fact]
	public void TotalStarsCountOnlyFinishedLevels()
	{
		LevelDataSave[] levels = GameDataControl.gameData.levelDataSaveArray;
		levels[0].rank = 3;
		levels[1].rank = 0;
		levels[2].rank = 2;
		// 3 + 0 + 2 = 5, so the levels left untouched add nothing.
		Assert.Equal(5, GameDataControl.GetTotalRank());
	}

	[Fact]
	public void AllUnlockedOnlyWhenNoLevelIsLocked()
	{
		foreach (LevelDataSave level in GameDataControl.gameData.levelDataSaveArray)
		{
			level.locked = false;
		}
		Assert.True(GameDataControl.CheckAllLevelUnlocked());
		GameDataControl.gameData.levelDataSaveArray[SystemData.totalLevelNumber - 1].locked = true;
		Assert.False(GameDataControl.CheckAllLevelUnlocked());
	}
}

public class MyToolsTests : GameTest
{
	[Fact]
	public void TimeFormats()
	{
		// 125.5 s gives 2 minutes, 5 seconds and 50 hundredths; 3725 s gives 1 hour, 2 minutes and
		// 5 seconds.
		Assert.Equal("02:05:50", MyTools.TimeToStringMSC(125.5f));
		Assert.Equal("01:02:05", MyTools.TimeToStringHMS(3725));
	}

	class Waiter : MonoBehaviour
	{
		public bool done;

		public IEnumerator Wait()
		{
			yield return StartCoroutine(MyTools.WaitForRealSeconds(1));
			done = true;
		}
	}

	[Fact]
	public void RealTimeWaitEndsWhileTimeIsStopped()
	{
		Waiter waiter = new GameObject("Waiter").AddComponent<Waiter>();
		Time.timeScale = 0;
		waiter.StartCoroutine(waiter.Wait());
		// With the time scale at 0 only real time moves the wait: 0.9 s is short of the 1 s, and
		// 1.1 s in total passes it.
		Host.Run(0.9f);
		Assert.False(waiter.done);
		Host.Run(0.2f);
		Assert.True(waiter.done);
	}
}

public class NotificationCenterTests : GameTest
{
	class Observer : MonoBehaviour
	{
		public Notification received;

		void Start()
		{
			NotificationCenter.DefaultCenter().AddObserver(this, "Ping");
		}

		void Ping(Notification notification)
		{
			received = notification;
		}
	}

	[Fact]
	public void PostReachesLiveObserversAndSkipsDestroyedOnes()
	{
		Observer live = new GameObject("Live").AddComponent<Observer>();
		Observer gone = new GameObject("Gone").AddComponent<Observer>();
		// These frames let Start register both observers before one is destroyed, so the post has
		// to pass over an observer that is registered but dead.
		Host.Frame(0.02f);
		Object.Destroy(gone.gameObject);
		Host.Frame(0.02f);

		NotificationCenter.DefaultCenter().PostNotification(live, "Ping");

		Assert.Equal("Ping", live.received.name);
		Assert.Same(live, live.received.sender);
		Assert.Null(gone.received);
	}
}
