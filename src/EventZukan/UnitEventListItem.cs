/*
 * Collapsible unit group in the event gallery. A press toggles between showing the event list and
 * showing a spacer, and the triangle sprite swaps to match. The group starts closed when Start
 * runs.
 */
namespace EventZukan
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UnitEventListItem : MonoBehaviour
    {
        public Image unitImage;
        public Text nameText;
        public Image triangleImage;
        public GameObject eventList;
        public GameObject spaceObject;
        public RectTransform eventContent;

        public Sprite[] triangleSprites;

        private bool isOpened;
        private UnitBaseData unitData;

        // Use this for initialization
        void Start()
        {
            SetOpenState(false);
        }

        public void SetUnitData(UnitBaseData unitData)
        {
            this.unitData = unitData;
            this.unitImage.sprite = unitData.unit_img_1;
            this.nameText.text = unitData.unit_name;
        }

        public void AddEventItem(EventItem eventItem)
        {
            eventItem.transform.SetParent(eventContent, false);
            eventItem.transform.SetAsLastSibling();
        }

        public void OnPress()
        {
            SoundManager.PlayPressSE();
            SetOpenState(!isOpened);
        }

        public void SetOpenState(bool open)
        {
            isOpened = open;
            // Index 0 is the closed sprite and index 1 the open one, so the array needs at least
            // two sprites.
            triangleImage.sprite = triangleSprites[isOpened ? 1 : 0];
            eventList.SetActive(isOpened);
            // The spacer is visible only while the list is closed.
            spaceObject.SetActive(!isOpened);
        }
    }
}
