/*
 * One entry in the result screen's list of dropped equipment. It shows the name and icon, and
 * picks the background and rarity sprites by equip_rank, which must index both arrays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DungeonResult
{
    public class EquipItem : MonoBehaviour
    {
        public Text nameText;
        public Image iconImage;
        public Image bgImage;
        public Image rarityImage;
        public Sprite[] bgSprites;
        public Sprite[] raritySprites;

        public void Initialize(EquipData equipData)
        {
            nameText.text = equipData.baseData.equip_name;
            iconImage.sprite = equipData.baseData.img;
            bgImage.sprite = bgSprites[equipData.baseData.equip_rank];
            rarityImage.sprite = raritySprites[equipData.baseData.equip_rank];
        }
    }
}
