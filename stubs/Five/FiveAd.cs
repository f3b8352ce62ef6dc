// Stands in for the Five SDK's set-up: FiveAd (initialise, enable loading), its FiveAdConfig and
// FiveAdFormat, and the FiveAdObject component the SDK wants on a game object. No network.
using System.Collections.Generic;
using UnityEngine;

public enum FiveAdFormat { FullScreen }

public class FiveAdConfig
{
	public readonly string appId;
	public readonly List<FiveAdFormat> formats = new List<FiveAdFormat>();
	public bool isTest;

	public FiveAdConfig(string appId)
	{
		this.appId = appId;
	}
}

public static class FiveAd
{
	internal static FiveAdConfig config;
	internal static bool loadingEnabled;

	public static void Initialize(FiveAdConfig config, GameObject gameObject)
	{
		FiveAd.config = config;
		ServiceTrace.Add("Five initialised for app " + config.appId);
	}

	public static void EnableLoading(bool enabled)
	{
		loadingEnabled = enabled;
	}
}

/// <summary>in the SDK it hands callbacks to the main thread; here they are made there already.</summary>
public class FiveAdObject : MonoBehaviour
{
}
