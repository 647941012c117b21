/// <summary>
/// Gathers the save into one serializable object; the constructor sizes the level and ball saves
/// from SystemData, fills each with defaults and unlocks the first ball.
/// </summary>
[System.Serializable]
public class GameData
{
	public UserData userData = new UserData();
	public SettingData settingData = new SettingData();
	public LevelDataSave[] levelDataSaveArray;
	public BallDataSave[] ballDataSaveArray;

	public GameData()
	{
		levelDataSaveArray = new LevelDataSave[SystemData.totalLevelNumber];
		for (int i = 0; i < levelDataSaveArray.Length; i++)
		{
			levelDataSaveArray[i] = new LevelDataSave();
		}
		ballDataSaveArray = new BallDataSave[SystemData.totalBallNumber];
		for (int i = 0; i < ballDataSaveArray.Length; i++)
		{
			ballDataSaveArray[i] = new BallDataSave();
		}
		ballDataSaveArray[0].locked = false;
	}
}
