/*
 * iOS purchase manager that destroys its own GameObject in Awake and whose three overrides are
 * empty, so it never runs the callbacks it is given and never sets the shared instance.
 */
using UnityEngine;
using System;

public class PurchaseManagerIOS : PurchaseManager
{
    void Awake ()
    {
        Destroy(this.gameObject);
    }

    public override void Initialize()
    {

    }

    public override void Purchase(ShopItemData shopItemData, Action<bool> callback)
    {

    }

    public override void Restore(Action<bool> callback)
    {

    }
}
