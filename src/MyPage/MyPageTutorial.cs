/*
 * Runs the My Page tutorial as a hand-stepped iterator. Start runs it to its first yield, and each
 * UI handler calls MoveNext only when waitStatus names the event it expects. The steps show
 * messages from TutorialManager, open dialogKantei, end the tutorial once dialogItem opens, and
 * then wait for presses on the message. After the last step it clears the tutorial flag, may open
 * the notification settings scene, and hides itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MyPage
{
    public class MyPageTutorial : MonoBehaviour
    {
        public CanvasGroup tutorialCanvas;
        public GameObject tutorialMessageWindow;
        public Text tutorialMessageText;
        public GameObject tutorialArrow;
        public GameObject tutorialKanteiButton;
        public Dialog dialogKantei;
        public Dialog dialogItem;
        public Text magicRoupeText;
        public Button dialogCloseButton;

        private IEnumerator tutorialEnumerator;
        private bool isOverlay;
        public bool IsOverlay
        {
            get
            {
                return isOverlay;
            }
        }
        private enum WAIT
        {
            PRESS_KANTEI = 0,
            OPEN_TREASURE,
            CLOSE_DIALOG,
            PRESS
        }
        /// <summary>
        /// Names the event the iterator is waiting for; the handlers compare against it before
        /// advancing.
        /// </summary>
        private WAIT waitStatus;

        void Start()
        {
            tutorialArrow.SetActive(false);
            tutorialKanteiButton.SetActive(false);
            tutorialEnumerator = TutorialEnum();
            // The iterator runs only through MoveNext here, not as a Unity coroutine, so each
            // yield waits for the next matching event rather than a frame.
            tutorialEnumerator.MoveNext();
            dialogItem.AddOpenedAction(OnOpenItemDialog);
            dialogItem.AddCallback(OnCloseItemDialog);
            dialogKantei.AddCallback(OnCloseKanteiDialog);
        }

        IEnumerator TutorialEnum()
        {
            SetTutorialMessage(TutorialManager.NextTutorial());
            tutorialArrow.SetActive(true);
            tutorialKanteiButton.SetActive(true);

            waitStatus = WAIT.PRESS_KANTEI;
            yield return null;

            magicRoupeText.text = "1";

            dialogKantei.Open();
            tutorialArrow.SetActive(false);
            tutorialKanteiButton.SetActive(false);

            SetTutorialMessage(TutorialManager.NextTutorial());

            waitStatus = WAIT.OPEN_TREASURE;
            yield return null;

            // Reached when dialogItem opens.
            TutorialManager.EndTutorial();
            magicRoupeText.text = "0";

            SetTutorialMessage(TutorialManager.NextTutorial());

            waitStatus = WAIT.CLOSE_DIALOG;
            yield return null;

            SetTutorialMessage(TutorialManager.NextTutorial());

            waitStatus = WAIT.PRESS;
            yield return null;

            SetTutorialMessage(TutorialManager.NextTutorial());

            waitStatus = WAIT.PRESS;
            yield return null;

            SetTutorialMessage(TutorialManager.NextTutorial());

            waitStatus = WAIT.PRESS;
            ParameterManager.IsTutorial = false;
            yield return null;

            //通知設定画面
            if (ABManager.IsInitialized)
            {
                //何もしない
            }
            else
            {
				SceneBase.MainSceneBase.LoadScene ("18_NotificationSetting");
            }

            // Once the iterator has finished, further MoveNext calls do nothing.
            gameObject.SetActive(false);
        }

        private void NextTutorial()
        {
            tutorialEnumerator.MoveNext();
        }

        private void SetTutorialMessage(string message)
        {
            tutorialMessageWindow.SetActive(true);
            tutorialCanvas.blocksRaycasts = true;
            tutorialMessageText.text = message;
            isOverlay = true;
        }

        /// <summary>
        /// During a PRESS step a tap advances the tutorial. At any other step it hides the message
        /// and stops blocking raycasts so the buttons underneath can be reached; the message comes
        /// back when the next step calls SetTutorialMessage.
        /// </summary>
        public void OnPress()
        {
            if (waitStatus == WAIT.PRESS)
            {
                NextTutorial();
            }
            else
            {
                // メッセージを消す
                tutorialMessageWindow.SetActive(false);
                tutorialCanvas.blocksRaycasts = false;
                isOverlay = false;
            }
        }

        public void OnPressKantei()
        {
            if (waitStatus != WAIT.PRESS_KANTEI)
            {
                return;
            }

            NextTutorial();
        }

        public void OnCloseKanteiDialog()
        {
            if (waitStatus != WAIT.CLOSE_DIALOG)
            {
                return;
            }

            NextTutorial();
        }

        public void OnOpenItemDialog()
        {
            if (waitStatus != WAIT.OPEN_TREASURE)
            {
                return;
            }

            NextTutorial();
        }

        public void OnCloseItemDialog()
        {
            // Runs on every close of dialogItem, whatever step is active.
            dialogCloseButton.interactable = true;
            return;
        }
    }
}
