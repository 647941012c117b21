// Stand-in for the Java side of the GDT ad SDK (com.gdt.ad.MyGDTAD), not the SDK: there are no ads
// here, so showing a banner or an interstitial answers OnNoGDTBanner / OnNoGDTInters to the object
// named at GetInstance.
using UnityEngine;

namespace JavaSide
{
	public class MyGDTAD : AndroidJavaObject
	{
		readonly string receiver;
		/// <summary>Whether a banner was asked for and not hidden since, and how many interstitials were asked for.</summary>
		public static bool bannerShown;
		public static int interstitialRequests;

		MyGDTAD(string receiver)
		{
			this.receiver = receiver;
		}

		internal static object CallStatic(string methodName, object[] args)
		{
			if (methodName != "GetInstance")
			{
				throw new System.Exception("java.lang.NoSuchMethodError: " + methodName);
			}
			return new MyGDTAD((string)args[0]);
		}

		public override void Call(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "CreateHandler":
					break;
				case "ShowBannerAd":
					bannerShown = true;
					Debug.Log("GDT: no banner ad");
					GameObject.Find(receiver).SendMessage("OnNoGDTBanner", "");
					break;
				case "HideBannerAd":
					bannerShown = false;
					break;
				case "ShowInterstitialAd":
					interstitialRequests++;
					Debug.Log("GDT: no interstitial ad");
					GameObject.Find(receiver).SendMessage("OnNoGDTInters", "");
					break;
				default:
					base.Call(methodName, args);
					break;
			}
		}
	}
}
