/*
 * Dialog showing a unit's name, picture, element and flavor text. The picture is loaded from asset
 * bundles by name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zukan
{
	public class DialogZukanUnit : Dialog
	{
        public Text nameText;
        public Image elementImage;
        public Image unitImage;
        public Text flavorText;

        public Sprite[] elementSprites;

        UnitBaseData unitData;

        public void SetUnitData(UnitBaseData unitData)
        {
            this.unitData = unitData;

            nameText.text = unitData.unit_name;
            unitImage.sprite = ABManager.GetAssetFromAssetBundles<Sprite>(unitData.unit_img_3_name);
            // element is 1-based: element 1 uses elementSprites[0], so 0 would be out of range.
            elementImage.sprite = elementSprites[unitData.element-1];

            flavorText.text = unitData.text;
        }
    }
}
