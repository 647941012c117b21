/// <summary>
/// One ball's saved state, starting locked with life 3.
/// </summary>
[System.Serializable]
public class BallDataSave
{
	public bool locked = true;
	public int life = 3;
}
