/*
 * Confirmation dialog for buying a single item. SetShopItemData must run first: it stores the data
 * that OnPressBuy and SuccessBuy read, and it fills in the sprite, the prompt and the current
 * owned count. OnPressBuy branches on shop_category. Category 1 goes through PurchaseManager
 * behind a processing overlay, while category 2 deducts coins immediately. Both success paths end
 * in SuccessBuy, which records the purchase and reloads the shop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Shop
{
    public class DialogItem : Dialog
    {
        public Image itemImage;
        public Sprite[] itemSprites;
        public Text messageText;
        public Text numText;

        ShopItemData shopItemData;
        public void SetShopItemData(ShopItemData data)
        {
            shopItemData = data;
            // item_id is used directly as the index into itemSprites, so the array must be ordered
            // by item id starting at 0.
            itemImage.sprite = itemSprites[shopItemData.item_id];
            messageText.text = shopItemData.shop_name + "を\n購入しますか？";

            // Only ids 1 and 2 have an owned count to show; any other id displays 0.
            int num = 0;
            switch (shopItemData.item_id)
            {
                case 1:
                    num = EquipManager.MagicLoupe;
                    break;
                case 2:
                    num = APManager.APPotion;
                    break;
            }
            numText.text = "（所持数：" + num + "個）";
        }

        public void OnPressBuy()
        {
            switch (shopItemData.shop_category)
            {
                case 1:
                    //英通貨で購入
                    ShopManager.ShowProcessing();
                    PurchaseManager.Instance.Purchase(shopItemData, (_result) =>
                    {
                        if (_result)
                        {
                            //購入成功、時はダイアログ閉じます
                            SuccessBuy();
                            Close();
                        }

                        // The overlay is hidden whether or not the purchase succeeded; on failure
                        // the dialog stays open.
                        ShopManager.HideProcessing();
                    });
                    break;
                case 2:
                    //所持金から減らす
                    if (CoinManager.DecreaseCoin(shopItemData.price) == true)
                    {
                        SuccessBuy();
                    }
                    else
                    {
                        //お金足りないよメッセージを表示
                        DialogMessage.Open("コインが足りません");
                    }

                    // Close runs on both branches, so when coins are short this dialog still
                    // closes after opening the message.
                    Close();
                    break;
            }
        }

        public void SuccessBuy()
        {
            ShopItemManager.Buy(this.shopItemData);

            //残数を更新
            ShopManager.Instance.Reload();
        }
    }
}
