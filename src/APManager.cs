/*
 * Manages AP, which refills one point every incrementSeconds up to maxAP plus a temporary bonus;
 * Update derives AP from the UTC time left until the stored full-at moment maxTime. It also holds
 * recovery potions, capped at maxApPotionNum, and a share-to-heal allowance limited to
 * maxShareCount uses per local calendar day. All of this state is packed into one int array under
 * a single PlayerPrefs key. Update and the pause notification do nothing until Load has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AP管理クラス
/// </summary>
public class APManager : MonoBehaviour
{
	/// <summary>
	/// 自身のインスタンス
	/// </summary>
	static APManager instance;

	/// <summary>
	/// 初期化済みか
	/// </summary>
	bool isInitialized = false;

	/// <summary>
	/// AP
	/// </summary>
	int ap;

	/// <summary>
	/// APの最大値
	/// </summary>
	public int maxAP;

	/// <summary>
	/// APが増加するまでの秒数
	/// </summary>
	public int incrementSeconds;

	/// <summary>
	/// 所持できるApPotionの上限数
	/// </summary>
	public int maxApPotionNum = 99;

	/// <summary>
	/// あとで守るを押した時に回復するAP
	/// </summary>
	public int healApValueOnShare = 30;

	/// <summary>
	/// becoluフレンド入会により一時的増加するAP
	/// </summary>
	int plusAP;

	/// <summary>
	/// APの減少時に呼ばれるアクション
	/// </summary>
	Action onDecreaseAction;

	/// <summary>
	/// APの増加時に呼ばれるアクション
	/// </summary>
	Action onIncreaseAction;

	/// <summary>
	/// APが最大値になる日時
	/// </summary>
	DateTime maxTime;

	// Getter
	public static int AP { get { return instance.ap; } }
	/// <summary>
	/// The bonus raises the cap, so IsFull, Update and IncreaseAP all work against maxAP + plusAP.
	/// </summary>
	public static int MaxAP { get { return instance.maxAP + instance.plusAP; } }

	/// <summary>
	/// APの増減の通知を受け取るアクションを追加
	/// </summary>
	/// <param name="action">アクション</param>
	public static void AddDecreaseAction(Action action)
	{
		// Registration is skipped rather than failing when no instance exists yet; the static
		// getters have no such guard.
		if (instance != null)
		{
			instance.onDecreaseAction += action;
		}
	}

	/// <summary>
	/// APの増減の通知を受け取るアクションを追加から削除
	/// </summary>
	/// <param name="action">アクション</param>
	public static void RemoveDecreaseAction(Action action)
	{
		if (instance != null)
		{
			instance.onDecreaseAction -= action;
		}
	}

	/// <summary>
	/// APの増減の通知を受け取るアクションを追加
	/// </summary>
	/// <param name="action">アクション</param>
	public static void AddIncreaseAction(Action action)
	{
		if (instance != null)
		{
			instance.onIncreaseAction += action;
		}
	}

	/// <summary>
	/// APの増減の通知を受け取るアクションを追加から削除
	/// </summary>
	/// <param name="action">アクション</param>
	public static void RemoveIncreaseAction(Action action)
	{
		if (instance != null)
		{
			instance.onIncreaseAction -= action;
		}
	}

	/// <summary>
	/// AP回復薬の所持数
	/// </summary>
	public static int APPotion { get { return instance.apPotion; } }

	/// <summary>
	/// 包帯で回復できる回数
	/// </summary>
	public static int ShareCount { get { return instance.shareCount; } }

	/// <summary>
	/// 包帯で回復できる回数(最大)
	/// </summary>
	public static int MaxShareCount { get { return instance.maxShareCount; } }

	/// <summary>
	/// 生成時に呼ばれる処理
	/// </summary>
	void Awake()
	{
		instance = this;
		isInitialized = false;
	}

	/// <summary>
	/// AP回復薬の所持数
	/// </summary>
	int apPotion;

	/// <summary>
	/// 包帯で回復できる回数
	/// </summary>
	int shareCount;

	/// <summary>
	/// 包帯で回復できる回数(最大)
	/// </summary>
	public int maxShareCount;

	/// <summary>
	/// 最終的に共有した日時
	/// </summary>
	DateTime lastShareDate;

	/// <summary>
	/// セーブ処理
	/// </summary>
	public static void Save()
	{
		var savedata = new List<int>();
		savedata.Add(instance.ap);

		// The layout is eight ints: ap, maxTime low and high, plusAP, apPotion, shareCount,
		// lastShareDate low and high. Load reads them in this exact order.
		var timeLong = instance.maxTime.ToBinary();
		savedata.Add((int)timeLong);
		savedata.Add((int)(timeLong >> 32));

		savedata.Add(instance.plusAP);
		savedata.Add(instance.apPotion);
		savedata.Add(instance.shareCount);

		timeLong = instance.lastShareDate.ToBinary();
		savedata.Add((int)timeLong);
		savedata.Add((int)(timeLong >> 32));

		PlayerPrefs.SetString("AP_DATA", Utility.ToBase64String(savedata.ToArray()));
	}

	/// <summary>
	/// ロード処理
	/// </summary>
	public static void Load()
	{
		var savedataBase64 = PlayerPrefs.GetString("AP_DATA", string.Empty);
		if (!string.IsNullOrEmpty(savedataBase64))
		{
			var savedata = Utility.ToIntArrayFromBase64String(savedataBase64);
			int i = 0;
			instance.ap = savedata[i++];
			// Masking the low half keeps a negative int from sign-extending into the high 32 bits.
			long timeLong = savedata[i++] & 0xFFFFFFFFL;
			timeLong += (long)savedata[i++] << 32;
			instance.maxTime = DateTime.FromBinary(timeLong);
			instance.plusAP = savedata[i++];
			instance.apPotion = savedata[i++];
			instance.shareCount = savedata[i++];
			timeLong = savedata[i++] & 0xFFFFFFFFL;
			timeLong += (long)savedata[i++] << 32;
			instance.lastShareDate = DateTime.FromBinary(timeLong);
		}
		else
		{
			// 初期データ
			instance.ap = instance.maxAP;
			instance.maxTime = DateTime.UtcNow;
			instance.apPotion = 0;
			instance.shareCount = 0;
			instance.lastShareDate = DateTime.UtcNow;
			instance.plusAP = 0;
		}

		instance.isInitialized = true;
		// Notifies registered listeners so they see the loaded value.
		instance.onIncreaseAction?.Invoke();
	}

	/// <summary>
	/// 毎フレーム呼ばれる処理
	/// </summary>
	void Update()
	{
		if (!isInitialized)
			return;

		// APの自然回復
		if (!IsFull())
		{
			var timeToFull = maxTime - DateTime.UtcNow;
			// Ceiling division: MaxAP 100, incrementSeconds 300 and 650 s left give (650 + 299) /
			// 300 = 3 missing, so AP becomes 97. After maxTime passes, the value exceeds MaxAP and
			// Min caps it.
			int missingAP = ((int)timeToFull.TotalSeconds + incrementSeconds - 1) / incrementSeconds;
			int ap = MaxAP - missingAP;
			if (ap > this.ap)
			{
				this.ap = Mathf.Min(ap, MaxAP);
				instance.onIncreaseAction?.Invoke();
				Save();
			}
		}
	}

	/// <summary>
	/// APが最大値か
	/// </summary>
	public static bool IsFull()
	{
		return AP >= MaxAP;
	}

	/// <summary>
	/// APの時間を取得する
	/// </summary>
	public static string GetFullTime()
	{
		// When AP is full, a fixed zero-minute string is returned without reading maxTime.
		if (IsFull()) return "0分";

		return Utility.SecondsToTimeString((int)(instance.maxTime - DateTime.UtcNow).TotalSeconds);
	}

	/// <summary>
	/// APの回復までの秒数
	/// </summary>
	public static int NextSeconds()
	{
		if (IsFull())
			return 0;
		// The remainder of the time left gives the wait for the next point: 650 s left at 300 s
		// per point gives 50.
		return (int)(instance.maxTime - DateTime.UtcNow).TotalSeconds % instance.incrementSeconds;
	}

	/// <summary>
	/// APを減らす
	/// </summary>
	/// <param name="value">減らす量</param>
	/// <returns>成功したらtrue</returns>
	public static bool DecreaseAP(int value)
	{
		if (AP < value)
			return false;

		// When AP is full, maxTime may be in the past, so regeneration starts from now before the
		// spent points are added on.
		if (IsFull())
			instance.maxTime = DateTime.UtcNow;
		instance.ap -= value;
		instance.maxTime = instance.maxTime.AddSeconds(value * instance.incrementSeconds);
		instance.onDecreaseAction?.Invoke();
		Save();
		return true;
	}

	/// <summary>
	/// APを増やす
	/// </summary>
	/// <param name="value">増やす量</param>
	/// <returns>成功したらtrue</returns>
	public static bool IncreaseAP(int value)
	{
		// Unlike DecreaseAP there is no guard here, so a value of 0 is a valid way to clamp AP and
		// notify. If AP ends full, the timer is reset to now; otherwise maxTime is pulled earlier
		// by value * incrementSeconds.
		instance.ap = Mathf.Min(AP + value, MaxAP);
		if (IsFull())
			instance.maxTime = DateTime.UtcNow;
		else
			instance.maxTime = instance.maxTime.AddSeconds(-(value * instance.incrementSeconds));
		instance.onIncreaseAction?.Invoke();
		Save();
		return true;
	}

	/// <summary>
	/// AP回復薬の所持数を増やす
	/// </summary>
	/// <param name="value">増やす量</param>
	public static void IncreaseAPPotion(int value)
	{
		// Any excess over maxApPotionNum is discarded: 98 + 5 with the default cap of 99 leaves
		// 99.
		instance.apPotion = Mathf.Min(instance.apPotion + value, instance.maxApPotionNum);
		Save();
		return;
	}

	/// <summary>
	/// AP回復薬の所持数を減らす
	/// </summary>
	/// <param name="value">減らす量</param>
	/// <returns>成功したらtrue</returns>
	public static bool DecreaseAPPotion(int value)
	{
		if (instance.apPotion < value)
		{
			return false;
		}
		instance.apPotion -= value;
		Save();
		return true;
	}

	/// <summary>
	/// あとで守るで回復できるか
	/// </summary>
	/// <returns>あとで守るで回復できるならtrue</returns>
	public static bool IsHealApOnShare()
	{
		// 前日以前に共有していれば回数をリセットする
		var lastShareDateOnly = instance.lastShareDate.Date;
		// The date comparison uses local time, so the allowance resets at local midnight. The
		// reset is kept in memory until the next Save.
		if (lastShareDateOnly.CompareTo(DateTime.Now.Date) < 0)
		{
			instance.shareCount = 0;
			instance.lastShareDate = DateTime.Now;
			return true;
		}

		return instance.shareCount < instance.maxShareCount;
	}

	/// <summary>
	/// [あとで守る]で回復するAPを取得する
	/// </summary>
	public static void HealApOnShare()
	{
		// Counts the use and then heals through IncreaseAP, whose Save also stores the new count
		// and date.
		instance.shareCount += 1;
		instance.lastShareDate = DateTime.Now;
		IncreaseAP(instance.healApValueOnShare);
	}

	/// <summary>
	/// becoluフレンド入会によりapが増加
	/// </summary>
	/// <param name="value">一時的に増加するap</param>
	public static void SetPlusAP(int value)
	{
		instance.plusAP = value;
		// IncreaseAP(0) re-clamps AP against the new MaxAP: lowering plusAP from 20 to 0 with AP
		// 120 and maxAP 100 cuts AP to 100. When the cap rises, maxTime is left unchanged and
		// Update refills AP from it.
		IncreaseAP(0);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (!isInitialized)
			return;

		// A notification for maxTime, the moment AP becomes full, is scheduled only when the app
		// goes to the background with AP not full.
		if (pauseStatus && !IsFull())
		{
			LocalNotificationManager.SetLocalNotification(instance.maxTime, "シャルロッテ「APが全回復したみたい！また一緒に冒険しましょ♪」", LocalNotificationManager.ID_FULL_AP);
		}
	}
}
