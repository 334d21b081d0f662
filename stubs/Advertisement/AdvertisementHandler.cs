// Stand-in for the ad plug-in: shows no ads, it only logs what the game asks of it.
using UnityEngine;

public static class AdvertisementHandler
{
	public enum AdvSize { BANNER }
	public enum AdvOrientation { HORIZONTAL }
	public enum Position { TOP, CENTER_HORIZONTAL }
	public enum AnimationInType { SLIDE_IN_LEFT }
	public enum AnimationOutType { FADE_OUT }
	public enum LevelOfDebug { LOW }

	public static void Instantiate(string appId, AdvSize size, AdvOrientation orientation, Position vertical, Position horizontal,
	                               bool test, AnimationInType animationIn, AnimationOutType animationOut, LevelOfDebug debug)
	{
		Debug.Log("Ads: banner " + size + " " + orientation + " at " + vertical + "/" + horizontal);
	}

	public static void EnableAds()
	{
		Debug.Log("Ads: enabled");
	}

	public static void DisableAds()
	{
		Debug.Log("Ads: disabled");
	}
}
