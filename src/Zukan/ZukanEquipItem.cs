/*
 * One cell in the equipment collection grid. Initialize shows the equipment's art and rank
 * sprites. A press on a cell that was never initialized asks ZukanManager to handle an unlock.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zukan
{
    public class ZukanEquipItem : MonoBehaviour
    {
        public Image baseImage;
        public Image equipImage;
        public Image rarityImage;
        public Sprite[] baseSprites;
        public Sprite[] raritySprites;

        EquipBaseData equipData;

        public void Initialize(EquipBaseData equipData)
        {
            this.equipData = equipData;

            baseImage.sprite = baseSprites[equipData.equip_rank];

            equipImage.gameObject.SetActive(true);
            equipImage.sprite = equipData.img;

            rarityImage.gameObject.SetActive(true);
            rarityImage.sprite = raritySprites[equipData.equip_rank];
        }

        public void OnPress()
        {
            // Only a cell with no data reacts to a press; an initialized cell ignores it.
            if(equipData == null) {
                ZukanManager.Instance.OnPressUnlockItem();
                return;
            }
        }
    }
}
