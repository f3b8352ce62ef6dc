/*
 * Builds three tabbed lists of opened dungeon sets: story, character and challenge. Each list
 * shows new sets first, then sorts by descending set number. The first press on an entry selects
 * it and moves that category's description board directly below it. A second press on the same
 * entry checks the equip and treasure limits. If either is over, an attention dialog opens;
 * otherwise the set is recorded and the event or loading scene loads. Entries reach this manager
 * through the static Instance set in Awake, and currentItems holds the selection for each
 * category.
 */
namespace DungeonChoose
{
    using System.Linq;
    using UnityEngine;
    using jp.co.lanvivia.melvazo.ad;

    public class DungeonChooseManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake so that entries can call OnPressItem without holding a reference.
        /// </summary>
        public static DungeonChooseManager Instance;
        public GameObject storyObject;
        public Transform storyContent;
        public DungeonChooseItem storyItemPrefab;
        public DungeonChooseBoard storyBoard;
        public GameObject characterObject;
        public Transform characterContent;
        public DungeonChooseItem characterItemPrefab;
        public DungeonChooseBoard characterBoard;
        public GameObject challengeObject;
        public Transform challengeContent;
        public DungeonChooseItem challengeItemPrefab;
        public DungeonChooseBoard challengeBoard;
        public DialogAttention dialogAttentionEquip;
        public DialogAttention dialogAttentionTreasure;

        [SerializeField] NativeAd m_NativeAdScript;

        /// <summary>
        /// Indexed directly by category (1 to 3), so slot 0 is unused and the array needs four
        /// slots.
        /// </summary>
        private DungeonChooseItem[] currentItems = new DungeonChooseItem[4];

        // Use this for initialization
        void Awake()
        {
            Instance = this;
        }

        // Use this for initialization
        void Start()
        {
            DungeonSetList setList = DungeonHeaderManager.GetDungeonSetList();
            // Where is deferred, so openedSets is evaluated again, with IsOpened called again, for
            // each of the three category queries below.
            var openedSets = setList.dungeon_set_list.Where(l => DungeonHeaderManager.IsOpened(l));
            
            // Sorting example: set 3 marked new, and sets 5 and 4 not new, come out as 3, 5, 4.
            var storyList = openedSets.Where(l => l.dungeon_set_category == 1).OrderBy(l => DungeonHeaderManager.IsDungeonSetNew(l) ? 0 : 1).ThenByDescending(l => l.main_header.dungeon_set);
            foreach (var dungeonSet in storyList)
            {
                var item = Instantiate(storyItemPrefab);
                // Passing false keeps the prefab's local layout instead of its world position.
                item.transform.SetParent(storyContent, false);
                item.Initialize(1, dungeonSet);
            }
            // The board stays hidden until an entry in this category is selected.
            storyBoard.gameObject.SetActive(false);

            var charaList = openedSets.Where(l => l.dungeon_set_category == 2).OrderBy(l => DungeonHeaderManager.IsDungeonSetNew(l) ? 0 : 1).ThenByDescending(l => l.main_header.dungeon_set);
            foreach (var dungeonSet in charaList)
            {
                var item = Instantiate(characterItemPrefab);
                item.transform.SetParent(characterContent, false);
                item.Initialize(2, dungeonSet);
            }
            characterBoard.gameObject.SetActive(false);

            var challList = openedSets.Where(l => l.dungeon_set_category == 3).OrderBy(l => DungeonHeaderManager.IsDungeonSetNew(l) ? 0 : 1).ThenByDescending(l => l.main_header.dungeon_set);
            foreach (var dungeonSet in challList)
            {
                var item = Instantiate(challengeItemPrefab);
                item.transform.SetParent(challengeContent, false);
                item.Initialize(3, dungeonSet);
            }
            this.challengeBoard.gameObject.SetActive(false);

            // The story tab is visible first, the same state OnPressStory sets.
            storyObject.SetActive(true);
            characterObject.SetActive(false);
            challengeObject.SetActive(false);

            if (this.m_NativeAdScript.gameObject.activeInHierarchy)
            {
                // The spot id is set before CreateNativeAd, and only when the ad component is the
                // iMobile implementation.
                if (this.m_NativeAdScript is iMobileNativeAdScript) { (this.m_NativeAdScript as iMobileNativeAdScript).SpotId = AdManagerScript.Instance.imobileAdInfo.dungeonSelectSpot; }
                this.m_NativeAdScript.CreateNativeAd();
            }

            // Cleared so that an event scene loaded from here reads the current dungeon header
            // rather than a gallery header, because EventManager.Start branches on this flag.
            ParameterManager.FromEventZukan = false;
        }

        public void OnPressItem(DungeonChooseItem item, DungeonSet dungeonSet)
        {
            SoundManager.PlayPressSE();
            // A press on the entry already selected in its category confirms it. Any other press
            // only selects.
            if (this.currentItems[item.Category] == item)
            {
                // The equip limit is checked before the treasure limit, so at most one attention
                // dialog opens.
                if (EquipManager.IsOverEquipNum())
                {
                    this.dialogAttentionEquip.SetCount(EquipManager.GetEquipCount(), EquipManager.GetMaxEquipCount());
                    this.dialogAttentionEquip.Open();
                }
                else if (EquipManager.IsOverTreasureNum())
                {
                    this.dialogAttentionTreasure.SetCount(EquipManager.GetTreasureCount(), EquipManager.GetMaxTreasureCount());
                    this.dialogAttentionTreasure.Open();
                }
                else
                {
                    // Set first, because the new check and the header lookup below both read the
                    // current set.
                    DungeonHeaderManager.SetCurrentDungeonSet(dungeonSet);
                    // Only a new set whose current header has event data goes to the event scene.
                    // A set that is not new, or has no event data, goes to loading.
                    if (DungeonHeaderManager.IsDungeonSetNew(DungeonHeaderManager.GetCurrentDungeonSet()))
                    {
                        if (DungeonHeaderManager.GetCurrentDungeonHeader().event_data != null)
                        {
                            SceneBase.MainSceneBase.LoadScene("14_Event");

                        }
                        else
                        {
                            SceneBase.MainSceneBase.LoadScene("08_Loading");

                        }
                    }
                    else
                    {
                        SceneBase.MainSceneBase.LoadScene("08_Loading");
                    }
                }
            }
            else
            {
                // Selections are kept per category, so selecting here leaves the other tabs'
                // selections unchanged.
                currentItems[item.Category] = item;
                DungeonChooseBoard board = GetCategoryBoard(item.Category);
                board.gameObject.SetActive(true);
                board.SetText(item.DungeonSet.main_header.text);
                // Moving the board to the end first takes it out of the order before the entry's
                // index is read. Example: board at 1, entry at 3, so the entry becomes 2 and the
                // board lands at 3, right below it.
                board.transform.SetAsLastSibling();
                board.transform.SetSiblingIndex(item.transform.GetSiblingIndex() + 1);
            }

        }
        /// <summary>
        /// Maps categories 1, 2 and 3 to their boards; any other value gives null.
        /// </summary>
        private DungeonChooseBoard GetCategoryBoard(int category)
        {
            switch (category)
            {
                case 1:
                    return storyBoard;
                case 2:
                    return characterBoard;
                case 3:
                    return challengeBoard;
            }
            return null;
        }

        /// <summary>
        /// Each tab handler shows one list and hides the other two.
        /// </summary>
        public void OnPressStory()
        {
            SoundManager.PlayPressSE();
            storyObject.SetActive(true);
            characterObject.SetActive(false);
            challengeObject.SetActive(false);
        }
        public void OnPressCharacter()
        {
            SoundManager.PlayPressSE();
            storyObject.SetActive(false);
            characterObject.SetActive(true);
            challengeObject.SetActive(false);
        }
        public void OnPressChallenge()
        {
            SoundManager.PlayPressSE();
            storyObject.SetActive(false);
            characterObject.SetActive(false);
            challengeObject.SetActive(true);
        }
        public void OnPressAttentionEquip()
        {
            SoundManager.PlayPressSE();
            // The equip attention leads to the equipment list through a full scene load.
            SceneBase.MainSceneBase.LoadScene("17_SoubiList");
        }
        public void OnPressAttentionTreasure()
        {
            this.dialogAttentionTreasure.Close();
            // The treasure dialog is closed, then the Kantei scene is added on top. KanteiManager
            // unloads that scene when its own dialog closes.
            SceneManager.AddScene("12_Kantei");
        }
    }
}
