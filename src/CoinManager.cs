using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coin管理クラス
/// </summary>
public class CoinManager : MonoBehaviour
{
	/// <summary>
	/// 自身のインスタンス
	/// </summary>
	static CoinManager Instance;

	/// <summary>
	/// Coin
	/// </summary>
	int coin;

	// Getter
	public static int Coin { get { return Instance.coin; } }

	/// <summary>
	/// 生成時に呼ばれる処理
	/// </summary>
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// コインが増減した時に呼ばれるアクション
	/// </summary>
	System.Action onChangeCoinAction;

	/// <summary>
	/// コイン変動の通知を受け取るアクションを追加
	/// </summary>
	/// <param name="action">アクション</param>
	public static void AddOnChangeCoinAction(System.Action action)
	{
		if (Instance != null)
		{
			Instance.onChangeCoinAction += action;
		}
	}

	/// <summary>
	/// コイン変動の通知を受け取るアクションを追加から削除
	/// </summary>
	/// <param name="action">アクション</param>
	public static void RemoveOnChangeCoinAction(System.Action action)
	{
		if (Instance != null)
		{
			Instance.onChangeCoinAction -= action;
		}
	}

	/// <summary>
	/// セーブ処理
	/// </summary>
	public static void Save()
	{
		// Saved immediately on every change under one key.
		PlayerPrefs.SetInt("COIN", Instance.coin);
	}

	/// <summary>
	/// ロード処理
	/// </summary>
	public static void Load()
	{
		// A missing key starts the balance at 0.
		Instance.coin = PlayerPrefs.GetInt("COIN", 0);
		Instance.onChangeCoinAction?.Invoke();
	}

	/// <summary>
	/// コインを増やす
	/// </summary>
	/// <param name="value">増やす量</param>
	public static void IncreaseCoin(int value)
	{
		// There is no upper cap on the balance.
		Instance.coin += value;
		Instance.onChangeCoinAction?.Invoke();
		Save();
	}

	/// <summary>
	/// コインを減らす
	/// </summary>
	/// <param name="value">減らす量</param>
	/// <returns>成功したらtrue</returns>
	public static bool DecreaseCoin(int value)
	{
		// Fails without change or notification when the balance is short.
		if (Coin < value)
			return false;

		Instance.coin -= value;
		Instance.onChangeCoinAction?.Invoke();
		Save();
		return true;
	}
}
