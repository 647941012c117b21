using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Shares a screenshot of the game through the device's share sheet.
/// </summary>
public class ShareCenter : MonoBehaviour
{
	public void OnPressShare()
	{
		StartCoroutine(TakeScreenshotAndShareCo());
	}

	/// <summary>
	/// The capture waits for the end of the frame so the whole screen is drawn.
	/// </summary>
	public IEnumerator TakeScreenshotAndShareCo()
	{
		yield return new WaitForEndOfFrame();
		string path = Path.Combine(Application.persistentDataPath, "Screenshot.png");
		Application.CaptureScreenshot(path);

		AndroidJavaClass share = new AndroidJavaClass("com.share.MyShare");
		share.CallStatic("ShareImage", path);

		GameDataControl.gameData.userData.shared = true;
	}
}
