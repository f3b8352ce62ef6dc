/*
 * Connects the shop to the store's billing. Initialize registers the product ids. A successful
 * purchase only completes the store side, and the caller grants the item. Restore grants and
 * finishes each purchase the store still holds as pending, so a paid purchase that was never
 * finished is handed out later.
 */
using UnityEngine;
using System;
using Billing;

/// <summary>
/// Android purchase handler on the store's billing: products are the ids ShopItemManager gives for
/// Android, and every request answers through Invoke.
/// </summary>
public class PurchaseManagerAndroid : PurchaseManager
{
    void Awake ()
    {
        instance = this;
    }

    public override void Initialize()
    {
        // Register must come before Restore, because the store reports only those pending ids that
        // have been registered.
        Store.Register(ShopItemManager.GetItemIDList());
        // 前回終わらなかった購入があればストアに残っている分を付与する
        if (processing)
            Restore((bool _result) => { });
    }

    public override void Purchase(ShopItemData shopItemData, Action<bool> callback)
    {
        currentState = STATE.PURCHASE;
        currentCallback = callback;
        currentShopItemData = shopItemData;
        processing = true;
        Store.Purchase(shopItemData.id_android, (bool _result) =>
        {
            // 付与は呼び出し側が行うので、ストアの購入を完了させるだけ
            if (_result)
                Store.Finish(shopItemData.id_android);
            currentState = STATE.NONE;
            Invoke(_result);
        });
    }

    public override void Restore(Action<bool> callback)
    {
        currentState = STATE.RESTORE;
        currentCallback = callback;
        Store.Restore((string[] _ids) =>
        {
            foreach (var id in _ids)
            {
                ShopItemManager.Buy(ShopItemManager.GetShopItemDataFromID(id));
                // Finishing removes the id from the store's pending set, so a later Restore does
                // not grant it a second time.
                Store.Finish(id);
            }
            currentState = STATE.NONE;
            Invoke(true);
        });
    }
}
