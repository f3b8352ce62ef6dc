/*
 * Shows one help entry as pages in a dialog. SetHelpData fills the scroll area with one text item
 * per string in the entry and records the page total. The scroll area calls OnPageChange when the
 * visible page changes, and that updates the page counter and the arrows. Start registers that
 * callback. OnPageChange reads helpData, so SetHelpData must have run before any page change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Help
{
    public class DialogHelp : Dialog
    {
		/// <summary>テキストエリア</summary>
		public FixedScrollRect textArea;
		/// <summary>テキストアイテムプレハブ</summary>
		public DialogHelpText textItemPrefab;
		/// <summary>左矢印</summary>
		public GameObject leftArrow;
		/// <summary>右矢印</summary>
		public GameObject rightArrow;
		/// <summary>現在ページのテキスト</summary>
		public Text currentPageText;
		/// <summary>総ページ数のテキスト</summary>
		public Text maxPageText;

		/// <summary>ヘルプデータ</summary>
		private HelpData helpData;

		/// <summary>初期化</summary>
		protected override void Start()
		{
			base.Start();
			
			textArea.SetItemChangedAction(OnPageChange);
		}
		
        /// <summary>ヘルプデータをセット</summary>
        public void SetHelpData(HelpData helpData)
        {
			this.helpData = helpData;

			// Clears the previous entry's items (passing true), so opening the dialog again with
			// another entry does not add to the old pages.
			textArea.ClearItem(true);
			foreach(var text in helpData.texts)
			{
				var textItem = Instantiate(textItemPrefab);
				textItem.text.text = text;
				textArea.AddItem(textItem.rectTransform);
			}

			// Runs only after every item is added, so the scroll area is set up with the full page
			// set.
			textArea.Initialize();

			// The total shown comes from page_num, not from the number of texts added.
			maxPageText.text = helpData.page_num.ToString();
        }

		/// <summary>ページ変更時</summary>
		public void OnPageChange(int page)
		{
			// page is zero-based, so page 0 shows "1". With page_num 3, page 0 hides the left
			// arrow and page 2 hides the right arrow.
			currentPageText.text = (page + 1).ToString();
			leftArrow.SetActive(page > 0);
			rightArrow.SetActive(page < helpData.page_num - 1);
		}
    }
}
