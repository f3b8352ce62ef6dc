// Stands in for the base component of the native ad views the game places in its scenes
// (an i-mobile one is iMobileNativeAdScript). No network: creating the ad leaves a trace.
using UnityEngine;

public class NativeAd : MonoBehaviour
{
	public virtual void CreateNativeAd()
	{
		ServiceTrace.Add("native ad shown in " + gameObject.name);
	}
}
