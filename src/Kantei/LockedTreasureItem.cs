/*
 * Entry for one locked treasure in the Kantei dialog. It shows the default icon and the new marker
 * from its data, and passes presses to DialogKantei. DialogKantei decides the selection and calls
 * SetSelected to swap the icon.
 */
namespace Kantei
{
    using UnityEngine;
    using UnityEngine.UI;

    public class LockedTreasureItem : MonoBehaviour
    {
        public Image iconImage;
        public GameObject newObject;

        public Sprite defaultIconSprite;
        public Sprite selectedIconSprite;

        private LockedTreasure treasureData;

        public LockedTreasure TreasureData { get { return treasureData; } }

        public void Initialize(LockedTreasure treasureData)
        {
            this.treasureData = treasureData;
            // Every entry starts with the default, unselected icon.
            this.iconImage.sprite = this.defaultIconSprite;
            newObject.SetActive(this.treasureData.isNew);
        }

        public void OnPress()
        {
            DialogKantei.Instance.OnPressItem(this);
        }

        public void SetSelected(bool selected)
        {
            iconImage.sprite = selected ? this.selectedIconSprite : this.defaultIconSprite;
        }
    }
}
