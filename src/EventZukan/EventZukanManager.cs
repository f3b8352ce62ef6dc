/*
 * Builds the event gallery from cleared dungeon sets. For story sets, every header of category 4
 * gets an entry directly in the main list. Character sets are grouped by unit category, and each
 * group gets one collapsible unit entry. That entry holds event entries for the category 4 headers
 * of every set in the group. An interstitial ad is requested on entering.
 */
namespace EventZukan
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using jp.co.lanvivia.melvazo.ad;

    public class EventZukanManager : MonoBehaviour
    {
        private static EventZukanManager instance = null;

        public static EventZukanManager Instance { get { return instance; } }
        public EventItem eventItemPrefab;
        public UnitEventListItem unitEventListPrefab;

        public RectTransform mainContent;
        public RectTransform unitContent;

        /// <summary>
        /// Story entries and unit groups are kept here. Event entries placed inside unit groups are
        /// not added to either list.
        /// </summary>
        private List<EventItem> mainEventItemList = new List<EventItem>();
        private List<UnitEventListItem> unitEventItemList = new List<UnitEventListItem>();

        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            Reload();
            // The ad result is ignored by the empty callback.
            AdManagerScript.Instance.ShowInterstitial((bool _result) => {}, string.Empty, true);
        }

        public void Reload()
        {
            DungeonSet[] dungeonSets = DungeonHeaderManager.GetClearedDungeonSets();

            IEnumerable<DungeonSet> storySets = dungeonSets.Where(d => d.dungeon_set_category == 1);
            foreach (var set in storySets)
            {
                IEnumerable<DungeonHeader> headers = set.dungeon_header_list.Where(d => d.dungeon_category == 4);
                foreach (var header in headers)
                {
                    EventItem clone = Instantiate(eventItemPrefab);
 
                    clone.transform.SetParent(mainContent, false);
                    clone.SetDungeonHeader(header);
                    clone.transform.SetAsLastSibling();

                    mainEventItemList.Add(clone);
                }
            }

            IEnumerable<DungeonSet> characterSets = dungeonSets.Where(d => d.dungeon_set_category == 2);
            // Example: two character sets with the same unit category produce one unit entry that
            // contains both sets' events.
            IEnumerable<IGrouping<int, DungeonSet>> groupingSets = characterSets.GroupBy(d => d.unit_data.unit_category);
            foreach (var sets in groupingSets)
            {
                // The first set in the group supplies the icon and name for the whole group.
                UnitBaseData unitData = sets.First().unit_data;

                UnitEventListItem item = Instantiate(unitEventListPrefab);
                item.transform.SetParent(unitContent, false);
                item.SetUnitData(unitData);
                item.transform.SetAsLastSibling();

                this.unitEventItemList.Add(item);

                foreach (var set in sets)
                {
                    IEnumerable<DungeonHeader> headers = set.dungeon_header_list.Where(d => d.dungeon_category == 4);
                    foreach (var header in headers)
                    {
                        EventItem clone = Instantiate(eventItemPrefab);
 
                        // The entry is parented under the unit's event content before its header
                        // is set.
                        item.AddEventItem(clone);
                        clone.SetDungeonHeader(header);
                        clone.transform.SetAsLastSibling();
                    }
                }
            }
        }
    }
}
