/*
 * Schedules and clears Android local notifications through a Java plugin object created in Awake.
 * Start clears anything pending and reads the stored on/off setting, which is off by default. When
 * the app pauses, a reminder is scheduled for a fixed time after startup; when it resumes, pending
 * reminders are cleared.
 */
using UnityEngine;
using System;

public class LocalNotificationManager : MonoBehaviour  {
	public const int ID_FULL_AP = 1;
	public const int ID_NO_WAKEUP = 2;
	
	private static LocalNotificationManager instance;
	private bool useLocalNotification;
	/// <summary>
	/// Captured once in Awake, so the reminder delay counts from launch, not from the pause.
	/// </summary>
	private DateTime startupTime;
	
	public int sendNotificationNoWakeupSec = 12 * 60 * 60;
	public string[] sendNotificationNoWakeupTexts;
	
	private AndroidJavaObject m_plugin;
	
	public static LocalNotificationManager Instance {
		get {
			return instance;
		}
	}
	
	public static bool UseLocalNotification {
		get {
			return instance.useLocalNotification;
		}
	}

	void Awake () {
		instance = this;
		startupTime = DateTime.UtcNow;
		
		this.m_plugin = new AndroidJavaObject("jp.co.code.icf.LocalNotification");
	}

	void Start() {
		ClearLocalNotifications();
		useLocalNotification = PlayerPrefs.GetInt("USE_LOCAL_NOTIFICATION", 0) != 0;
	}

	public static void Initialize() {
		RegisterForNotifications();
		SetUseLocalNotification(true);
	}

	public static void RegisterForNotifications() {
	}

	public static void SetUseLocalNotification(bool value) {
		instance.useLocalNotification = value;
		PlayerPrefs.SetInt("USE_LOCAL_NOTIFICATION", instance.useLocalNotification ? 1 : 0);
	}


	/// <summary>
	/// Does nothing unless notifications are enabled and the plugin exists; the fire time is passed
	/// as Unix time.
	/// </summary>
	public static void SetLocalNotification(DateTime fireDate, string alertBody, int id) {
		if (instance.useLocalNotification) {
			if (instance.m_plugin != null) {
				instance.m_plugin.Call("sendNotification",Utility.ToUnixTime(fireDate), id, alertBody);
			}
		}
	}

	
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus){
			DateTime fireTime = startupTime.AddSeconds(sendNotificationNoWakeupSec);
			// The reminder is skipped once its time has passed: with the default 43200 seconds,
			// pausing 5 hours after launch schedules it 7 hours later, while pausing 13 hours
			// after launch schedules nothing.
			if (fireTime.CompareTo(DateTime.UtcNow) > 0 ){
				SetLocalNotification(fireTime, Utility.Random(sendNotificationNoWakeupTexts), ID_NO_WAKEUP);
			}
		}else{
			//	復帰時
			ClearLocalNotifications();
		}
	}
	
	public static void ClearLocalNotifications() {
		if (instance.m_plugin != null) {
			instance.m_plugin.Call("clearNotification",ID_FULL_AP);
			instance.m_plugin.Call("clearNotification",ID_NO_WAKEUP);			
		}
	}

}
