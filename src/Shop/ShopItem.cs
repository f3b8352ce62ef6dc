/*
 * One row in the shop list. A SetShopItemDatas overload fills the title, comment, icon and
 * buy-button sprites. OnPress then hands the row to ShopManager as a unit or as an item, depending
 * on item_category. Units (category 1) get their icon from ShopManager and keep unitPriceSprite.
 * Items (category 2) index itemSprites by item_id and look up a price sprite by shop category and
 * price. The row overload prefers the paid entry over the coin entry, while the list overload
 * takes the first element.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;

namespace Shop
{
    public class ShopItem : MonoBehaviour
    {
        public Image iconImage;
        public Text titleText;
        public Text commentText;
        //購入ボタンそれぞれ違う値段
        public Button button;

        //カテゴリはインスペクターから
        public Sprite[] itemSprites;
        //pickupballでアクセスするのでインスペクターで
        public PriceButtonSprite[] priceSprites;
        public PriceButtonSprite unitPriceSprite;

        ShopItemData shopItemData;
        System.Collections.Generic.IEnumerable<ShopItemData> shopItemDatas;

        ShopItemRowData.Data shopRowData;


        public void SetShopItemDatas(ShopItemRowData.Data _data)
        {
            shopRowData = _data;
            shopItemData = _data.EnData == null ? _data.CoinData : _data.EnData;

            titleText.text = shopItemData.shop_name;
            commentText.text = shopItemData.comment;

            // Starts as unitPriceSprite; only category 2 replaces it, so any other category keeps
            // the unit button sprite.
            var sprite = unitPriceSprite;
            switch (shopItemData.item_category)
            {
                case 1:
                    iconImage.sprite = ShopManager.Instance.GetUnitIcon(shopItemData.shop_id);
                    break;
                case 2:
                    iconImage.sprite = itemSprites[shopItemData.item_id];
                    // null when no entry matches this category and price, and it is dereferenced
                    // below, so priceSprites must cover every item price offered.
                    sprite = priceSprites.FirstOrDefault(d => d.category == shopItemData.shop_category && d.price == shopItemData.price);
                    break;
            }
            button.image.sprite = sprite.defaultSprite;
            // The struct copy has to be assigned back for the pressed sprite to apply.
            var spriteState = button.spriteState;
            spriteState.pressedSprite = sprite.pressedSprite;
            button.spriteState = spriteState;
        }


        public void SetShopItemDatas(System.Collections.Generic.IEnumerable<ShopItemData> datas)
        {
            shopItemDatas = datas;
            // FirstOrDefault returns null for an empty list, and its fields are read next, so the
            // list must not be empty.
            shopItemData = shopItemDatas.FirstOrDefault();

            titleText.text = shopItemData.shop_name;
            commentText.text = shopItemData.comment;

            var sprite = unitPriceSprite;
            switch (shopItemData.item_category)
            {
                case 1:
                    iconImage.sprite = ShopManager.Instance.GetUnitIcon(shopItemData.shop_id);
                    break;
                case 2:
                    iconImage.sprite = itemSprites[shopItemData.item_id];
                    sprite = priceSprites.FirstOrDefault(d => d.category == shopItemData.shop_category && d.price == shopItemData.price);
                    break;
            }
            button.image.sprite = sprite.defaultSprite;
            var spriteState = button.spriteState;
            spriteState.pressedSprite = sprite.pressedSprite;
            button.spriteState = spriteState;
        }

        public void OnPress()
        {
            // Categories other than 1 and 2 do nothing on press.
            switch (shopItemData.item_category)
            {
                case 1:
                    ShopManager.Instance.OnPressUnit(shopRowData);
                    break;
                case 2:
                    // Items pass a single entry, the paid one when present, whereas units pass the
                    // whole row so their dialog can offer both currencies.
                    ShopManager.Instance.OnPressItem(shopRowData.EnData == null ? shopRowData.CoinData : shopRowData.EnData);
                    break;
            }
        }

        public int GetCategory()
        {
            return shopItemData.item_category;
        }
    }

    /// <summary>
    /// Inspector-editable pair that maps a shop category and price to the normal and pressed button
    /// sprites.
    /// </summary>
    [System.Serializable]
    public class PriceButtonSprite
    {
        public int category;
        public int price;
        public Sprite defaultSprite;
        public Sprite pressedSprite;
    }
}
