/*
 * Builds the help list when the scene starts and opens the detail dialog for a chosen entry. Awake
 * publishes the instance before any Start runs, so rows created in Start can reach it through
 * Instance when they are pressed. Start creates one HelpItem per entry from HelpDataManager under
 * helpContent.
 */
using UnityEngine;

namespace Help
{
    public class HelpManager : MonoBehaviour
    {
		/// <summary>シングルトンインスタンス</summary>
		private static HelpManager instance;
		/// <summary>ヘルプアイテムプレハブ</summary>
		public HelpItem helpItemPrefab;
		/// <summary>ヘルプコンテンツ</summary>
		public RectTransform helpContent;
		/// <summary>ヘルプ詳細ダイアログ</summary>
		public DialogHelp dialogHelp;

		/// <summary>シングルトンインスタンス</summary>
		public static HelpManager Instance { get { return instance; } }

		/// <summary>初期化</summary>
		void Awake()
		{
			instance = this;
		}

		// Use this for initialization
		void Start ()
		{
			var helpDatas = HelpDataManager.GetHelpDataList();
			foreach(var helpData in helpDatas)
			{
				var helpItem = Instantiate(helpItemPrefab);
				// Passing false keeps the prefab's local layout under the content instead of
				// keeping its world position.
				helpItem.transform.SetParent(helpContent, false);
				helpItem.Initialize(helpData);
			}
		}

		/// <summary>ヘルプ詳細表示</summary>
		public void OnPressHelpItem(HelpData helpData)
		{
			// The data is set before Open, so the dialog opens with its pages already built.
			dialogHelp.SetHelpData(helpData);
			dialogHelp.Open();
		}
    }
}
