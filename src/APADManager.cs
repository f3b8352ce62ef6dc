/*
 * Keeps a regenerating point count that refills one point every incrementSeconds up to maxAD.
 * Instead of running a timer, it stores the UTC moment when the count will be full, and Update
 * derives the current value from the time left. Spending points pushes that moment later, and
 * gaining points pulls it earlier. Load must run before Update does anything, and every change is
 * saved to PlayerPrefs and reported through the registered actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AD管理クラス
/// </summary>
public class APADManager : MonoBehaviour
{
	/// <summary>
	/// 自身のインスタンス
	/// </summary>
	static APADManager Instance;

	/// <summary>
	/// 初期化済みか
	/// </summary>
	bool isInitialized = false;

	/// <summary>
	/// AD
	/// </summary>
	int ad;

	/// <summary>
	/// ADの最大値
	/// </summary>
	public int maxAD;

	/// <summary>
	/// ADが増加するまでの秒数
	/// </summary>
	public int incrementSeconds;

	/// <summary>
	/// ADの減少時に呼ばれるアクション
	/// </summary>
	Action onDecreaseAction;

	/// <summary>
	/// ADの増加時に呼ばれるアクション
	/// </summary>
	Action onIncreaseAction;

	/// <summary>
	/// ADが最大値になる日時
	/// </summary>
	DateTime maxTime;

	// Getter
	public static int AD { get { return Instance.ad; } }
	public static int MaxAD { get { return Instance.maxAD; } }

	public static void AddDecreaseAction(Action action)
	{
		Instance.onDecreaseAction += action;
	}

	public static void RemoveDecreaseAction(Action action)
	{
		Instance.onDecreaseAction -= action;
	}

	public static void AddIncreaseAction(Action action)
	{
		Instance.onIncreaseAction += action;
	}

	public static void RemoveIncreaseAction(Action action)
	{
		Instance.onIncreaseAction -= action;
	}

	/// <summary>
	/// 生成時に呼ばれる処理
	/// </summary>
	void Awake()
	{
		Instance = this;
		isInitialized = false;
	}

	/// <summary>
	/// セーブ処理
	/// </summary>
	public static void Save()
	{
		var savedata = new List<int>();
		savedata.Add(Instance.ad);

		// The DateTime's 64-bit binary form is stored as two ints, low half first, and Load
		// rebuilds it in the same order.
		var timeLong = Instance.maxTime.ToBinary();
		savedata.Add((int)timeLong);
		savedata.Add((int)(timeLong >> 32));
		PlayerPrefs.SetString("APAD_DATA", Utility.ToBase64String(savedata.ToArray()));
	}

	/// <summary>
	/// ロード処理
	/// </summary>
	public static void Load()
	{
		var savedataBase64 = PlayerPrefs.GetString("APAD_DATA", string.Empty);
		if (!string.IsNullOrEmpty(savedataBase64))
		{
			var savedata = Utility.ToIntArrayFromBase64String(savedataBase64);
			int i = 0;
			Instance.ad = savedata[i++];
			// Masking stops a negative low half from sign-extending and corrupting the high bits.
			long timeLong = savedata[i++] & 0xFFFFFFFFL;
			timeLong += (long)savedata[i++] << 32;
			Instance.maxTime = DateTime.FromBinary(timeLong);
		}
		else
		{
			// 初期データ
			Instance.ad = Instance.maxAD;
			Instance.maxTime = DateTime.UtcNow;
		}

		Instance.isInitialized = true;
	}

	/// <summary>
	/// 毎フレーム呼ばれる処理
	/// </summary>
	void Update()
	{
		if (!isInitialized)
			return;

		// ADの自然回復
		if (!IsFull())
		{
			var timeToFull = maxTime - DateTime.UtcNow;
			// Ceiling division: with incrementSeconds 60 and 130 s left, (130 + 59) / 60 = 3
			// points are still missing. Once maxTime has passed, the result is zero or negative,
			// and Min caps the count at MaxAD.
			int missingAD = ((int)timeToFull.TotalSeconds + incrementSeconds - 1) / incrementSeconds;
			int ad = MaxAD - missingAD;
			if (ad > this.ad)
			{
				this.ad = Mathf.Min(ad, MaxAD);
				Instance.onIncreaseAction?.Invoke();
				Save();
			}
		}
	}

	/// <summary>
	/// ADが最大値か
	/// </summary>
	public static bool IsFull()
	{
		return AD >= MaxAD;
	}

	/// <summary>
	/// ADの回復までの秒数
	/// </summary>
	public static int NextSeconds()
	{
		if (IsFull())
			return 0;
		// The remainder is the wait for the next point: 130 s left at 60 s per point gives 10.
		return (int)(Instance.maxTime - DateTime.UtcNow).TotalSeconds % Instance.incrementSeconds;
	}

	/// <summary>
	/// ADを減らす
	/// </summary>
	/// <param name="value">減らす量</param>
	/// <returns>成功したらtrue</returns>
	public static bool DecreaseAD(int value)
	{
		if (AD < value)
			return false;

		// A full count's maxTime may lie in the past, so the refill is measured from now; for
		// example, spending 2 from a full 5 at 60 s each puts maxTime 120 s ahead.
		if (IsFull())
			Instance.maxTime = DateTime.UtcNow;
		Instance.ad -= value;
		Instance.maxTime = Instance.maxTime.AddSeconds(value * Instance.incrementSeconds);
		Instance.onDecreaseAction?.Invoke();
		Save();
		return true;
	}

	/// <summary>
	/// ADを増やす
	/// </summary>
	/// <param name="value">増やす量</param>
	/// <returns>成功したらtrue</returns>
	public static bool IncreaseAD(int value)
	{
		// 最大値なら増やさない
		if (IsFull())
		{
			return false;
		}
		Instance.ad = Mathf.Min(AD + value, MaxAD);
		if (IsFull())
			Instance.maxTime = DateTime.UtcNow;
		else
			Instance.maxTime = Instance.maxTime.AddSeconds(-(value * Instance.incrementSeconds));

		Instance.onIncreaseAction?.Invoke();
		Save();
		return true;
	}
}
