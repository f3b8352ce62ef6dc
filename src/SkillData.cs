/*
 * One skill instance on an equip or unit: its base data, an effect value and the hex color used to
 * display that value. The value and color come either from a lottery over a value pattern or from
 * a fixed value shown in white, and Save and Load store them as three consecutive ints.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillData
{
    public SkillData(SkillBaseData baseData, SkillValuePattern valuePattern)
    {
        this.baseData = baseData;

        // A single lottery draw supplies both value and color, so they always match.
        SkillValuePattern.SkillValuePatternItem patternItem = valuePattern.Lottery();
        value = patternItem.value;
        color = patternItem.font_color;
    }

    // 低確率のスキルなどの固定値。フォントカラーは通常色にしておく
    public SkillData(SkillBaseData baseData, int value)
    {
        this.baseData = baseData;
        this.value = value;
        this.color = "FFFFFF";
    }

    // 継承先で使用するため保持しておく
    public SkillData() { }
    
    // スキルID
    public SkillBaseData baseData
    {
        get;
        private set;
    }

    // 効果値
    public int value
    {
        get;
        private set;
    }

    // 効果値のフォントカラー
    public string color
    {
        get;
        private set;
    }

    // セーブ用
    public void Save(List<int> savedata)
    {
        savedata.Add(baseData.skill_id);
        savedata.Add(value);
        // The hex color is stored as a number: "FFFFFF" becomes 16777215.
        savedata.Add(System.Convert.ToInt32(color, 16));
    }

    // ロード
    public int Load(int[] savedata, int startIndex)
    {
        int index = startIndex;

        int skill_id = savedata[index++];
        baseData = SkillManager.GetSkillBaseData(skill_id);

        value = savedata[index++];

        int decColor = savedata[index++];
        // Padded to six uppercase hex digits, so 255 comes back as "0000FF".
        color = decColor.ToString("X6");

        // Returns the index just past this skill's three ints, so the caller can read the next
        // record from it.
        return index;
    }

    // スキル名を取得する
    public string GetName()
    {
        // Every "[value]" placeholder in the name becomes the value wrapped in a rich-text color
        // tag.
        return baseData.skill_name.Replace("[value]", "<color=#" + color + ">" + value.ToString() + "</color>");
    }
}
