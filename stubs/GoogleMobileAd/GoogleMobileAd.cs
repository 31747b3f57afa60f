// Stand-in for the AdMob plug-in: a banner only records whether it is shown.
using UnityEngine;

public enum GADBannerSize { SMART_BANNER, MEDIUM_RECTANGLE }

public class GoogleMobileAdBanner {
	public bool IsOnScreen;

	public void Show() {
		IsOnScreen = true;
	}

	public void Hide() {
		IsOnScreen = false;
	}
}

public static class GoogleMobileAd {
	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) {
		return new GoogleMobileAdBanner();
	}
}
