[System.Serializable]
public class LevelDataSave
{
	public bool locked = true;
	/// <summary>
	/// Stars earned, 0 to 3; -1 until the level is finished.
	/// </summary>
	public int rank = -1;
	/// <summary>
	/// Above any real time until the level is finished.
	/// </summary>
	public float bestTime = float.MaxValue;
}
