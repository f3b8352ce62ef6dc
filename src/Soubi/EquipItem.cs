/*
 * Tile in the equipment list that shows either an equipment's rank sprites or an empty placeholder
 * for its category, and resets its selection on each Initialize. Taps and long presses are
 * forwarded to DialogItemList. isSlot marks tiles that stand for a unit's equip slot rather than
 * an inventory entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soubi
{
    public class EquipItem : MonoBehaviour
    {
        public Image baseImage;
        public Image equipImage;
        public Image rarityImage;
        public GameObject selected;
        public GameObject equipedFlag;
        //EquipRankでアクセスするのでインスペクターからセット
        public Sprite[] baseSprites;
        public Sprite[] raritySprites;
        public Sprite[] emptyBaseSprites;
        public Sprite emptyRaritySprite;

        private EquipData equipData;
        private bool isSelected;

        public bool isSlot;

        public EQUIP_CATEGORY category;

        public void Initialize(EquipData equipData)
        {
            this.equipData = equipData;
            if (equipData != null)
            {
                // equip_rank indexes both baseSprites and raritySprites directly, so both need one
                // entry per rank starting at 0.
                baseImage.sprite = baseSprites[equipData.baseData.equip_rank];
                equipImage.gameObject.SetActive(true);
                equipImage.sprite = equipData.baseData.img;
                rarityImage.sprite = raritySprites[equipData.baseData.equip_rank];
                // The flag shows when this equipment is already assigned to some unit.
                equipedFlag.SetActive(equipData.equipUnit != null);

            }
            else
            {
                // Empty tiles take their base sprite from the EQUIP_CATEGORY value set in the
                // inspector.
                baseImage.sprite = emptyBaseSprites[(int)category];
                equipImage.gameObject.SetActive(false);
                rarityImage.sprite = emptyRaritySprite;
                equipedFlag.SetActive(false);
            }
            isSelected = false;
            selected.SetActive(false);
        }

        public void OnPress()
        {
            // Inventory tiles holding equipment that a unit already wears ignore taps; slot tiles
            // and empty tiles always forward.
            if (isSlot == false && equipData != null && equipData.equipUnit != null) return;
            DialogItemList.Instance.OnPressEquipItem(this);
        }

        public void SetSelected(bool value)
        {
            this.isSelected = value;
            selected.SetActive(this.isSelected);
        }

        public void OnLongPress()
        {
            // Passes the stored data, which is null for an empty tile.
            DialogItemList.Instance.OnLongPressEquipItem(equipData);
        }

        public EquipData GetEquipData()
        {
            return this.equipData;
        }
    }
}
