/*
 * Loads persisted game data once per run: Start loads achievements, waits a frame, then
 * initializes the remaining managers only during the tutorial. Outside the tutorial Initialize has
 * to be called from elsewhere, and isInitialized turns later calls into no-ops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SaveDataManager : MonoBehaviour
{
    private static SaveDataManager instance;

    private bool isInitialized;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start () 
    {
        AchievementManager.Load();
        // Waits one frame before reading the tutorial flag.
        yield return null;
        if (ParameterManager.IsTutorial)
        {
            Initialize();
        }
    }

    public static void Initialize()
    {
        if (instance.isInitialized)
        {
            return;
        }

        EquipManager.Load();
        UnitManager.Load();
        DungeonHeaderManager.Load();

        APManager.Load();
        APADManager.Load();
        CoinManager.Load();

        ShopItemManager.Load();
        
        // Needs PurchaseManager.Instance to be set by this point, or this throws.
        PurchaseManager.Instance.Initialize();

        instance.isInitialized = true;
    }
}
