// Stands in for the i-mobile SDK's native ad component. No network: creating the ad leaves a
// trace naming its spot.
public class iMobileNativeAdScript : NativeAd
{
	public string SpotId { get; set; }

	public override void CreateNativeAd()
	{
		ServiceTrace.Add("i-mobile native ad " + SpotId + " shown in " + gameObject.name);
	}
}
