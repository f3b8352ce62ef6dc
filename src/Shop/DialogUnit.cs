/*
 * Confirmation dialog for a unit that may be sold for paid currency (shop_category 1), coins
 * (shop_category 2) or both. Either SetShopItemData overload picks the paid and coin entries,
 * renders the unit's level-1 preview from whichever entry exists (paid preferred), and shows one
 * price button per available currency. OnPressBuyEn and OnPressBuyCoin then use the stored enData
 * or coinData, so a setup call must come first. Both buy paths funnel success into SuccessBuy,
 * which records the purchase and reloads the shop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;

namespace Shop
{
    public class DialogUnit : Dialog
    {
        public Text nameText;
        public Image elementImage;
        public Sprite[] elementSprites;
        public Image unitImage;
        public Text lvText;
        public Text nextText;
        public Text hpText;
        public Text atkText;
        public Text messageText;

        /// <summary>
        /// The unit taken from activeItemData; every label in the preview is built from it.
        /// </summary>
        UnitBaseData unitData;
        public Party.SkillItem[] skillItems;

        //購入ボタン
        public Button enButton;
        public Button coinButton;

        /// <summary>
        /// Looked up by category and price to skin each purchase button. The match is dereferenced
        /// right away, so there must be an entry for every category and price pair the shop offers.
        /// </summary>
        public PriceButtonSprite[] priceSprites;

        System.Collections.Generic.IEnumerable<ShopItemData> shopItemDatas;

        /// <summary>
        /// The entry used for display: the paid entry when present, otherwise the coin entry. At
        /// least one of enData and coinData must be non-null, because activeItemData.unit_data is
        /// read immediately after it is chosen.
        /// </summary>
        ShopItemData activeItemData;
        ShopItemData enData;
        ShopItemData coinData;
        ShopItemRowData.Data shopwRowData;

        /// <summary>
        /// ユニットを複数の課金パターンであらわすためリストにまとめずカテゴリごとに個別で渡す
        /// </summary>
        /// <param name="_data"></param>
        public void SetShopItemData(ShopItemRowData.Data _data)
        {
            shopwRowData = _data;
            enData = _data.EnData;
            coinData = _data.CoinData;
            activeItemData = enData != null ? enData : coinData;

            unitData = activeItemData.unit_data;

            nameText.text = unitData.unit_name;
            unitImage.sprite = ABManager.GetAssetFromAssetBundles<Sprite>(unitData.unit_img_3_name);
            //とりあえず対応するもの
            elementImage.sprite = elementSprites[unitData.element - 1];
            // The preview always shows a freshly obtained unit: level 1, with 0 exp toward the
            // level-1 next-exp value.
            lvText.text = "Lv." + 1;

            int currentExp = 0;
            int nextExp = UnitManager.ParameterTable.GetNextExp(1);
            nextText.text = "Next    " + currentExp + "/" + nextExp;

            // Shown stats are the unit's minimum values times the level-1 rate; for example, a
            // minimum HP of 100 and a rate of 2 display "HP:200".
            hpText.text = "HP:" + (unitData.unit_hp_min * UnitManager.ParameterTable.GetHpRate(1));
            atkText.text = "ATK:" + (unitData.unit_atk_min * UnitManager.ParameterTable.GetAtkRate(1));
            // Slots beyond the unit's learnable skills are hidden, and each shown slot is
            // initialized with the matching learn entry.
            for (int i = 0; i < skillItems.Length; i++)
            {
                if (i < unitData.skill_learn_table.skill_learn_items.Length)
                {
                    skillItems[i].gameObject.SetActive(true);
                    skillItems[i].Initialize(unitData.skill_learn_table.skill_learn_items[i], 1);
                }
                else
                {
                    skillItems[i].gameObject.SetActive(false);
                }
            }

            messageText.text = unitData.unit_name + "を購入しますか？";

            //英通貨での購入データがあるか
            if (enData != null)
            {
                enButton.gameObject.SetActive(true);

                // FirstOrDefault yields null when nothing matches, and its sprites are read on the
                // next line.
                var sprite = priceSprites.FirstOrDefault(d => d.category == enData.shop_category && d.price == enData.price);
                enButton.image.sprite = sprite.defaultSprite;
                // spriteState is a struct, so the copy must be modified and then assigned back for
                // the pressed sprite to take effect.
                var spriteState = enButton.spriteState;
                spriteState.pressedSprite = sprite.pressedSprite;
                enButton.spriteState = spriteState;
            }
            else
            {
                enButton.gameObject.SetActive(false);
            }

            //コインでの購入があるか
            if (coinData != null)
            {
                coinButton.gameObject.SetActive(true);
                var sprite = priceSprites.FirstOrDefault(d => d.category == coinData.shop_category && d.price == coinData.price);
                coinButton.image.sprite = sprite.defaultSprite;
                var spriteState = coinButton.spriteState;
                spriteState.pressedSprite = sprite.pressedSprite;
                coinButton.spriteState = spriteState;
            }
            else
            {
                coinButton.gameObject.SetActive(false);
            }

        }

        //？を引いて１０連ボタン画面から移動してきたときに、購入ボタンに表示するユニットが、有料通貨で購入するのか？コイン通貨で購入のか？
        //わからないので両方を引数に渡します
        public void SetShopItemData(System.Collections.Generic.IEnumerable<ShopItemData> datas)
        {
            // Unlike the row overload, this one searches the list. The first category 1 entry
            // becomes enData and the first category 2 entry becomes coinData; any further entries
            // of either category are ignored.
            shopItemDatas = datas;


            //英通貨で購入できるもの
            enData = shopItemDatas.FirstOrDefault(d => d.shop_category == 1);
            //コインで購入できるもの
            coinData = shopItemDatas.FirstOrDefault(d => d.shop_category == 2);
            //情報表示のための描画用のデータ
            activeItemData = enData != null ? enData : coinData;


            unitData = activeItemData.unit_data;

            nameText.text = unitData.unit_name;
            unitImage.sprite = ABManager.GetAssetFromAssetBundles<Sprite>(unitData.unit_img_3_name);
            //とりあえず対応するもの
            elementImage.sprite = elementSprites[unitData.element - 1];
            lvText.text = "Lv." + 1;

            int currentExp = 0;
            int nextExp = UnitManager.ParameterTable.GetNextExp(1);
            nextText.text = "Next    " + currentExp + "/" + nextExp;

            hpText.text = "HP:" + (unitData.unit_hp_min * UnitManager.ParameterTable.GetHpRate(1));
            atkText.text = "ATK:" + (unitData.unit_atk_min * UnitManager.ParameterTable.GetAtkRate(1));
            for (int i = 0; i < skillItems.Length; i++)
            {
                if (i < unitData.skill_learn_table.skill_learn_items.Length)
                {
                    skillItems[i].gameObject.SetActive(true);
                    skillItems[i].Initialize(unitData.skill_learn_table.skill_learn_items[i], 1);
                }
                else
                {
                    skillItems[i].gameObject.SetActive(false);
                }
            }

            messageText.text = unitData.unit_name + "を購入しますか？";

            //英通貨での購入データがあるか
            if (enData != null)
            {
                enButton.gameObject.SetActive(true);

                var sprite = priceSprites.FirstOrDefault(d => d.category == enData.shop_category && d.price == enData.price);
                enButton.image.sprite = sprite.defaultSprite;
                var spriteState = enButton.spriteState;
                spriteState.pressedSprite = sprite.pressedSprite;
                enButton.spriteState = spriteState;
            }
            else
            {
                enButton.gameObject.SetActive(false);
            }

            //コインでの購入があるか
            if (coinData != null)
            {
                coinButton.gameObject.SetActive(true);
                var sprite = priceSprites.FirstOrDefault(d => d.category == coinData.shop_category && d.price == coinData.price);
                coinButton.image.sprite = sprite.defaultSprite;
                var spriteState = coinButton.spriteState;
                spriteState.pressedSprite = sprite.pressedSprite;
                coinButton.spriteState = spriteState;
            }
            else
            {
                coinButton.gameObject.SetActive(false);
            }

        }


        //英通貨で購入ボタン
        public void OnPressBuyEn()
        {
            //英通貨で購入
            ShopManager.ShowProcessing();
            // The callback may run later. It hides the overlay whatever the result, and the dialog
            // closes only on success.
            PurchaseManager.Instance.Purchase(enData, (_result) =>
            {
                if (_result)
                {
                    //購入成功
                    SuccessBuy(enData);
                    Close();

                    //課金処理できたときにIAPの計測
                    com.adjust.sdk.AdjustEvent adjustEvent =
                        new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
                    // Only a successful paid purchase is reported as an event to the Adjust SDK;
                    // coin purchases report nothing.
                    com.adjust.sdk.Adjust.trackEvent(adjustEvent);
                }

                ShopManager.HideProcessing();
            });
        }

        //コインで購入ボタン
        public void OnPressBuyCoin()
        {
            //所持金から減らす
            if (CoinManager.DecreaseCoin(coinData.price) == true)
            {
                // The bool returned by DecreaseCoin decides the branch; on false, the
                // not-enough-coins message opens instead.
                SuccessBuy(coinData);
            }
            else
            {
                //お金足りないよメッセージを表示
                DialogMessage.Open("コインが足りません");
            }

            // Close runs whether or not the coins were deducted.
            Close();
        }

        /// <summary>
        /// Takes the entry that was actually bought, so the purchase is recorded against the
        /// currency used.
        /// </summary>
        void SuccessBuy(ShopItemData boughtData)
        {
            ShopItemManager.Buy(boughtData);

            //残数を更新
            ShopManager.Instance.Reload();
        }
    }
}
