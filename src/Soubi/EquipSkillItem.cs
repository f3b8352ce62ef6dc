/*
 * Shows a skill's name from SkillData.GetName in a text label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soubi
{
    public class EquipSkillItem : MonoBehaviour
    {
        public Text nameText;

        public void Initialize(SkillData skillData)
        {
            nameText.text = skillData.GetName();
        }
    }
}
