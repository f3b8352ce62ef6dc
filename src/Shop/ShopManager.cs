/*
 * Shop list built from one pool of ShopItem objects under a single content. Unit rows fill the
 * first slots and goods rows follow. A slot is shown only when its category matches the current
 * tab: 1 for units, 2 for goods. Reload runs on start, on a tab change and whenever another scene
 * unloads. Unit icons are cached by id, and the static processing methods reach the overlay
 * through the instance set in Awake.
 */
namespace Shop
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class ShopManager : MonoBehaviour
    {
        private static ShopManager instance = null;
        public static ShopManager Instance { get { return ShopManager.instance; } }

        public ShopItem shopItemPrefab;
        public RectTransform content;
        public RectTransform cautionTransform;
        public ScrollRect scrollRect;
        public DialogItem dialogItem;
        public DialogUnit dialogUnit;

        public GameObject processingObject;

        /// <summary>
        /// Compared with each item's GetCategory; OnChangeTab sets 1 for the unit tab and 2 for the
        /// goods tab.
        /// </summary>
        private int currentTab;

        /// <summary>
        /// The pool grows but never shrinks; slots beyond the current data are hidden instead.
        /// </summary>
        private List<ShopItem> shopItemList = new List<ShopItem>();
        private Dictionary<int, Sprite> unitIconDictionary = new Dictionary<int, Sprite>();

        // Use this for initialization
        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {

            currentTab = 1;
            Reload();


            // Reloading after another scene unloads keeps the list current with changes made
            // there.
            SceneBase.MainSceneBase.AddUnloadSceneAction(() => {
                Reload();
            });
        }
            
        /// <summary>
        /// 再読込.
        /// </summary>
        public void Reload()
        {
            // ユニットセットアップ
            List<ShopItemRowData.Data> unitList = ShopItemManager.GetShopItemRowData(ShopItemManager.Instance.shopUnitRowData);
            // Units start at slot 0 and goods start right after them. Example: 3 unit rows and 5
            // goods rows use slots 0 to 2, then 3 to 7.
            CreateShopItem(unitList, 0);
            // グッズセットアップ
			CreateShopItem(ShopItemManager.GetShopItemRowData(ShopItemManager.Instance.shopItemRowData), unitList.Count);

            // Keeps the caution element below every shop item.
            cautionTransform.SetAsLastSibling();
        }

        /// <summary>
        /// ショップアイテムの作成.
        /// </summary>
        /// <param name="_list">List.</param>
        /// <param name="_index">Index.</param>
        private void CreateShopItem(List<ShopItemRowData.Data> _list, int _index)
        {
            int count = _list.Count;

            // Grows the pool until it covers every slot this call will write.
            while (shopItemList.Count < count + _index)
            {
                ShopItem clone = Instantiate(shopItemPrefab);
                clone.transform.SetParent(content, false);
                shopItemList.Add(clone);
            }


            int index = _index;

            foreach (ShopItemRowData.Data itemData in _list)
            {
                shopItemList[index].SetShopItemDatas(itemData);
                shopItemList[index].gameObject.SetActive((shopItemList[index].GetCategory() == this.currentTab));
                index++;
            }

            // During the unit pass this also hides the goods slots, which the goods pass then
            // fills again. After the goods pass, it hides leftovers from an earlier, longer list.
            for (; index < shopItemList.Count; index++)
            {
                shopItemList[index].gameObject.SetActive(false);
            }
        }

        public void OnPressItem(ShopItemData shopItemData)
        {
            dialogItem.SetShopItemData(shopItemData);
            dialogItem.Open();
        }

        public void OnPressUnit(ShopItemRowData.Data _data)
        {
            dialogUnit.SetShopItemData(_data);
            dialogUnit.Open();
        }

        public void OnPressUnit(IEnumerable<ShopItemData> datas)
        {
            dialogUnit.SetShopItemData(datas);
            dialogUnit.Open();
        }

        public void OnChangeTab(bool unitTab)
        {
            SoundManager.PlayPressSE();

            // Scrolls back to the top whenever the tab changes.
            scrollRect.content.anchoredPosition = Vector2.zero;

            if (unitTab)
            {
                this.currentTab = 1;
            }
            else
            {
                this.currentTab = 2;
            }

            Reload();
        }
        public void OnPressCaution()
        {
            SoundManager.PlayPressSE();

            // 特定商取引ページ
            string URL = "http://www.publisher.example/policy/darkrogue2/legal.html";
            Application.OpenURL(URL);
        }

        public Sprite GetUnitIcon(int id)
        {
            Sprite sprite;
            // Each icon is loaded from the asset bundles once per id, then served from the
            // dictionary.
            if (!unitIconDictionary.TryGetValue(id, out sprite))
            {
                sprite = ABManager.GetAssetFromAssetBundles<Sprite>("shop_icon_unit_" + id);
                unitIconDictionary.Add(id, sprite);
            }
            return sprite;
        }

        /// <summary>
        /// Both static methods rely on the instance assigned in Awake.
        /// </summary>
        public static void ShowProcessing()
        {
            instance.processingObject.SetActive(true);
        }
        public static void HideProcessing()
        {
            instance.processingObject.SetActive(false);
        }
    }
}
