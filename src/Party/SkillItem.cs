/*
 * One skill row: shows the skill name and an unlock-level label. The label is shown only while
 * learn_level is above the unit's level, so learn_level 10 at level 10 hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Party
{
	public class SkillItem : MonoBehaviour
	{
		/// <summary>スキル名</summary>
		public Text nameText;
		/// <summary>レベル</summary>
		public Text levelText;

		/// <summary>初期化</summary>
		public void Initialize(SkillLearnTable.SkillLearnItem skillData, int lv)
		{
			nameText.text = skillData.GetName();
			levelText.text = "Lv." + skillData.learn_level + "で解放";
			levelText.gameObject.SetActive(skillData.learn_level > lv);
		}
	}
}
