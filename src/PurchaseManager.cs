/*
 * Abstract base for store purchasing: it keeps one pending callback and shop item, and a
 * processing flag stored in PlayerPrefs so it survives a restart. Subclasses implement Initialize,
 * Purchase and Restore, and report the outcome through Invoke.
 */
using UnityEngine;
using System;

public abstract class PurchaseManager : MonoBehaviour
{
    /// <summary>
    /// Not assigned here; a subclass has to set it before Instance is used.
    /// </summary>
    protected static PurchaseManager instance;
    
    protected enum STATE
    {
        PURCHASE,
        RESTORE,
        NONE,
    }

    protected STATE currentState = STATE.NONE;

    protected Action<bool> currentCallback;
    protected ShopItemData currentShopItemData;

    protected bool processing
    {
        // Stored as 0 or 1; any nonzero value reads as true.
        get { return PlayerPrefs.GetInt("PURCHASE_PROCESSING", 0) == 0 ? false : true; }
        set
        {
            PlayerPrefs.SetInt("PURCHASE_PROCESSING", value == true ? 1 : 0);
            // Written to disk at once, so the flag is kept even if the app stops mid-purchase.
            PlayerPrefs.Save();
        }
    }

    protected void Invoke(bool result)
    {
        // With no pending callback nothing happens, so a second report for the same request is
        // ignored; currentState is not reset here.
        if (currentCallback != null)
        {
            currentCallback(result);
            currentCallback = null;
            currentShopItemData = null;
            processing = false;
        }
    }

    public static PurchaseManager Instance
    {
        get { return instance; }
    }

    public abstract void Initialize();

    public abstract void Purchase(ShopItemData shopItemData, Action<bool> callback);

    public abstract void Restore(Action<bool> callback);
    
}
