/*
 * Asset holding one equipment item's base values, image, sell price, rate text and SkillPattern
 * reference.
 */
using UnityEngine;

public class EquipBaseData : ScriptableObject
{
	public int equip_id;
	public int equip_category;
	public string equip_name;
	public int equip_rank;
	public Sprite img;
	
	public int equip_hp_min;
	public int equip_atk_min;
	
	public SkillPattern skill_pattern;
	public int sell_coin;
	public string rate_text;
}
