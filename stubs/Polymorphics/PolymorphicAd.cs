// Stands in for the Polymorphics SDK's PIP (wipe) and RM (rectangle) ad calls. No network:
// each unit answers by name to the object given at init, as the SDK does: OnAdPip... messages
// for a PIP unit, OnAdRm... for an RM unit (init, load response, ready, created, hidden).
using System.Collections.Generic;
using UnityEngine;

public static class PolymorphicAd
{
	class Unit
	{
		public string prefix;     // "OnAdPip" or "OnAdRm".
		public string observer;   // the game object name the messages go to.
		public bool displayed;
	}

	static readonly Dictionary<string, Unit> units = new Dictionary<string, Unit>();

	public static void PolymorphicAdTestModeEnable(bool enable)
	{
	}

	public static void PolymorphicAdInitPipAd(string unitId, string gameObjectName)
	{
		Init(unitId, "OnAdPip", gameObjectName);
	}

	public static void PolymorphicAdInitRmAd(string unitId, string gameObjectName, float x, float y, float width, float height)
	{
		Init(unitId, "OnAdRm", gameObjectName);
		ServiceTrace.Add("Polymorphics RM " + unitId + " placed at (" + x + ", " + y + ") size " + width + "x" + height);
	}

	public static void PolymorphicAdSetSoundMuteRmAd(string unitId, bool mute)
	{
	}

	public static bool PolymorphicAdIsDisplayPipAd(string unitId)
	{
		Unit u;
		return units.TryGetValue(unitId ?? "", out u) && u.displayed;
	}

	public static void PolymorphicAdLoadPipAd(string unitId)
	{
		Send(unitId, "FinishedResponseAdRequest");
	}

	public static void PolymorphicAdLoadRmAd(string unitId)
	{
		Send(unitId, "FinishedResponseAdRequest");
	}

	public static void PolymorphicAdCreatePipAd(string unitId)
	{
		Send(unitId, "FinishedReadyMovie");
	}

	public static void PolymorphicAdShowPipAd(string unitId, float y, float x)
	{
		Unit u;
		if (!units.TryGetValue(unitId ?? "", out u)) return;
		u.displayed = true;
		ServiceTrace.Add("Polymorphics ad " + unitId + " shown at (" + x + ", " + y + ")");
		Send(unitId, "FinishedCreate");
	}

	public static void PolymorphicAdHidePipAd(string unitId)
	{
		Hide(unitId);
	}

	public static void PolymorphicAdHideRmAd(string unitId)
	{
		Hide(unitId);
	}

	static void Init(string unitId, string prefix, string gameObjectName)
	{
		units[unitId ?? ""] = new Unit { prefix = prefix, observer = gameObjectName };
		Send(unitId, "FinishInit");
	}

	static void Hide(string unitId)
	{
		Unit u;
		if (!units.TryGetValue(unitId ?? "", out u) || !u.displayed) return;
		u.displayed = false;
		ServiceTrace.Add("Polymorphics ad " + unitId + " hidden");
		Send(unitId, "HideAdView");
	}

	static void Send(string unitId, string eventName)
	{
		Unit u;
		if (!units.TryGetValue(unitId ?? "", out u)) return;
		var go = GameObject.Find(u.observer);
		if (go != null) go.SendMessage(u.prefix + eventName, "");
	}
}
