/*
 * Holds data that outlives scene changes: inspector-assigned enemy and drop-rank tables, the
 * latest dungeon result (clear flag, dropped gear and treasure, coins, exp, evolution data, kill
 * counts), picture-book event flags and a tutorial flag. Every static accessor reads through the
 * instance set in Awake, so all of them except the IsTutorial getter throw if used before Awake.
 * The drop lists and kill-count dictionary are handed out by reference, so callers add to and
 * clear the shared collections directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParameterManager : MonoBehaviour 
{
    /// <summary>
    /// Each Awake overwrites this, so the most recently awakened component is the one all static
    /// accessors use.
    /// </summary>
    private static ParameterManager instance;

    public EnemyParameterTable enemyParameterTable;     // 敵キャラのパラメータテーブル
    public DropRankPattern defaultDropPattern;          // 通常ダンジョンのドロップランク抽選テーブル
    public DropRankPattern rareDropPattern;             // レアダンジョンのドロップランク抽選テーブル
    public DropRankPattern bossDropPattern;             // ボスダンジョンのドロップランク抽選テーブル

    private List<EquipData> dropEquipList = new List<EquipData>();   // ダンジョンのドロップギア
    private List<LockedTreasure> dropTreasureList = new List<LockedTreasure>(); // ダンジョンのドロップ宝箱
    /// <summary>
    /// Keyed by enemy family; each value also records its own family.
    /// </summary>
    private Dictionary<int, AchievementManager.KillCount> killCounts = new Dictionary<int, AchievementManager.KillCount>();

    private bool isClear = false;
    private bool fromDungeonResult = false;
    private int dropCoin;
    private int exp;

    private EvolutionData[] evoDatas;
    
    // 図鑑管理用
    private bool fromEventZukan = false;            // 図鑑から遷移フラグ
    private DungeonHeader eventZukanHeader = null;  // ダンジョンのDungeonHeader

    private bool isTutorial = false;

    public static ParameterManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    public static EnemyParameterTable EnemyParameterTable
    {
        get { return instance.enemyParameterTable; }
    }

    public static DropRankPattern DefaultDropPattern
    {
        get { return instance.defaultDropPattern; }
    }

    public static DropRankPattern RareDropPattern
    {
        get { return instance.rareDropPattern; }
    }

    public static DropRankPattern BossDropPattern
    {
        get { return instance.bossDropPattern; }
    }

    public static bool IsClear
    {
        get { return instance.isClear; }
        set { instance.isClear = value; }
    }

    public static bool FromDungeonResult
    {
        get { return instance.fromDungeonResult; }
        set { instance.fromDungeonResult = value; }
    }

    public static List<EquipData> DropEquipList
    {
        get { return instance.dropEquipList; }
    }

    public static List<LockedTreasure> DropTreasureList
    {
        get { return instance.dropTreasureList; }
    }

    public static int DropCoin
    {
        get { return instance.dropCoin; }
        set { instance.dropCoin = value; }
    }

    public static int Exp
    {
        get { return instance.exp; }
        set { instance.exp = value; }
    }

    public static EvolutionData[] EvoDatas
    {
        get { return instance.evoDatas; }
        set { instance.evoDatas = value; }
    }

    public static Dictionary<int, AchievementManager.KillCount> KillCounts
    {
        get { return instance.killCounts; }
    }

    /// <summary>
    /// Looks up the family's record, creating and registering a new one with its family set on
    /// first use, then adds value to its killCount; two calls for family 3 leave a single entry.
    /// </summary>
    public static void IncreaseKillCount(int family, int value)
    {
        AchievementManager.KillCount killCount;
        if (!instance.killCounts.TryGetValue(family, out killCount))
        {
            killCount = new AchievementManager.KillCount();
            killCount.family = family;
            instance.killCounts.Add(family, killCount);
        }
        killCount.killCount += value;
    }

    /// <summary>
    /// Empties all families; the next IncreaseKillCount starts that family from a fresh record.
    /// </summary>
    public static void KillCountsClear()
    {
        instance.killCounts.Clear();
    }

    public static bool FromEventZukan
    {
        get { return instance.fromEventZukan; }
        set { instance.fromEventZukan = value; }
    }

    public static DungeonHeader EventZukanHeader
    {
        get { return instance.eventZukanHeader; }
        set { instance.eventZukanHeader = value; }
    }

    public static bool IsTutorial
    {
        // Only the getter checks for a missing instance and answers false, which lets it be read
        // before Awake; the setter still needs the instance.
        get { return instance != null ? instance.isTutorial : false; }
        set { instance.isTutorial = value; }
    }
}
