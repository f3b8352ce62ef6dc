/*
 * Tile showing one unit's portrait, evolution-rank frame and level. Initialize stores the unit so
 * that OnPress can hand it to SoubiManager, which opens the equipment dialog for it.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

namespace Soubi
{
    public class UnitItem : MonoBehaviour
    {
        public Image baseImage;
        public Image unitImage;
        public Image lvBaseImage;
        public NumberUI lv;
        //EvoRankでアクセスするのでインスペクターからセット
        public Sprite[] baseSprites;
        public Sprite[] lvBaseSprites;
        public bool isMainUnit;
        public Image[] equipFlagImages;
        public Sprite[] equipFlagSprites;

        private UnitData unitData;

        public void Initialize(UnitData unitData)
        {
            this.unitData = unitData;
            // evo_rank starts at 1, so rank 1 uses index 0 of both frame arrays.
            baseImage.sprite = baseSprites[unitData.baseData.evo_rank-1];
            unitImage.sprite = unitData.baseData.unit_img_1;
            lvBaseImage.sprite = lvBaseSprites[unitData.baseData.evo_rank-1];
            lv.Set(unitData.lv);

            // Main tiles show one flag per equip slot, with two sprites per slot: index i*2 when
            // the slot is empty and i*2+1 when it is filled, so a filled slot 1 uses sprite 3.
            // Other tiles use only the first flag image, shown when the unit has any equipment at
            // all.
            if (isMainUnit)
            {
                for (int i = 0; i < equipFlagImages.Length; i++)
                {
                    equipFlagImages[i].sprite = equipFlagSprites[i * 2 + (unitData.equips[i] != null ? 1 : 0)];
                }
            }
            else equipFlagImages[0].gameObject.SetActive(unitData.equips.Any(equip => equip != null));
        }

        public void OnPress()
        {
            SoubiManager.Instance.OnPressUnitItem(unitData);
        }

        public UnitData GetUnitData()
        {
            return this.unitData;
        }
    }
}
