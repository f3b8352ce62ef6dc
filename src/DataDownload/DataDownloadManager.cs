/*
 * Shows asset bundle download progress on a gauge, and lets the user page through a scroll view
 * with arrow buttons in the meantime. Once ABManager reports it is initialized, it opens the My
 * Page scene. Update polls ABManager every frame, and isWait stops that polling while the retry
 * dialog is open or after the scene load has been issued.
 */
using UnityEngine;
using System.Collections;

namespace DataDownload
{
	public class DataDownloadManager : MonoBehaviour
	{
		public Gauge gauge;

		public FixedScrollRect scrollRect;
		public GameObject left;
		public GameObject right;

		bool isWait;

		public Dialog dialogRetry;

		IEnumerator Start()
		{
			ABManager.Initialize ();

			gauge.Set (0);

			scrollRect.SetItemChangedAction ((_page) => 
				{
					left.SetActive(_page > 0);
					// With three items, page 0 hides the left arrow and page 2 hides the right
					// one.
					right.SetActive(_page < scrollRect.GetItemCount() - 1);
				});

			yield return null;
		
			scrollRect.Initialize ();
		}

		void Update()
		{
			if (isWait)
			{
				return;
			}

			gauge.Set (ABManager.Progress);

			if (ABManager.IsWaitRetry)
			{
				isWait = true;

				dialogRetry.Open ();
			}

			if (ABManager.IsInitialized)
			{
				SceneBase.MainSceneBase.LoadScene ("01_MyPage");
				isWait = true;
			}
		}

		public void OnPressLeft()
		{
			scrollRect.SetCurrentItem (scrollRect.GetCurrentItem () - 1);
		}

		public void OnPressRight()
		{
			scrollRect.SetCurrentItem (scrollRect.GetCurrentItem () + 1);
		}

		public void OnPressRetry()
		{
			dialogRetry.Close ();

			ABManager.Retry ();
			isWait = false;
		}
	}
}
