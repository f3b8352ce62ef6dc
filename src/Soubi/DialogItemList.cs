/*
 * Shows one unit's equipment and lets the player change it. Start builds a pool of list entries,
 * one per owned equipment, a few per frame. SetEquipItems binds those entries to EquipManager's
 * filtered and sorted list, hides the spare ones, and redraws the unit, its slots and the sort and
 * filter icons. A tap on a slot and a tap on a list item of the same category, in either order,
 * equips that item. Tapping a selected slot again empties it. Every change re-runs SetEquipItems
 * and raises onChangeEquips, and Initialize must supply unitData before any handler runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Soubi
{
    public class DialogItemList : Dialog
    {
        /// <summary>
        /// Set in Awake, so it refers to whichever instance woke last.
        /// </summary>
        public static DialogItemList Instance;
        public Text nameText;

        public UnitItem selectUnit;
        UnitData unitData;

        public EquipItem[] equipSlots;

        public EquipItem equipItemPrefab;
        public RectTransform equipItemListContent;
        /// <summary>
        /// Pool of list entries, sized once in CreateEquipItems and rebound on every list refresh.
        /// </summary>
        EquipItem[] equipItems;
        /// <summary>
        /// Latest list from EquipManager, also read by CreateEquipItems so entries made after a
        /// refresh still receive their data.
        /// </summary>
        EquipData[] equipDatas;

        EquipItem selectedEquipItem;
        EQUIP_SORT_TYPE currentSortType = EQUIP_SORT_TYPE.RANK;
        EQUIP_FILTER_TYPE currentFilterType;

        public Image filterTypeImage;
        public Sprite[] filterTypeSprites;

        public Image sortTypeImage;
        public Sprite[] sortTypeSprites;

        public DialogItemDetail dialogItemDetail;
        public Dialog dialogConfirmAllRemove;

		public Party.DialogUnit dialogUnit;

        public UnityEvent onChangeEquips = new UnityEvent();

        bool isCreated = false;
        /// <summary>
        /// Count of pool entries instantiated so far; SetEquipItems only touches indices below it.
        /// </summary>
        int createdItemCount = 0;

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        protected override void Start()
        {

            base.Start();
            var equipCount = EquipManager.GetEquipCount();
            StartCoroutine(CreateEquipItems(equipCount));


        }

        /// <summary>
        /// Waits one frame, then instantiates the entries and yields after every fifth one. With 12
        /// entries it pauses after 5 and 10, so the work spans three frames.
        /// </summary>
        IEnumerator CreateEquipItems(int equipCount)
        {
            createdItemCount = 0;
            // An Initialize made before the next frame has already filled equipDatas, so the new
            // entries can be bound as they are created.
            yield return null;
            equipItems = new EquipItem[equipCount];
            for (var i = 0; i < equipCount; i++)
            {
                equipItems[i] = Instantiate(equipItemPrefab);
                // Passing false keeps the prefab's local layout under the list content.
                equipItems[i].transform.SetParent(equipItemListContent, false);
                // Entries beyond the current list are created hidden; a null equipDatas means no
                // Initialize has run yet.
                if (equipDatas != null && i < equipDatas.Length)
                {
                    equipItems[i].gameObject.SetActive(true);
                    equipItems[i].Initialize(equipDatas[i]);
                }
                else
                {
                    equipItems[i].gameObject.SetActive(false);
                }
                // Updated before any pause, so a refresh during creation covers every entry that
                // already exists.
                createdItemCount = i + 1;
                if (createdItemCount % 5 == 0)
                {
                    yield return null;
                }
            }
            isCreated = true;
        }

        public void Initialize(UnitData unitData)
        {

            this.unitData = unitData;
            selectUnit.Initialize(unitData);
            nameText.text = unitData.baseData.unit_name;

            SetEquipItems(currentFilterType, currentSortType);

        }

        /// <summary>
        /// Stores the chosen modes, rebinds the created entries to the new list, clears the
        /// selection, and redraws the unit, its slots and both icons.
        /// </summary>
        void SetEquipItems(EQUIP_FILTER_TYPE filterType, EQUIP_SORT_TYPE sortType)
        {
            currentSortType = sortType;
            currentFilterType = filterType;
            equipDatas = EquipManager.GetEquipList(currentFilterType, currentSortType);

            for (var i = 0; i < createdItemCount; i++)
            {
                if (i < equipDatas.Length)
                {
                    equipItems[i].gameObject.SetActive(true);
                    equipItems[i].Initialize(equipDatas[i]);
                }
                else
                {
                    equipItems[i].gameObject.SetActive(false);
                }
            }

            // Entries have just been rebound, so an old selection would no longer match what they
            // show.
            selectedEquipItem = null;

            selectUnit.Initialize(unitData);

            foreach (var equipSlot in equipSlots)
            {
                // Each slot shows the unit's current equipment for that slot's category.
                equipSlot.Initialize(unitData.GetEquip(equipSlot.category));
            }

            // The sprite arrays are indexed by the enum's numeric value, so each needs an entry
            // for every value in use.
            sortTypeImage.sprite = sortTypeSprites[(int)currentSortType];
            filterTypeImage.sprite = filterTypeSprites[(int)currentFilterType];
            filterTypeImage.SetNativeSize();
        }

        /// <summary>
        /// Cycles the sort ID → RANK → ATK → HP → ID, starting from RANK. Any other value leaves
        /// the sort unchanged.
        /// </summary>
        public void OnPressSortType()
        {
            SoundManager.PlayPressSE();
            switch (currentSortType)
            {
                case EQUIP_SORT_TYPE.ID:
                    SetEquipItems(currentFilterType, EQUIP_SORT_TYPE.RANK);
                    break;
                case EQUIP_SORT_TYPE.RANK:
                    SetEquipItems(currentFilterType, EQUIP_SORT_TYPE.ATK);
                    break;
                case EQUIP_SORT_TYPE.ATK:
                    SetEquipItems(currentFilterType, EQUIP_SORT_TYPE.HP);
                    break;
                case EQUIP_SORT_TYPE.HP:
                    SetEquipItems(currentFilterType, EQUIP_SORT_TYPE.ID);
                    break;
            }
        }

        /// <summary>
        /// Cycles the filter ALL → WEAPON → ARMOR → ACCESSORY → ALL. Any other value leaves the
        /// filter unchanged.
        /// </summary>
        public void OnPressFilterType()
        {
            SoundManager.PlayPressSE();
            switch (currentFilterType)
            {
                case EQUIP_FILTER_TYPE.ALL:
                    SetEquipItems(EQUIP_FILTER_TYPE.WEAPON, currentSortType);
                    break;
                case EQUIP_FILTER_TYPE.WEAPON:
                    SetEquipItems(EQUIP_FILTER_TYPE.ARMOR, currentSortType);
                    break;
                case EQUIP_FILTER_TYPE.ARMOR:
                    SetEquipItems(EQUIP_FILTER_TYPE.ACCESSORY, currentSortType);
                    break;
                case EQUIP_FILTER_TYPE.ACCESSORY:
                    SetEquipItems(EQUIP_FILTER_TYPE.ALL, currentSortType);
                    break;
            }
        }

        /// <summary>
        /// Two-tap selection. Tapping the selected item again unequips it if it is a slot, then
        /// clears the selection. A slot and a list item of matching category equip. Two slots, or
        /// two list items, simply move the selection.
        /// </summary>
        public void OnPressEquipItem(EquipItem equipItem)
        {
            // The old highlight is cleared first, and whatever ends up selected is highlighted at
            // the end.
            if (selectedEquipItem != null)
            {
                selectedEquipItem.SetSelected(false);
            }

            if (selectedEquipItem == equipItem)
            {
                // 同じアイテムを選択した場合
                if (selectedEquipItem.isSlot)
                {
                    // 外す
                    unitData.SetEquip(selectedEquipItem.category, null);
                    SetEquipItems(currentFilterType, currentSortType);
                    OnChangeEquips();
                }
                selectedEquipItem = null;
                SoundManager.PlayPressSE();
            }
            else if (selectedEquipItem != null)
            {
                if (selectedEquipItem.isSlot && equipItem.isSlot)
                {
                    selectedEquipItem = equipItem;
                    SoundManager.PlayPressSE();
                }
                else if (selectedEquipItem.isSlot && !equipItem.isSlot)
                {
                    // 最初にスロットのを選択した場合
                    if ((int)selectedEquipItem.category == equipItem.GetEquipData().baseData.equip_category)
                    {
                        // Reached only when the slot's category number equals the item's
                        // equip_category. On a mismatch the slot stays selected and is highlighted
                        // again, with no sound.
                        unitData.SetEquip(selectedEquipItem.category, equipItem.GetEquipData());
                        SetEquipItems(currentFilterType, currentSortType);
                        OnChangeEquips();
                        selectedEquipItem = null;
                        SoundManager.PlayPressSE();
                    }

                }
                else if (!selectedEquipItem.isSlot && equipItem.isSlot)
                {

                    // 最初にリストから選択した場合
                    if ((int)equipItem.category == selectedEquipItem.GetEquipData().baseData.equip_category)
                    {
                        // Same category check as above, with the list item chosen first. On a
                        // mismatch that list item stays selected.
                        unitData.SetEquip(equipItem.category, selectedEquipItem.GetEquipData());
                        SetEquipItems(currentFilterType, currentSortType);
                        OnChangeEquips();
                        selectedEquipItem = null;
                        SoundManager.PlayPressSE();
                    }
                }
                else
                {
                    selectedEquipItem = equipItem;
                    SoundManager.PlayPressSE();
                }
            }
            else
            {
                selectedEquipItem = equipItem;
                SoundManager.PlayPressSE();
            }

            if (selectedEquipItem != null)
            {
                selectedEquipItem.SetSelected(true);
            }

        }

        /// <summary>
        /// Shows details without touching the current selection.
        /// </summary>
        public void OnLongPressEquipItem(EquipData equipData)
        {
            dialogItemDetail.Initialize(equipData);
            dialogItemDetail.Open();
        }

        public void OnPressDetail()
        {
            // A selected slot may hold no equipment, so a missing data object shows nothing.
            if (selectedEquipItem != null && selectedEquipItem.GetEquipData() != null)
            {
                dialogItemDetail.Initialize(selectedEquipItem.GetEquipData());
                dialogItemDetail.Open();
            }
        }

        /// <summary>
        /// 推奨装備ボタンのコールバック
        /// </summary>
        public void OnPressRecommend()
        {
            SoundManager.PlayPressSE();
            // Everything is removed first, so each category ends up holding only the recommended
            // item.
            unitData.RemoveAllEquips();
            unitData.SetEquip(EQUIP_CATEGORY.WEAPON, EquipManager.GetRecomendedEquip(EQUIP_CATEGORY.WEAPON));
            unitData.SetEquip(EQUIP_CATEGORY.ARMOR, EquipManager.GetRecomendedEquip(EQUIP_CATEGORY.ARMOR));
            unitData.SetEquip(EQUIP_CATEGORY.ACCESSORY, EquipManager.GetRecomendedEquip(EQUIP_CATEGORY.ACCESSORY));
            SetEquipItems(currentFilterType, currentSortType);
            OnChangeEquips();
        }

        /// <summary>
        /// 全削除ボタンのコールバック
        /// </summary>
        public void OnPressAllRemove()
        {
            // Only asks for confirmation; OnPressConfirmAllRemove does the removal.
            dialogConfirmAllRemove.Open();
        }

        /// <summary>
        /// 全削除の確認でOKを押したときのコールバック
        /// </summary>
        public void OnPressConfirmAllRemove()
        {
            dialogConfirmAllRemove.Close();
            // Removal here goes through UnitManager, unlike OnPressRecommend, which calls unitData
            // directly.
            UnitManager.RemoveAllEquips(unitData);
            SetEquipItems(currentFilterType, currentSortType);
            OnChangeEquips();
        }

        public void OnLongPressSelectUnit()
        {
			dialogUnit.SetUnitData(unitData);
			dialogUnit.Open();
		}

        /// <summary>
        /// 装備が変更された時に呼ぶ
        /// </summary>
        public void OnChangeEquips()
        {
            // Each caller refreshes the list before this, so listeners see the updated equipment.
            onChangeEquips.Invoke();
        }
    }
}
