/// <summary>
/// Holds the player's data for the whole run and the rules that derive from it.
/// </summary>
public static class GameDataControl
{
	public static GameData gameData = new GameData();

	/// <summary>
	/// Level 0 is always open; a level opens once the one before it has been finished. Open levels
	/// stay open.
	/// </summary>
	public static void UpdateLevelLocked()
	{
		LevelDataSave[] levels = gameData.levelDataSaveArray;
		levels[0].locked = false;
		for (int i = 1; i < levels.Length; i++)
		{
			if (levels[i - 1].rank != -1)
			{
				levels[i].locked = false;
			}
		}
	}

	public static int GetTotalRank()
	{
		int total = 0;
		foreach (LevelDataSave level in gameData.levelDataSaveArray)
		{
			if (level.rank > 0)
			{
				total += level.rank;
			}
		}
		return total;
	}

	public static bool CheckAllLevelUnlocked()
	{
		foreach (LevelDataSave level in gameData.levelDataSaveArray)
		{
			if (level.locked)
			{
				return false;
			}
		}
		return true;
	}
}
