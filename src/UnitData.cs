/*
 * Holds one owned unit's progress: its base data, experience, level, three equipment slots, and
 * the stats and skills derived from them. Create or Load fills a fresh instance, and both end in
 * LevelUp. LevelUp recomputes stats and learned skills from the level table and marks the cached
 * skill list stale. GetSkillList rebuilds that cache lazily, and GetHP and GetAtk pass it to
 * SkillManager for multipliers. Mutating calls flag UnitManager to save.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UnitData {

	/// <summary>
	/// Released means skillList was cleared and must be refilled on the next GetSkillList; changed
	/// is a one-shot flag consumed by CheckSkillListChanged.
	/// </summary>
	private bool isSkillListReleased;
	private bool isSkillListChanged;

	public int id { get; private set; }

	public UnitBaseData	baseData { get; private set; }

	public int exp { get; private set; }

	public int lv { get; private set; }

	public int unit_hp { get; private set; }
	
	public int unit_atk { get; private set; }
	
	/// <summary>
	/// Slot index is the EQUIP_CATEGORY value minus one: 0 weapon, 1 armor, 2 accessory.
	/// </summary>
	public EquipData[] equips { get; private set; }
	
	public SkillData[] skills { get; private set; }

	private List<SkillData>	skillList = new List<SkillData>();

	public UnitData() {
		
	}

	public void Create(int id, UnitBaseData baseData) {

		UnitManager.RequireSave();

		this.id = id;

		this.baseData = baseData;

		equips = new EquipData[3];
		
		exp = 0;

		lv = UnitManager.ParameterTable.GetLevel(exp);
		LevelUp();
	}
	
	/// <summary>
	/// Appends six ints in a fixed order, writing 0 for an empty slot; Load reads them back in the
	/// same order.
	/// </summary>
	public void Save(List<int> savedata) {
		savedata.Add(this.id);
		savedata.Add(baseData.unit_id);
		savedata.Add(exp);
		savedata.Add(equips[0] != null ? equips[0].id : 0);
		savedata.Add(equips[1] != null ? equips[1].id : 0);
		savedata.Add(equips[2] != null ? equips[2].id : 0);
	}
	
	/// <summary>
	/// Returns the index just past this unit's six values, so the caller can read the next unit. An
	/// equip id of 0 leaves the slot empty, and each equip found is linked back to this unit.
	/// </summary>
	public int Load(int[] savedata, int startIndex) {

		int index = startIndex;
		
		this.id = savedata[index++];
		int baseDataId = savedata[index++];
		this.exp = savedata[index++];
		int equip0Id = savedata[index++];
		int equip1Id = savedata[index++];
		int equip2Id = savedata[index++];

		this.baseData = UnitManager.GetUnitBaseData(baseDataId);

		this.equips = new EquipData[3];
		this.equips[0] = equip0Id > 0 ? EquipManager.GetEquipData(equip0Id) : null;
		this.equips[1] = equip1Id > 0 ? EquipManager.GetEquipData(equip1Id) : null;
		this.equips[2] = equip2Id > 0 ? EquipManager.GetEquipData(equip2Id) : null;
		
		if (this.equips[0] != null) {
			this.equips[0].SetEquipUnit(this);
		}
		if (this.equips[1] != null) {
			this.equips[1].SetEquipUnit(this);
		}
		if (this.equips[2] != null) {
			this.equips[2].SetEquipUnit(this);
		}

		lv = UnitManager.ParameterTable.GetLevel(exp);
		LevelUp();

		return index;
	}

	/// <summary>
	/// Returns true only when the level changed, and only then recomputes stats and skills.
	/// </summary>
	public bool AddExp(int addExp) {

		UnitManager.RequireSave();

		exp += addExp;
		int beforeLv = lv;

		lv = UnitManager.ParameterTable.GetLevel(exp);

		if (beforeLv != lv) {
			LevelUp();
			return true;
		}

		return false;
	}

	private void LevelUp() {

		// Each stat is the base minimum times the level rate, truncated: a minimum of 120 at rate
		// 1.5 gives 180.
		unit_hp = (int)(baseData.unit_hp_min * UnitManager.ParameterTable.GetHpRate(lv));
		
		unit_atk = (int)(baseData.unit_atk_min * UnitManager.ParameterTable.GetAtkRate(lv));

		// Learned skills are the entries whose learn level is at or below the current level.
		skills = baseData.skill_learn_table.skill_learn_items.Where    (sl => sl.learn_level <= lv)
															 .Select   (sl => new SkillData(sl.skill_base_data, sl.value))
															 .ToArray();

		ReleaseSkillList();
	}

	/// <summary>
	/// When an evolution target exists and its level is reached, the unit becomes that target at
	/// the same level and experience. Returns the names and image for display, or null otherwise.
	/// </summary>
	public EvolutionData CheckEvolution() {

		if (baseData.evo_unit != null && lv >= baseData.evo_level) {

			UnitManager.RequireSave();

			EvolutionData data = new EvolutionData();
			data.prevName = baseData.unit_name;
			data.nextName = baseData.evo_unit.unit_name;
			data.nextImage = baseData.evo_unit.unit_img_2;

			baseData = baseData.evo_unit;

			LevelUp();

			return data;
		}

		return null;
	}

	public int GetHP() {

		int ret = unit_hp;

		ret += equips.Where(equip => equip != null).Sum(equip => equip.GetHP());

		// The base stat plus each equipped item's HP is scaled by the skill magnification and
		// truncated.
		ret = (int)(ret * SkillManager.UnitHPMagnification(GetSkillList(), this));

		return ret;
	}

	public int GetAtk() {

		int ret = unit_atk;
		
		ret += equips.Where(equip => equip != null).Sum(equip => equip.GetAtk());
		
		ret = (int)(ret * SkillManager.UnitAtkMagnification(GetSkillList(), this));

		return ret;
	}

	public int GetNextExp() {

		return UnitManager.ParameterTable.GetNextExp(lv);
	}

	public int GetRemainderExp() {

		return UnitManager.ParameterTable.GetRemainderExp(lv, exp);
	}

	public void SetEquip(EQUIP_CATEGORY category, EquipData equipData) {

		UnitManager.RequireSave();

		int index = 0;

		switch (category) {
		case EQUIP_CATEGORY.WEAPON:
			index = (int)EQUIP_CATEGORY.WEAPON - 1;
			break;
		case EQUIP_CATEGORY.ARMOR:
			index = (int)EQUIP_CATEGORY.ARMOR - 1;
			break;
		case EQUIP_CATEGORY.ACCESSORY:
			index = (int)EQUIP_CATEGORY.ACCESSORY - 1;
			break;
		}

		// The outgoing item is unlinked first so it no longer points at this unit. The AP bonus is
		// recalculated afterwards because equipment skills may have changed.
		if (equips[index] != null) {
			equips[index].SetEquipUnit(null);
		}

		equips[index] = equipData;
		if (equips[index] != null) {
			equips[index].SetEquipUnit(this);
		}

		ReleaseSkillList();

		APManager.SetPlusAP(UnitManager.GetPlusAP());
	}

	public void RemoveAllEquips() {
		
		SetEquip(EQUIP_CATEGORY.WEAPON, null);
		SetEquip(EQUIP_CATEGORY.ARMOR, null);
		SetEquip(EQUIP_CATEGORY.ACCESSORY, null);
	}

	public EquipData GetEquip(EQUIP_CATEGORY category) {

		int index = 0;
		switch (category) {
		case EQUIP_CATEGORY.WEAPON:
			index = (int)EQUIP_CATEGORY.WEAPON - 1;
			break;
		case EQUIP_CATEGORY.ARMOR:
			index = (int)EQUIP_CATEGORY.ARMOR - 1;
			break;
		case EQUIP_CATEGORY.ACCESSORY:
			index = (int)EQUIP_CATEGORY.ACCESSORY - 1;
			break;
		}
		
		return equips[index];
	}

	/// <summary>
	/// Refills lazily, unit skills first and then each equipped item's, and returns the same list
	/// instance every time.
	/// </summary>
	public List<SkillData> GetSkillList() {

		if (isSkillListReleased) {

			skillList.AddRange(skills);
			
			foreach (EquipData equip in equips) {
				if (equip != null) {
					skillList.AddRange(equip.skills);
				}
			}

			isSkillListReleased = false;
		}

		return skillList;
	}

	private void ReleaseSkillList() {

		skillList.Clear();

		isSkillListReleased = true;
		isSkillListChanged = true;
	}

	/// <summary>
	/// Reads and clears the flag, so only the first caller after a change sees true.
	/// </summary>
	public bool CheckSkillListChanged() {

		var ret = isSkillListChanged;

		isSkillListChanged = false;

		return ret;
	}
}

public class EvolutionData {

	public string prevName;
	public string nextName;
	public Sprite nextImage;

	public EvolutionData() {

	}
}
