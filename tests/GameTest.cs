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
		RewardBasedVideoAd.ResetForTest();
		JavaSide.MyPay.AnswerPaid(false);
		AppStore.RecordPurchase(false);
	}

	public void Dispose()
	{
		Assert.Empty(Host.exceptions);
	}
}
