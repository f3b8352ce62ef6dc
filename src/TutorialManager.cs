/*
 * Runs a one-time tutorial. Start checks PlayerPrefs: if the tutorial was already played, the
 * object destroys itself. If not, it sets ParameterManager.IsTutorial. The static accessors then
 * hand out scripted messages, drop ranks and equipment in sequence, and return empty or null once
 * the tutorial flag is off or the lists run out. The End methods only write PlayerPrefs flags,
 * which take effect at the next Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    // シングルトンインスタンス
    private static TutorialManager instance;

    // 表示するチュートリアル
    public string[] tutorialMessages;
    /// <summary>
    /// Index of the next message; it is advanced by NextTutorial.
    /// </summary>
    private int tutorialCount = 0;

    // チュートリアル時のドロップパターン
    public DropRankPattern.DropRankPatternItem[] tutorialDropRanks;

    // チュートリアルボスのドロップパターン
    // インスペクターから設定
    public DropRankPattern.DropRankPatternItem tutorialBossDropRank;

    // チュートリアル時のドロップ数
    private int tutorialDropCount = 0;

    // チュートリアル時のドロップアイテム
    public EquipBaseData[] tutorialEquipDatas;

    // チュートリアルボスデータ
    // インスペクターから設定
    public DungeonSet tutorialDungeonSet;

    // チュートリアルダンジョンクリア後のチュートリアル判定
    private bool isDungeonEnd;

    // インスペクターから設定
    public Sprite[] tutorialRequireResources;

    // 現在のチュートリアルマネージャ
    public static TutorialManager Instance
    {
        get
        {
            return instance;
        }
    }

    // チュートリアルダンジョン用のダンジョンデータ
    public static DungeonSet TutorialDungeonSet
    {
        get
        {
            return instance.tutorialDungeonSet;
        }
    }

    // チュートリアルダンジョンクリア後のチュートリアル判定
    public static bool IsDungeonEnd
    {
        get
        {
            return instance.isDungeonEnd;
        }
    }

    // 起動
    private void Awake()
    {
        instance = this;
    }

	// 起動後
	private void Start()
	{
        // チュートリアルプレイ判定
        bool playedTutorial = (PlayerPrefs.GetInt("PLAYED_TUTORIAL", 0) != 0);

        // 既にやってたら削除
        if (playedTutorial)
        {
            // Clearing instance before Destroy leaves no stale reference; later callers rely on
            // the IsTutorial checks in front of every instance access.
            instance = null;
            Destroy(gameObject);
        }
        else
        {
            // 街に戻った後のチュートリアル判定
            isDungeonEnd = (PlayerPrefs.GetInt("PLAYED_TUTORIAL_DUNGEON", 0) != 0);
            if (isDungeonEnd)
            {
                // After the dungeon part is done, messages resume at index 11 instead of
                // restarting at 0.
                tutorialCount = 11;
            }

            // チュートリアルフラグ
            ParameterManager.IsTutorial = true;
        }
	}

	// 次のチュートリアルメッセージ
	public static string NextTutorial()
    {
        if (!ParameterManager.IsTutorial)
        {
            return string.Empty;
        }

        // Once every message has been shown, the method keeps returning an empty string rather
        // than throwing.
        if (instance.tutorialCount >= instance.tutorialMessages.Length)
        {
            return string.Empty;
        }
        else
        {
            // Post-increment returns the current message and moves on, so each message is shown
            // once.
            return instance.tutorialMessages[instance.tutorialCount++];
        }
    }

    // チュートリアル時のドロップパターンを取得
    public static DropRankPattern.DropRankPatternItem NextTutorialDropRank()
    {
        if (!ParameterManager.IsTutorial)
        {
            return null;
        }

        if (instance.tutorialDropCount >= instance.tutorialDropRanks.Length)
        {
            return null;
        }

        // Returns the ranks in array order, one per call, and null once they are used up.
        return instance.tutorialDropRanks[instance.tutorialDropCount++];
    }

    // チュートリアル時のボスドロップパターンを取得
    public static DropRankPattern.DropRankPatternItem BossTutorialDropRank()
    {
        if (!ParameterManager.IsTutorial)
        {
            return null;
        }

        return instance.tutorialBossDropRank;
    }

    // チュートリアル用のドロップアイテムを取得
    public static EquipBaseData GetTutorialEquipData()
    {
        if (!ParameterManager.IsTutorial)
        {
            return null;
        }

        // Picks one of the inspector-assigned equipment entries on each call through
        // Utility.Random.
        return Utility.Random(instance.tutorialEquipDatas);
    }

    // チュートリアルダンジョン終了フラグ
    public static void EndTutorialDungeon()
    {
        // Only saves the flag; Start reads it on the next load to set isDungeonEnd.
        PlayerPrefs.SetInt("PLAYED_TUTORIAL_DUNGEON", 1);
    }

    // チュートリアル終了
    public static void EndTutorial()
    {
        // After this is saved, the next Start destroys the manager.
        PlayerPrefs.SetInt("PLAYED_TUTORIAL", 1);
    }
}
