/*
 * Drives the in-dungeon tutorial as a coroutine that is stepped by hand. Start runs TutorialEnum
 * up to its first yield. Each later step runs only when a game event method, such as OnWaveStart
 * or OnDropTreasure, or a press matches the current waitStatus. Each step shows the next message
 * from TutorialManager and sets the event it now waits for. A shown message blocks raycasts and
 * sets IsOverlay until OnPress dismisses it. On a PRESS step, the press moves the sequence
 * straight to the next message instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Dungeon
{
	public class DungeonTutorial : MonoBehaviour
	{
		public CanvasGroup tutorialCanvas;
		public GameObject tutorialMessageWindow;
		public Text tutorialMessageText;
		public GameObject tutorialArrow1;
		public GameObject tutorialArrow2;
		public GameObject tutorialHand;

		/// <summary>
		/// Advanced with MoveNext instead of StartCoroutine, so each yield return null pauses until
		/// NextTutorial is called, not for one frame.
		/// </summary>
		IEnumerator tutorialEnumerator;

		/// <summary>
		/// Set by OnOpenTreasure. The OPEN_TREASURE step advances only after both an equipment box
		/// and a potion box have been opened, in either order.
		/// </summary>
		bool openEquipFlag;
		bool openPotionFlag;

		bool isOverlay;
		public bool IsOverlay { get { return isOverlay; } }

		/// <summary>
		/// The event the current tutorial step is waiting for. Event methods ignore calls whose
		/// kind does not match it.
		/// </summary>
		enum WAIT
		{
			WAVE_START,
			DROP_TREASURE,
			OPEN_TREASURE,
			WAVE_END,
			DROP_LOCKED_TREASURE,
			LEVEL_UP,

			PRESS,
		}
		WAIT waitStatus;

		void Start()
		{
			tutorialArrow1.SetActive(false);
			tutorialArrow2.SetActive(false);
			tutorialHand.SetActive(false);

			tutorialEnumerator = TutorialEnum();
			// Runs the first step at once, so the first message is showing and waitStatus is
			// DROP_TREASURE before any event arrives.
			tutorialEnumerator.MoveNext();
		}

		//チュートリアルコルーチン
		IEnumerator TutorialEnum()
		{
			SetTutorialMessage(TutorialManager.NextTutorial());
			waitStatus = WAIT.DROP_TREASURE;

			//ルーン　手槌の初出し
			tutorialArrow2.SetActive(true);
			tutorialHand.SetActive(true);

			yield return null;


			SetTutorialMessage(TutorialManager.NextTutorial());
			waitStatus = WAIT.OPEN_TREASURE;

			//ルーン開封

			yield return null;



			SetTutorialMessage(TutorialManager.NextTutorial());
			waitStatus = WAIT.PRESS;
			//「ほうほう」

			yield return null;



			SetTutorialMessage(TutorialManager.NextTutorial());
			waitStatus = WAIT.WAVE_START;

			yield return null;


			SetTutorialMessage(TutorialManager.NextTutorial());
			waitStatus = WAIT.DROP_LOCKED_TREASURE;
			//ルーン　新宝箱の出現
			tutorialArrow1.SetActive(true);

			yield return null;



			SetTutorialMessage(TutorialManager.NextTutorial());
			waitStatus = WAIT.PRESS;
			//「鍵だね」

			yield return null;


			SetTutorialMessage(TutorialManager.NextTutorial());
			waitStatus = WAIT.PRESS;
			//「鍵回収の仕方を説明する」

			yield return null;


			SetTutorialMessage(TutorialManager.NextTutorial());
			waitStatus = WAIT.WAVE_END;
			//「敵を倒したら成果がもらえる」

			yield return null;



			SetTutorialMessage(TutorialManager.NextTutorial());
			waitStatus = WAIT.LEVEL_UP;
			//「経験値でレベルアップする」

			yield return null;



			// Final step: its message shows, but no yield follows, so later MoveNext calls return
			// false and change nothing, and waitStatus stays LEVEL_UP.
			SetTutorialMessage(TutorialManager.NextTutorial());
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

		/// <summary>
		/// Any press hides the arrows and the hand. On a PRESS step the press moves straight to the
		/// next message and keeps the window open. Otherwise the window closes and input passes
		/// through while the tutorial waits for its game event.
		/// </summary>
		public void OnPress()
		{
			//手＆矢印削除
			tutorialArrow1.SetActive(false);
			tutorialArrow2.SetActive(false);
			tutorialHand.SetActive(false);

			if(waitStatus == WAIT.PRESS) {
				NextTutorial();
			} else {
				tutorialMessageWindow.SetActive(false);
				tutorialCanvas.blocksRaycasts = false;

				isOverlay = false;
			}
		}



		public void OnWaveStart()
		{
			if(waitStatus != WAIT.WAVE_START) return;

			NextTutorial();
		}

		public void OnDropTreasure()
		{
			if(waitStatus != WAIT.DROP_TREASURE) return;

			NextTutorial();
		}

		/// <summary>
		/// isEquip picks which flag to set. A repeated open of the same kind just sets the same
		/// flag again.
		/// </summary>
		public void OnOpenTreasure(bool isEquip)
		{
			if(waitStatus != WAIT.OPEN_TREASURE) return;

			if(isEquip) openEquipFlag = true;
			else openPotionFlag = true;

			if(openEquipFlag && openPotionFlag) NextTutorial();
		}

		public void OnWaveEnd()
		{
			if(waitStatus != WAIT.WAVE_END) return;

			NextTutorial();
		}

		public void OnDropLockedTreasure()
		{
			if(waitStatus != WAIT.DROP_LOCKED_TREASURE) return;

			NextTutorial();
		}

		public void OnLevelUp()
		{
			if(waitStatus != WAIT.LEVEL_UP) return;

			NextTutorial();
		}
	}
}
