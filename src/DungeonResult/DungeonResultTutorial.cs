/*
 * Tutorial overlay for the result screen. Start shows the next TutorialManager message with input
 * blocked, and a press hides it again. waitStatus is never set to PRESS here, so OnPress always
 * takes the dismiss branch.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace DungeonResult
{
	public class DungeonResultTutorial : MonoBehaviour
	{
		public CanvasGroup tutorialCanvas;
		public GameObject tutorialMessageWindow;
		public Text tutorialMessageText;

		IEnumerator tutorialEnumerator;

		enum WAIT
		{
			PRESS,

			NONE,
		}
		WAIT waitStatus = WAIT.NONE;

		bool isOverlay;
		public bool IsOverlay { get { return isOverlay; } }

		void Start()
		{
			// Advanced by hand: MoveNext runs up to the single yield, so the message shows at
			// once, and the enumerator has no later steps.
			tutorialEnumerator = TutorialEnum();
			tutorialEnumerator.MoveNext();
		}

		//チュートリアルコルーチン
		IEnumerator TutorialEnum()
		{


			SetTutorialMessage(TutorialManager.NextTutorial());

			yield return null;

		}

		void NextTutorial()
		{
			tutorialEnumerator.MoveNext();
		}


		void SetTutorialMessage(string message)
		{
			tutorialMessageWindow.SetActive(true);
			tutorialCanvas.blocksRaycasts = true;
			tutorialMessageText.text = message;

			isOverlay = true;
		}

		public void OnPress()
		{
			if(waitStatus == WAIT.PRESS) {
				NextTutorial();
			} else {
				tutorialMessageWindow.SetActive(false);
				tutorialCanvas.blocksRaycasts = false;

				isOverlay = false;
			}
		}
	}
}
