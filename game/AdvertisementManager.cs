/*
 * On scene start, configures the advertisement handler for a horizontal banner at the top, centred
 * horizontally, with slide-in-left and fade-out animations and low debug output, then turns ads
 * on.
 */
using UnityEngine;

public class AdvertisementManager : MonoBehaviour {

	private void OnGUI(){


	}

	void Start() {
		Debug.Log("Unity Calling Start");
		AdvertisementHandler.Instantiate(
		                                 "YOUR_ADVERTISEMENT_APP_ID",
		                                 AdvertisementHandler.AdvSize.BANNER,
		                                 AdvertisementHandler.AdvOrientation.HORIZONTAL,
		                                 AdvertisementHandler.Position.TOP,
		                                 AdvertisementHandler.Position.CENTER_HORIZONTAL,
		                                 false,
                                         AdvertisementHandler.AnimationInType.SLIDE_IN_LEFT,
		                                 AdvertisementHandler.AnimationOutType.FADE_OUT,
		                                 AdvertisementHandler.LevelOfDebug.LOW
		                                );
		// Runs right after Instantiate, so ads are enabled once the banner settings have been
		// passed in.
		AdvertisementHandler.EnableAds();
	}
	
	void Update () {
	}
}
