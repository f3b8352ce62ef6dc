/*
 * Dialog showing one achievement's title and description text; the caller sets the data and then
 * opens it, as ResultManager does.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Result
{
	public class DialogAchievementDetail : Dialog
	{
		/// <summary>タイトルテキスト</summary>
		public Text titleText;
		/// <summary>テキスト</summary>
		public Text text;

		/// <summary>実績データをセット</summary>
		public void SetAchievementData(AchievementData data)
		{
			titleText.text = data.title;
			text.text = data.text;
		}
	}
}
