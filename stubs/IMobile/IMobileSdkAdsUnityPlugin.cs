// Stands in for the i-mobile SDK's Unity plugin. No network: a started full-screen spot shows
// and closes at once, reported by name to every observer object (SendMessage of
// imobileSdkAdsSpotDidShow and imobileSdkAdsSpotDidClose with the spot id); a spot that is not
// registered and started reports imobileSdkAdsSpotDidFail("spotId,reason"). Banners leave a trace.
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType { Banner }
	public enum AdAlignPosition { Center }
	public enum AdValignPosition { Top, Bottom }

	static readonly List<string> observers = new List<string>();
	static readonly HashSet<string> registered = new HashSet<string>();
	static readonly HashSet<string> started = new HashSet<string>();
	static readonly List<string> viewSpots = new List<string>();

	public static void addObserver(string gameObjectName)
	{
		if (!observers.Contains(gameObjectName)) observers.Add(gameObjectName);
	}

	public static void registerInline(string publisherId, string mediaId, string spotId)
	{
		registered.Add(spotId);
	}

	public static void registerFullScreen(string publisherId, string mediaId, string spotId)
	{
		registered.Add(spotId);
	}

	public static void start(string spotId)
	{
		started.Add(spotId);
	}

	public static void stop(string spotId)
	{
		started.Remove(spotId);
	}

	/// <summary>shows a full-screen ad.</summary>
	public static void show(string spotId)
	{
		if (!registered.Contains(spotId) || !started.Contains(spotId))
		{
			ServiceTrace.Add("i-mobile full-screen " + spotId + " not ready");
			Notify("imobileSdkAdsSpotDidFail", spotId + ",NOT_READY");
			return;
		}
		ServiceTrace.Add("i-mobile full-screen " + spotId + " shown and closed");
		Notify("imobileSdkAdsSpotDidShow", spotId);
		Notify("imobileSdkAdsSpotDidClose", spotId);
	}

	/// <summary>shows an inline ad and returns the id of its view.</summary>
	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, bool sizeAdjust)
	{
		viewSpots.Add(spotId);
		int id = viewSpots.Count;
		ServiceTrace.Add("i-mobile " + type + " " + spotId + " shown at " + valign + " " + align + " (view " + id + ")");
		return id;
	}

	public static void setVisibility(int adViewId, bool visible)
	{
		if (adViewId < 1 || adViewId > viewSpots.Count) return;
		ServiceTrace.Add("i-mobile view " + adViewId + " (" + viewSpots[adViewId - 1] + ") " + (visible ? "shown" : "hidden"));
	}

	static void Notify(string method, string value)
	{
		foreach (var name in observers.ToArray())
		{
			var go = GameObject.Find(name);
			if (go != null) go.SendMessage(method, value);
		}
	}
}
