[System.Serializable]
public class UserData
{
	public string id = "Player";
	public string country = "";
	public int coin;
	public int ballIndex;
	public int levelPageIndex;
	public int prizeWheelTimes = 3;
	/// <summary>
	/// Year 1 (the default) means the prize wheel was never spun.
	/// </summary>
	public System.DateTime lastSignTime;
	public bool reviewed;
	public bool shared;
	public bool showedShop;
	public float countTimeToReview;
	public float countTimeToShare;
	public float countTimeToShowShop;
}
