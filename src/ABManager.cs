/*
 * Downloads every asset bundle listed in the server manifest, then loads a fixed set of data
 * tables from one bundle and hands each one to its manager before save data is initialized.
 * Initialize or Retry starts InitializeCoroutine. Until initialization finishes, Update watches
 * AssetBundleManager for errors; on an error it stops every coroutine and sets the retry-wait
 * flag, and the flag is cleared again by Retry. Progress runs from 0 to 0.9 during bundle
 * downloads and becomes 1 only once all tables are assigned. The static accessors read the
 * instance set in Awake.
 */
using AssetBundles;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// アセットバンドルを管理するクラス
/// </summary>
public class ABManager : MonoBehaviour
{
	/// <summary>
	/// 自身のインスタンス
	/// </summary>
	static ABManager instance;

	/// <summary>
	/// 開発用URL
	/// </summary>
	[Header("Develop URL")]
	public string absolutePathDev;

	/// <summary>
	/// 本番用URL
	/// </summary>
	[Header("Product URL")]
	public string absolutePathPrd;

	/// <summary>
	/// 読み込むアセットを含むアセットバンドル名
	/// </summary>
	[Space(15)]
	public string listAssetBundleName;

	/// <summary>
	/// 非同期でアセットを読み込んだ数
	/// </summary>
	int loadAssetCounter = 0;

	/// <summary>
	/// 初期化済みか
	/// </summary>
	bool isInitialized = false;

	/// <summary>
	/// リトライ待機状態か
	/// </summary>
	bool isWaitRetry = false;

	/// <summary>
	/// 進捗率
	/// </summary>
	float progress;

	/// <summary>
	/// Cachingのディスクの最大容量
	/// </summary>
	public long maxCacheSize = 500L * 1024L * 1024L;

	/// <summary>
	/// 自身のインスタンス
	/// </summary>
	public static ABManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// 初期化済みか
	/// </summary>
	public static bool IsInitialized
	{
		get { return instance.isInitialized; }
	}

	/// <summary>
	/// リトライの待ち状態か
	/// </summary>
	public static bool IsWaitRetry
	{
		get { return instance.isWaitRetry; }
	}

	/// <summary>
	/// 進捗率
	/// </summary>
	public static float Progress
	{
		get { return instance.progress; }
	}

	/// <summary>
	/// 生成時に呼ばれる処理
	/// </summary>
	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// 開始時に呼ばれる処理
	/// </summary>
	void Start()
	{
		// The cap is in bytes: 500L * 1024 * 1024 = 524,288,000.
		Caching.maximumAvailableDiskSpace = maxCacheSize;
		AssetBundleManager.logMode = AssetBundleManager.LogMode.JustErrors;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize()
	{
		// Runs the coroutine on the instance, so Awake must already have run; calling it again
		// while a load is running starts a second load alongside it.
		instance.StartCoroutine(instance.InitializeCoroutine());
	}

	/// <summary>
	/// 毎フレーム呼ばれる処理
	/// </summary>
	void Update()
	{
		// Once initialization has finished, errors are no longer watched.
		if (isInitialized)
			return;

		// エラーが発生したら待機状態へ移行
		if (!isWaitRetry && AssetBundleManager.HasError())
		{
			// コルーチンを止める
			StopAllCoroutines();
			// Stopping the coroutines also halts any LoadAssetCoroutine part-way through, which is
			// why InitializeCoroutine resets loadAssetCounter on the next attempt.
			isWaitRetry = true;
		}
	}

	/// <summary>
	/// 取得をリトライする
	/// </summary>
	public static void Retry()
	{
		// Clearing the flag lets Update detect and stop a fresh error during this attempt.
		instance.StartCoroutine(instance.InitializeCoroutine());
		instance.isWaitRetry = false;
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	IEnumerator InitializeCoroutine()
	{
		progress = 0.0f;

		// Without a network, the bundles are read from files under the persistent data path
		// instead of the product URL.
		if (Application.internetReachability == NetworkReachability.NotReachable)
			// ネットワーク未接続の場合
			AssetBundleManager.SetSourceAssetBundleURL("file://" + Application.persistentDataPath + "/");
		else
			AssetBundleManager.SetSourceAssetBundleURL(absolutePathPrd);
		// Initialize AssetBundleManifest which loads the AssetBundleManifest object.
		var request = AssetBundleManager.Initialize();

		if (request != null)
		{
			yield return request;
			AssetBundleManifest manifest = request.GetAsset<AssetBundleManifest>();

			// Bundles already loaded before this pass are subtracted, so progress counts only this
			// pass.
			int startCount = AssetBundleManager.LoadedAssetBundles.Count;
			int count = manifest.GetAllAssetBundles().Length;

			foreach (var ab in manifest.GetAllAssetBundles())
				AssetBundleManager.LoadAssetBundle(ab, false);

			while (AssetBundleManager.DownloadingWWWs.Count > 0)
			{
				yield return null;

				// Example: count 4, startCount 1, two bundles finished (Count 3) and one at 0.5
				// give p = 0.5 + 2 = 2.5 and progress 2.5 / 4 * 0.9 = 0.5625; the last tenth is
				// kept for the table loads.
				float p = AssetBundleManager.DownloadingWWWs.Values.Sum(w => w.progress);
				p += AssetBundleManager.LoadedAssetBundles.Count - startCount;
				progress = p / count * 0.9f;
			}
		}

		// Reset because coroutines stopped on an error never decrement the counter.
		loadAssetCounter = 0;

		// Every table comes from the bundle named by listAssetBundleName, and each callback stores
		// its asset on a manager's Instance, so those managers must exist by now.
		LoadAsset("unit_list", typeof(UnitList), _value =>
		{
			UnitManager.Instance.unitBaseDataList = _value.GetAsset<UnitList>();
		});

		LoadAsset("unit_parameter_table", typeof(UnitParameterTable), _value =>
		{
			UnitManager.Instance.parameterTable = _value.GetAsset<UnitParameterTable>();
		});

		LoadAsset("equip_list", typeof(EquipList), _value =>
		{
			EquipManager.Instance.equipBaseDataList = _value.GetAsset<EquipList>();
		});

		LoadAsset("equip_parameter_table", typeof(EquipParameterTable), _value =>
		{
			EquipManager.Instance.parameterTable = _value.GetAsset<EquipParameterTable>();
		});

		LoadAsset("dungeon_set_list", typeof(DungeonSetList), _value =>
		{
			DungeonHeaderManager.Instance.dungeonSetList = _value.GetAsset<DungeonSetList>();
		});

		LoadAsset("skill_list", typeof(SkillList), _value =>
		{
			SkillManager.Instance.skillBaseDataList = _value.GetAsset<SkillList>();
		});

		LoadAsset("achievement_list", typeof(AchievementList), _value =>
		{
			AchievementManager.Instance.achievementList = _value.GetAsset<AchievementList>();
		});

		LoadAsset("shop_item_list", typeof(ShopItemList), _value =>
		{
			ShopItemManager.Instance.shopItemList = _value.GetAsset<ShopItemList>();
		});

		LoadAsset("shop_item_row_data", typeof(ShopItemRowData), _value =>
		{
			ShopItemManager.Instance.shopItemRowData = _value.GetAsset<ShopItemRowData>();
		});

		LoadAsset("shop_unit_row_data", typeof(ShopItemRowData), _value =>
		{
			ShopItemManager.Instance.shopUnitRowData = _value.GetAsset<ShopItemRowData>();
		});

		LoadAsset("enemy_parameter_table", typeof(EnemyParameterTable), _value =>
		{
			ParameterManager.Instance.enemyParameterTable = _value.GetAsset<EnemyParameterTable>();
		});

		LoadAsset("drop_rank_pattern_1", typeof(DropRankPattern), _value =>
		{
			ParameterManager.Instance.defaultDropPattern = _value.GetAsset<DropRankPattern>();
		});

		LoadAsset("drop_rank_pattern_2", typeof(DropRankPattern), _value =>
		{
			ParameterManager.Instance.rareDropPattern = _value.GetAsset<DropRankPattern>();
		});

		LoadAsset("drop_rank_pattern_3", typeof(DropRankPattern), _value =>
		{
			ParameterManager.Instance.bossDropPattern = _value.GetAsset<DropRankPattern>();
		});

		LoadAsset("help_list", typeof(HelpList), _value =>
		{
			HelpDataManager.Instance.helpList = _value.GetAsset<HelpList>();
		});
		
		// 読み込みが終わるまで待つ
		yield return new WaitWhile(() => loadAssetCounter > 0);

		// Each LoadAssetCoroutine invokes its callback before decrementing the counter, so all
		// tables are assigned before SaveDataManager.Initialize runs.
		progress = 1.0f;
		SaveDataManager.Initialize();
		isInitialized = true;
	}

	/// <summary>
	/// 読み込んだアセットバンドルからアセットを取得する
	/// </summary>
	/// <param name="_assetName">アセット名</param>
	public static T GetAssetFromAssetBundles<T>(string _assetName) where T : Object
	{
		// Checks each loaded bundle in dictionary order and returns the first match, so a name
		// present in two bundles resolves to whichever is enumerated first.
		foreach (var loaded in AssetBundleManager.LoadedAssetBundles.Values)
		{
			var asset = loaded.m_AssetBundle.LoadAsset<T>(_assetName);
			if (asset != null)
				return asset;
		}
		// ダウンロード前のチュートリアルではルートシーンが持つリソースから探す
		return TutorialManager.Instance.tutorialRequireResources.OfType<T>().FirstOrDefault(r => r.name == _assetName);
	}

	/// <summary>
	/// アセットの取得
	/// </summary>
	/// <param name="_assetName">アセット名</param>
	/// <param name="_type">アセットの型</param>
	/// <param name="_callback">アセットを取得した時のアクション</param>
	void LoadAsset(string _assetName, System.Type _type, System.Action<AssetBundleLoadAssetOperation> _callback)
	{
		// The increment happens before StartCoroutine, which runs the coroutine up to its first
		// yield at once, so the counter cannot reach zero before every load is registered.
		++loadAssetCounter;
		StartCoroutine(LoadAssetCoroutine(_assetName, _type, _callback));
	}

	/// <summary>
	/// アセットの取得
	/// </summary>
	/// <param name="_assetName">アセット名</param>
	/// <param name="_type">アセットの型</param>
	/// <param name="_callback">アセットを取得した時のアクション</param>
	IEnumerator LoadAssetCoroutine(string _assetName, System.Type _type, System.Action<AssetBundleLoadAssetOperation> _callback)
	{
		var operation = AssetBundleManager.LoadAssetAsync(listAssetBundleName, _assetName, _type);

		yield return operation;
		// The callback runs before the decrement, so the WaitWhile in InitializeCoroutine ends
		// only after the asset has been stored.
		_callback?.Invoke(operation);
		--loadAssetCounter;
	}
}
