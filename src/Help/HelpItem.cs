/*
 * One row in the help list. Initialize stores an entry and shows its title, and a press hands that
 * same entry to the HelpManager singleton, which opens the detail dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Help
{
	public class HelpItem : MonoBehaviour
	{
		/// <summary>タイトルテキスト</summary>
		public Text titleText;

		/// <summary>ヘルプデータ</summary>
		private HelpData helpData;

		/// <summary>初期化</summary>
		public void Initialize(HelpData helpData)
		{
			this.helpData = helpData;

			titleText.text = helpData.title;
		}

		/// <summary>ボタン押下時</summary>
		public void OnPress()
		{
			HelpManager.Instance.OnPressHelpItem(helpData);
		}
	}
}
