/*
 * Drives the equipment screen. On Start it fills the main-party tiles from the party slots, spawns
 * one UnitItem for each remaining unit, sorts them by level and shows the total HP and ATK. Awake
 * publishes Instance so that tiles can route taps back here, and a tapped unit opens
 * DialogItemList. OnChangeEquips repeats the fill, sort and totals refresh; it is passed to
 * SceneBase.MainSceneBase.AddUnloadSceneAction.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soubi
{
    public class SoubiManager : MonoBehaviour
    {
        public static SoubiManager Instance;

        //メイン部隊
        public UnitItem[] mainUnitItems;
        //メイン部隊以外のユニットのアイテム
        public UnitItem unitItemPrefab;
        public Transform unitItemListContent;
        private UnitItem[] unitItems;

        private UnitItem selectedUnitItem;

        //表示を見やすくするためにソートできるように
        private UNIT_SORT_TYPE currentSortType;
        public Image sortTypeImage;
        public Sprite[] sortTypeSprites;

        public Text hpText;
        public Text atkText;

        //装備アイテムダイアログ
        public DialogItemList dialogItemList;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            //まずはメイン部隊から表示
            for (int i = 0; i < mainUnitItems.Length; i++)
            {
                mainUnitItems[i].Initialize(UnitManager.GetPartyUnit(i));
            }

            //その後はそれ以外のユニットを
            int count = UnitManager.GetUnitCount() - mainUnitItems.Length;
            unitItems = new UnitItem[count];
            for (int i = 0; i < count; i++)
            {
                // Tiles are created empty here and are filled by OnSortTypeChange.
                unitItems[i] = Instantiate(unitItemPrefab);
                unitItems[i].transform.SetParent(unitItemListContent,false);
            }

            // Has to run after unitItems is allocated, since it writes into that array.
            OnSortTypeChange(UNIT_SORT_TYPE.LEVEL);

            //画面に総合力を表示
            SetHpAndAtk();

            //画面が閉じられたら、
            SceneBase.MainSceneBase.AddUnloadSceneAction(OnChangeEquips);
        }

        public void OnSortTypeChange(UNIT_SORT_TYPE sortType)
        {
            this.currentSortType = sortType;
            UnitData[] unitDatas = UnitManager.GetUnitList(sortType);

            int counter = 0;
            foreach (var ud in unitDatas)
            {
                // Party members are skipped, so each list tile receives the next non-party unit in
                // sorted order.
                if (UnitManager.IsPartyUnit(ud)) continue;
                unitItems[counter].Initialize(ud);
                counter++;
            }

            // sortTypeSprites is indexed by the enum's numeric value.
            sortTypeImage.sprite = sortTypeSprites[(int)sortType];
        }

        public void OnPressUnitItem(UnitData unitData)
        {
            dialogItemList.Initialize(unitData);
            dialogItemList.Open();
        }

        public void OnPressSortType()
        {
            SoundManager.PlayPressSE();
            // Cycles LEVEL, ATK, HP, then back to LEVEL; any other value leaves the sort
            // unchanged.
            switch (currentSortType)
            {
                case UNIT_SORT_TYPE.LEVEL:
                    OnSortTypeChange(UNIT_SORT_TYPE.ATK);
                    break;
                case UNIT_SORT_TYPE.ATK:
                    OnSortTypeChange(UNIT_SORT_TYPE.HP);
                    break;
                case UNIT_SORT_TYPE.HP:
                    OnSortTypeChange(UNIT_SORT_TYPE.LEVEL);
                    break;
            }
        }

        //画面に総合力を表示
        private void SetHpAndAtk()
        {
            // "N0" formats with group separators and no decimals, so 12345 shows as 12,345 under a
            // culture that uses commas.
            hpText.text = UnitManager.GetHP().ToString("N0");
            atkText.text = UnitManager.GetAtk().ToString("N0");
        }

        /// <summary>
        /// 装備を変えた時にそれぞれを更新する
        /// </summary>
        public void OnChangeEquips()
        {
            for (int i = 0; i < mainUnitItems.Length; i++)
            {
                mainUnitItems[i].Initialize(UnitManager.GetPartyUnit(i));
            }

            // Re-sorting with the current type re-initializes every list tile, which picks up
            // changed equipment.
            OnSortTypeChange(currentSortType);

            SetHpAndAtk();
        }
    }
}
