/*
 * Gallery entry for one dungeon header. A press sets the flag and header that EventManager.Start
 * reads, then loads the event scene.
 */
namespace EventZukan
{
    using UnityEngine;
    using UnityEngine.UI;

    public class EventItem : MonoBehaviour
    {
        public Text titleText;

        private DungeonHeader dungeonHeader;

        public void SetDungeonHeader(DungeonHeader dungeonHeader)
        {
            this.dungeonHeader = dungeonHeader;
            this.titleText.text = dungeonHeader.dungeon_name;
        }

        public void OnPress()
        {
            SoundManager.PlayPressSE();

            ParameterManager.FromEventZukan = true;
            ParameterManager.EventZukanHeader = this.dungeonHeader;
            SceneBase.MainSceneBase.LoadScene("14_Event");
        }
    }
}
