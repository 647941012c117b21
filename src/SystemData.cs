/// <summary>
/// Build settings. These are a store build's values; the pages are placeholders to fill per release.
/// </summary>
public static class SystemData
{
	public static bool debugInEditor = false;
	public static bool googlePlay = false;
	public static bool noIAP = false;
	public static bool noAD = false;

	/// <summary>
	/// One per LevelName_N, TipN and ball description in the language texts; the scene's
	/// BallDatabase holds that many ball prefabs.
	/// </summary>
	public static int totalLevelNumber = 12;
	public static int totalTipNumber = 5;
	public static int totalBallNumber = 3;

	public static string channel = "YOUR_CHANNEL";

	public static string thisStorePageCH = "YOUR_STORE_PAGE_CH";
	public static string thisStorePageEN = "YOUR_STORE_PAGE_EN";
	public static string promoteStorePage1 = "YOUR_PROMOTE_STORE_PAGE_1";
	public static string promoteStorePage2 = "YOUR_PROMOTE_STORE_PAGE_2";
	public static string promoteStorePage3 = "YOUR_PROMOTE_STORE_PAGE_3";
	public static string taptapPage = "YOUR_TAPTAP_PAGE";
	public static string bilibiliPage = "YOUR_BILIBILI_PAGE";
	public static string faceBookPage = "YOUR_FACEBOOK_PAGE";
	public static string twitterPage = "YOUR_TWITTER_PAGE";
	public static string youtubePage = "YOUR_YOUTUBE_PAGE";
	public static string qq = "YOUR_QQ_LINK";
	public static string qqGroup = "YOUR_QQ_GROUP_LINK";
	public static string email = "mailto:YOUR_EMAIL";
}
