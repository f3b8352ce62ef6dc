// Stands in for the Adfurikun SDK's banner and interstitial utility. No network: an
// interstitial is shown and closed at once, reported with SendMessage("AdfurikunIntersAdClose",
// index) to the object the game handed over; banners only leave a trace.
using UnityEngine;

public class AdfurikunUtility
{
	public static readonly AdfurikunUtility instance = new AdfurikunUtility();

	public void showIntersAd(GameObject observer, int index)
	{
		ServiceTrace.Add("Adfurikun interstitial " + index + " shown and closed");
		if (observer != null) observer.SendMessage("AdfurikunIntersAdClose", index);
	}

	public void showBannerAd(int position)
	{
		ServiceTrace.Add("Adfurikun banner " + position + " shown");
	}

	public void hideBannerAd(int position)
	{
		ServiceTrace.Add("Adfurikun banner " + position + " hidden");
	}
}
