/*
 * Plays an event script, a list of commands run in order from a stored index. TITLE, GR, BGM and
 * SE take effect at once and the loop continues. MES shows text and pauses until the next press.
 * EOF, or running past the end of the list, finishes the event. Finishing goes back to the event
 * gallery when the event came from there. Otherwise it advances to the next dungeon header and
 * loads the event, dungeon, loading or result scene.
 */
namespace Event
{
	using UnityEngine;
	using UnityEngine.UI;

	public class EventManager : MonoBehaviour
	{
        public Image titleImage;
        public Image grImage;
        public Text mesText;

        private EventData eventData;

        /// <summary>
        /// Index of the next command to run; it persists between presses so playback resumes where
        /// it paused.
        /// </summary>
        private int currentCommandId;

        // Use this for initialization
        void Start()
        {
            if (ParameterManager.FromEventZukan)
            {
                Initialize(ParameterManager.EventZukanHeader.event_data);
            }
            else
            {
                Initialize(DungeonHeaderManager.GetCurrentDungeonHeader().event_data);
            }
        }

        public void Initialize(EventData eventData)
        {
            this.eventData = eventData;
            this.currentCommandId = 0;
            Command();
        }

        private void Command()
        {
            bool skip = false;

            // Trace for [BGM, MES, MES, EOF]: the first call runs 0 and 1, then stops with the
            // index at 2. The next press shows 2. The press after that reaches EOF.
            while (!skip)
            {
                // Reaching the end of the array acts like EOF.
                if (currentCommandId >= eventData.event_data_items.Length)
                {
                    OnEventFinish();
                    return;
                }

                var data = eventData.event_data_items[currentCommandId];
                switch (data.command)
                {
                    case EventData.COMMAND.TITLE:
                        titleImage.sprite = data.image;
                        titleImage.SetNativeSize();
                        break;
                    case EventData.COMMAND.GR:
                        // GR loads its sprite by name from the asset bundles, while TITLE uses the
                        // sprite stored in the data.
                        grImage.sprite = ABManager.GetAssetFromAssetBundles<Sprite>(data.text);
                        break;
                    case EventData.COMMAND.MES:
                        mesText.text = data.text;
                        skip = true;
                        break;
                    case EventData.COMMAND.BGM:
                        SoundManager.PlayBGM(data.sound);
                        break;
                    case EventData.COMMAND.SE:
                        SoundManager.PlaySE(data.sound);
                        break;
                    case EventData.COMMAND.EOF:
                        OnEventFinish();
                        return;
                }

                // Also runs after MES, so the next press starts at the following command.
                currentCommandId++;
            }
        }

        private void OnEventFinish()
        {
            if (ParameterManager.FromEventZukan)
            {
                SceneBase.MainSceneBase.LoadScene("16_EventZukan");
            }
            else
            {
                // When Next reports another header, that header's event data, and then the
                // tutorial flag, decide the next scene. When it reports none, the result scene
                // loads.
                if (DungeonHeaderManager.Next())
                {
                    if (DungeonHeaderManager.GetCurrentDungeonHeader().event_data != null)
                    {
                        SceneBase.MainSceneBase.LoadScene("14_Event", true);

                    }
                    else
                    {
                        if (ParameterManager.IsTutorial)
                        {
                            SceneBase.MainSceneBase.LoadScene("02_Dungeon");

                        }
                        else
                        {
                            SceneBase.MainSceneBase.LoadScene("08_Loading");

                        }
                    }
                }
                else
                {
                    SceneBase.MainSceneBase.LoadScene("03_DungeonResult");
                }
            }

        }

        public void OnPressNext()
        {
            SoundManager.PlayPressSE();
            Command();
        }

        /// <summary>
        /// Skipping finishes at once, so the remaining commands, sounds included, never run.
        /// </summary>
        public void OnPressSkip()
        {
            SoundManager.PlayPressSE();
            OnEventFinish();
        }
    }
}
