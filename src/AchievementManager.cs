/*
 * Tracks the counters that achievements measure (shares, title-screen touches, treasure openings
 * and per-family kill counts) and records which achievement rewards have been claimed. Counters
 * are capped at countMax and saved after each change under three PlayerPrefs keys: plain counters,
 * kill counts and claimed ids. GetCount maps an achievement's id to the matching counter, and
 * IsCleared compares that with GetRequireCount. GetReward grants a reward once and records it by a
 * unique id built from the achievement's id and rank.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// 実績管理クラス
/// </summary>
public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// 自身のインスタンス
	/// </summary>
	static AchievementManager instance;

	/// <summary>
	/// 実績データリスト
	/// </summary>
	public AchievementList achievementList;

	/// <summary>
	/// 討伐数記憶クラス
	/// </summary>
	public class KillCount
	{
		/// <summary>
		/// 一族ID
		/// </summary>
		public int family;

		/// <summary>
		/// 討伐数
		/// </summary>
		public int killCount;

		/// <summary>
		/// セーブ処理
		/// </summary>
		public void Save(List<int> savedata)
		{
			// Each record is two ints, family then count, in the order Load reads them.
			savedata.Add(family);
			savedata.Add(killCount);
		}

		/// <summary>
		/// ロード処理
		/// </summary>
		public int Load(int[] savedata, int startIndex)
		{
			// Returns the index after this record, so the caller can read the next record from the
			// same array.
			int i = startIndex;
			family = savedata[i++];
			killCount = savedata[i++];
			return i;
		}
	}

	/// <summary>
	/// 共有回数
	/// </summary>
	int shareCount;

	/// <summary>
	/// タイトル画面タッチ数
	/// </summary>
	int titleTouchCount;

	/// <summary>
	/// 宝箱を開けた数
	/// </summary>
	int openTreasureCount;

	/// <summary>
	/// 鍵付き宝箱を開けた数
	/// </summary>
	int openLockedTreasureCount;

	/// <summary>
	/// 討伐数リスト
	/// </summary>
	Dictionary<int, KillCount> killCounts = new Dictionary<int, KillCount>();

	/// <summary>
	/// 記録の上限
	/// </summary>
	public int countMax = 999;

	/// <summary>
	/// 自身のインスタンス
	/// </summary>
	public static AchievementManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// 生成時に呼ばれる処理
	/// </summary>
	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// 受け取り済みの実績のリスト
	/// </summary>
	List<int> receivedList = new List<int>();

	/// <summary>
	/// セーブ処理
	/// </summary>
	public static void Save()
	{
		var savedata = new List<int>();
		// The first key holds four ints in this fixed order.
		savedata.Add(instance.shareCount);
		savedata.Add(instance.titleTouchCount);
		savedata.Add(instance.openTreasureCount);
		savedata.Add(instance.openLockedTreasureCount);
		PlayerPrefs.SetString("ACHIEVEMENT", Utility.ToBase64String(savedata.ToArray()));

		savedata.Clear();
		// Kill counts are stored as their number followed by family/count pairs; for example, two
		// families give [2, f1, k1, f2, k2].
		savedata.Add(instance.killCounts.Count);
		foreach (var n in instance.killCounts.Values)
			n.Save(savedata);
		PlayerPrefs.SetString("ACHIEVEMENT_KILLCOUNT", Utility.ToBase64String(savedata.ToArray()));

		// Claimed rewards are stored as the raw list of unique ids.
		PlayerPrefs.SetString("ACHIEVEMENT_RECEIVED", Utility.ToBase64String(instance.receivedList.ToArray()));
	}

	/// <summary>
	/// ロード処理
	/// </summary>
	public static void Load()
	{
		var savedataBase64 = PlayerPrefs.GetString("ACHIEVEMENT", string.Empty);
		// Each key is read separately, and a missing key leaves the matching fields or collection
		// as they are.
		if (!string.IsNullOrEmpty(savedataBase64))
		{
			var savedata = Utility.ToIntArrayFromBase64String(savedataBase64);
			int i = 0;
			instance.shareCount = savedata[i++];
			instance.titleTouchCount = savedata[i++];
			instance.openTreasureCount = savedata[i++];
			instance.openLockedTreasureCount = savedata[i++];
		}

		savedataBase64 = PlayerPrefs.GetString("ACHIEVEMENT_KILLCOUNT", string.Empty);
		if (!string.IsNullOrEmpty(savedataBase64))
		{
			var savedata = Utility.ToIntArrayFromBase64String(savedataBase64);
			int i = 0;
			int count = savedata[i++];
			for (int n = 0; n < count; ++n)
			{
				var data = new KillCount();
				i = data.Load(savedata, i);
				// Dictionary.Add throws on a family that is already present, so Load relies on the
				// dictionary starting empty.
				instance.killCounts.Add(data.family, data);
			}
		}

		savedataBase64 = PlayerPrefs.GetString("ACHIEVEMENT_RECEIVED", string.Empty);
		if (!string.IsNullOrEmpty(savedataBase64))
		{
			var savedata = Utility.ToIntArrayFromBase64String(savedataBase64);
			// Ids are appended to the list, not replaced.
			instance.receivedList.AddRange(savedata);
		}
	}

	/// <summary>
	/// 魔族討伐数を増加させる
	/// </summary>
	/// <param name="family">魔族種</param>
	/// <param name="value">増加させる値</param>
	public static void IncreaseKillCount(int family, int value)
	{
		// A family seen for the first time gets a new record with a count of zero.
		if (!instance.killCounts.TryGetValue(family, out var data))
		{
			data = new KillCount();
			data.family = family;
			instance.killCounts.Add(family, data);
		}
		// Capped at countMax: 995 + 10 with the default 999 stores 999.
		data.killCount = Mathf.Min(data.killCount + value, instance.countMax);
		Save();
	}

	/// <summary>
	/// 魔族討伐数を増加させる
	/// </summary>
	/// <param name="killCounts">魔族種別倒した敵の数のリスト</param>
	public static void IncreaseKillCount(Dictionary<int, KillCount> killCounts)
	{
		// Merges a batch keyed the same way, capping each family separately, and saves once at the
		// end instead of once per family.
		foreach (var count in killCounts.Values)
		{
			if (!instance.killCounts.TryGetValue(count.family, out var data))
			{
				data = new KillCount();
				data.family = count.family;
				instance.killCounts.Add(count.family, data);
			}
			data.killCount = Mathf.Min(data.killCount + count.killCount, instance.countMax);
		}
		Save();
	}

	/// <summary>
	/// 共有回数を増加させる
	/// </summary>
	/// <param name="value">増加させる値</param>
	public static void IncreaseShareCount(int value)
	{
		instance.shareCount = Mathf.Min(instance.shareCount + value, instance.countMax);
		Save();
	}

	/// <summary>
	/// タイトル画面タッチ数を増加させる
	/// </summary>
	/// <param name="value">増加させる値</param>
	public static void IncreaseTitleTouchCount(int value)
	{
		instance.titleTouchCount = Mathf.Min(instance.titleTouchCount + value, instance.countMax);
		Save();
	}

	/// <summary>
	/// 「もっとタッチしてくれてもいいんだよ…？」の実績を返す
	/// </summary>
	public static AchievementData GetTitleTouchAchievement()
	{
		// Returns the first entry with id 2 in list order, or null when there is none.
		return instance.achievementList.achievement_data_list.FirstOrDefault((d) => d.id == 2);
	}

	/// <summary>
	/// 対応する実績の進捗値を取得する
	/// </summary>
	/// <param name="data">実績データ</param>
	/// <returns>対応する実績の進捗値</returns>
	public static int GetCount(AchievementData data)
	{
		switch (data.id)
		{
			// Ids 3 to 8 read kill counts for families 1 to 6, and unlisted ids count as 0.
			case 1:
				return instance.shareCount;
			case 2:
				return instance.titleTouchCount;
			case 3:
				return GetKillCount(1);
			case 4:
				return GetKillCount(2);
			case 5:
				return GetKillCount(3);
			case 6:
				return GetKillCount(4);
			case 7:
				return GetKillCount(5);
			case 8:
				return GetKillCount(6);

			case 9:
				// For id 9, require_count holds a dungeon id, so the count is 1 once that dungeon
				// is cleared.
				return DungeonHeaderManager.IsDungeonCleared(data.require_count) ? 1 : 0;
		}

		return 0;
	}

	/// <summary>
	/// 放置魔族討伐数を取得する
	/// </summary>
	/// <param name="family">魔族種</param>
	/// <returns>放置魔族討伐数</returns>
	public static int GetKillCount(int family)
	{
		if (instance.killCounts.TryGetValue(family, out var data))
		{
			return data.killCount;
		}
		return 0;
	}

	public static int GetRequireCount(AchievementData data)
	{
		// Matches GetCount: id 9 is a cleared-or-not check, so its target is 1 rather than
		// require_count.
		if (data.id == 9)
		{
			return 1;
		}
		return data.require_count;
	}

	/// <summary>
	/// 実績を達成しているか
	/// </summary>
	/// <param name="data">実績データ</param>
	/// <returns>実績を達成しているならtrue</returns>
	public static bool IsCleared(AchievementData data)
	{
		return GetCount(data) >= GetRequireCount(data);
	}

	/// <summary>
	/// 実績のユニークIDを取得
	/// </summary>
	/// <param name="_data">実績データ</param>
	/// <returns>実績のユニークID</returns>
	static int GetUniqueID(AchievementData _data)
	{
		// Example: id 3 with rank 2 gives 302; ids stay distinct only while rank is between 0 and
		// 99.
		return _data.id * 100 + _data.rank;
	}

	/// <summary>
	/// 実績の報酬が受け取り済みか
	/// </summary>
	/// <param name="data">実績データ</param>
	/// <returns>実績の報酬が受け取り済みならtrue</returns>
	public static bool IsRewardReceived(AchievementData data)
	{
		return instance.receivedList.Contains(GetUniqueID(data));
	}

	/// <summary>
	/// 未受取り報酬の数を取得する
	/// </summary>
	/// <returns>未受取り報酬数</returns>
	public static int GetRemainRewardCount()
	{
		// Counts entries that are cleared but not yet claimed.
		return instance.achievementList.achievement_data_list.Count((d) => IsCleared(d) && !IsRewardReceived(d));
	}

	/// <summary>
	/// 実績の報酬を受け取る
	/// </summary>
	/// <param name="data">実績データ</param>
	/// <returns>達成おめでとうディザーに表示するかどうか</returns>
	public static bool GetReward(AchievementData data)
	{
		// Achievements that are already claimed or not yet cleared grant nothing and return false.
		if (IsRewardReceived(data))
			return false;
		if (!IsCleared(data))
			return false;

		// Unknown categories or item ids grant nothing, but they are still recorded as claimed
		// below.
		switch (data.reward_category)
		{
			case 1: // Unit
				UnitManager.CreateNewUnit(data.reward_id);
				break;
			case 2: // itemの場合のみ
				switch (data.reward_id)
				{
					case 1: // 魔除けルーペ
						EquipManager.IncreaseMagicLoupe(data.reward_num);
						break;
					case 2: // キュアボトル
						// Any potions beyond APManager's cap are lost.
						APManager.IncreaseAPPotion(data.reward_num);
						break;
				}
				break;
			case 3: // Coin
				CoinManager.IncreaseCoin(data.reward_num);
				break;
		}

		// Recording the id before saving means that a second call returns false at the first
		// check.
		instance.receivedList.Add(GetUniqueID(data));
		Save();
		return true;
	}

	/// <summary>
	/// 実績のリストを取得
	/// </summary>
	/// <returns>実績のリスト</returns>
	public static AchievementData[] GetAchievementList()
	{
		return instance.achievementList.achievement_data_list;
	}
}
