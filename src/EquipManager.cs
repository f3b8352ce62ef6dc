/*
 * Holds the player's equipment inventory, the locked treasures that have not been opened yet, the
 * magic loupe count, the history of equipment ids ever obtained, and a review-shown flag. Items
 * and treasures are packed into flat int lists, with each record writing its own fields in order,
 * and are stored in PlayerPrefs next to a record count. Load reads exactly that many
 * variable-length records back in sequence. Nearly every mutating call saves everything
 * immediately. Opening a locked treasure moves its already-rolled EquipData into the inventory
 * under a fresh id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// One piece of owned or pending equipment. Its stats are derived from base data and the level, and
/// its skills are rolled when it is created.
/// </summary>
public class EquipData {
	public int id { get; private set; }
	public EquipBaseData baseData { get; private set; }
	public int lv { get; private set; }
	public int equip_hp { get; private set; }
	public int equip_atk { get; private set; }
	public UnitData equipUnit { get; private set; }
	public SkillData[] skills { get; private set; }


	/// <summary>
	/// Stats are the base minimum times the level rate, truncated by the int cast: a minimum of 100
	/// with a rate of 1.234 gives 123. Skills are drawn once here and are never redrawn afterwards.
	/// </summary>
	public void Create(int id, EquipBaseData baseData, int lv) {
		this.id = id;

		this.baseData = baseData;

		this.lv = lv;
		this.equip_hp = (int)(baseData.equip_hp_min * EquipManager.ParameterTable.GetHpRate(lv));
		this.equip_atk = (int)(baseData.equip_atk_min * EquipManager.ParameterTable.GetAtkRate(lv));
		this.skills = baseData.skill_pattern.LotterySkills(baseData.equip_rank);
	}

	/// <summary>
	/// Record layout: id, base equip_id, level, skill count, then each skill's own data. HP and
	/// attack are not stored; Load derives them again from the current base data and parameter
	/// table.
	/// </summary>
	public void Save(List<int> savedata) {
		savedata.Add(id);
		savedata.Add(baseData.equip_id);
		savedata.Add(lv);
		savedata.Add(skills.Length);
		foreach (SkillData skill in skills) {
			skill.Save(savedata);
		}
	}

	/// <summary>
	/// Reads the record starting at startIndex and returns the index just past it, so the caller
	/// can chain records. Each skill consumes however many ints its own Load reads.
	/// </summary>
	public int Load(int[] savedata, int startIndex) {
		int offset = startIndex;
		id = savedata[offset++];

		int equip_id = savedata[offset++];
		baseData = EquipManager.GetEquipBaseData(equip_id);

		lv = savedata[offset++];
		equip_hp = (int)(baseData.equip_hp_min * EquipManager.ParameterTable.GetHpRate(lv));
		equip_atk = (int)(baseData.equip_atk_min * EquipManager.ParameterTable.GetAtkRate(lv));
		int count = savedata[offset++];
		this.skills = new SkillData[count];
		for(int i = 0; i < count; ++i) {
			skills[i] = new SkillData();
			offset = skills[i].Load(savedata, offset);
		}
		return offset;
	}

	public int GetHP() {
		return equip_hp;
	}
	public int GetAtk() {
		return equip_atk;
	}
	
	public void SetEquipUnit(UnitData unitData) {
		equipUnit = unitData;
	}
	
	public void SetID(int id) {
		this.id = id;
	}
	
	public int GetSellCoin() {
		// The base sell price is scaled by a factor that the skills supply, then truncated to an
		// int.
		return (int)(baseData.sell_coin * SkillManager.SellCoinMagnification(skills));
	}
}

/// <summary>
/// An unopened drop whose equipment is fully rolled when it is created. It also records when it was
/// obtained, which dungeon it came from, and whether the player has seen it.
/// </summary>
public class LockedTreasure {
	public int id { get; private set; }
	
	public EquipData equipData { get; private set; }
	public DateTime dateTime{ get; private set; }
	public int dungeonID { get; private set; }
	
	public bool isNew { get; private set; }
	
	public void Create(int id, EquipBaseData baseData, int lv, int dungeonID) {
		this.id = id;
		this.dungeonID = dungeonID;
		
		this.equipData = new EquipData();
		// The equipment gets id -1 until it is opened, at which point EquipManager assigns it an
		// inventory id.
		this.equipData.Create(-1, baseData, lv);
		
		this.dateTime = DateTime.UtcNow;
		this.isNew = true;
	}

	public void Save(List<int> savedata) {
		savedata.Add(id);
		equipData.Save(savedata);
		// The 64-bit value from DateTime.ToBinary is split into a low and a high 32-bit int,
		// because the save format only holds ints.
		long	timeLong = dateTime.ToBinary();
		savedata.Add((int)timeLong);
		savedata.Add((int)(timeLong >> 32));
		savedata.Add(dungeonID);
		savedata.Add(isNew ? 1 : 0);
	}

	public int Load(int[] savedata, int startIndex) {
		int offset = startIndex;
		id = savedata[offset++];
		this.equipData = new EquipData();
		offset = equipData.Load(savedata, offset);
		// The mask undoes sign extension: a stored low word of -1 has to become 4294967295 before
		// the high word is added, otherwise the rebuilt value would be off by 2^32.
		long timeLow = savedata[offset++] & 0xFFFFFFFFL;
		long timeHigh = ((long)savedata[offset++]) << 32;
		dateTime = DateTime.FromBinary(timeLow + timeHigh);
		dungeonID = savedata[offset++];
		this.isNew = savedata[offset++] != 0;
		return offset;
	}
	
	public void SetID(int id) {
		this.id = id;
	}
	
	public void RemoveNewFlag() {
		this.isNew = false;
	}
}

public class EquipManager : MonoBehaviour {
	private static EquipManager instance;
    public EquipList equipBaseDataList;
	public EquipParameterTable parameterTable;
	
	private List<EquipData> equipDataList = new List<EquipData>();
	private List<LockedTreasure> lockedTreasureList = new List<LockedTreasure>();
	/// <summary>
	/// Current loupe count, capped at maxMagicLoupeNum by IncreaseMagicLoupe.
	/// </summary>
	private int magicLoupe;
	/// <summary>
	/// Base equip_ids the player has ever obtained, each recorded once, whether or not the item is
	/// still owned.
	/// </summary>
	private List<int> equipHistory = new List<int>();
	private bool showedRareDropReview;
	
	public int initialMagicLoupeNum;

	public int maxEquipNum = 500;
	public int maxTreasureNum = 50;
	public int maxMagicLoupeNum = 99;
	
	public float showDialogMagicLoupeRate = 0.5f;
	
	
	public static EquipManager Instance {
		get {
			return instance;
		}
	}
	
	public static EquipParameterTable ParameterTable {
		get {
			return instance.parameterTable;
		}
	}
	
	public static int MagicLoupe {
		get {
			return instance.magicLoupe;
		}
	}
	
	public static bool ShowedRareDropReview {
		get {
			return instance.showedRareDropReview;
		}	
	}

	private void Awake() {
		instance = this;
	}

	
	/// <summary>
	/// The counts are stored separately because records differ in length depending on their skill
	/// counts, and Load has no other way to know how many to read. The int list is reused for the
	/// treasures after Clear.
	/// </summary>
	public static void Save() {
		List<int> savedata = new List<int>();

		instance.equipDataList.ForEach(data => {
			data.Save(savedata);

		});

		PlayerPrefs.SetString("EQUIP_DATA", Utility.ToBase64String(savedata.ToArray()));
		PlayerPrefs.SetInt("EQUIP_NUM", instance.equipDataList.Count);

		savedata.Clear();
		instance.lockedTreasureList.ForEach(data => {
			data.Save(savedata);
		});

		PlayerPrefs.SetString("LOCKED_TREASURE_DATA", Utility.ToBase64String(savedata.ToArray()));
		PlayerPrefs.SetInt("LOCKED_TREASURE_NUM", instance.lockedTreasureList.Count);

		PlayerPrefs.SetInt("MAGIC_LOUPE", instance.magicLoupe);
		PlayerPrefs.SetString("EQUIP_HISTORY", Utility.ToBase64String(instance.equipHistory.ToArray()));
		PlayerPrefs.SetInt("RARE_DROP_REVIEW", instance.showedRareDropReview ? 1 : 0);
	}

	public static void Load() {
		int Equipnum = PlayerPrefs.GetInt("EQUIP_NUM", 0);
		// With a count of zero the data string is never decoded, so an empty inventory needs no
		// stored blob.
		if (Equipnum > 0) {
			string str = PlayerPrefs.GetString("EQUIP_DATA", String.Empty);
			int[] Equipsavedata = Utility.ToIntArrayFromBase64String(str);
			int offset = 0;
			for (int i = 0; i < Equipnum; ++i) {
				EquipData data = new EquipData();
				offset = data.Load(Equipsavedata, offset);
				instance.equipDataList.Add(data);
			}
		}

		int lockedTreasureNum = PlayerPrefs.GetInt("LOCKED_TREASURE_NUM", 0);
		if (lockedTreasureNum > 0) {
			string str = PlayerPrefs.GetString("LOCKED_TREASURE_DATA", String.Empty);
			int[] lockedsaveData = Utility.ToIntArrayFromBase64String(str);
			int offset = 0;
			for (int i = 0; i < lockedTreasureNum; ++i) {
				LockedTreasure data = new LockedTreasure();
				offset = data.Load(lockedsaveData, offset);
				instance.lockedTreasureList.Add(data);
			}
		}

		// Before anything has been saved, the player starts with initialMagicLoupeNum.
		instance.magicLoupe = PlayerPrefs.GetInt("MAGIC_LOUPE", instance.initialMagicLoupeNum);
		
		string equipHistory = PlayerPrefs.GetString("EQUIP_HISTORY", string.Empty);
		int[] historySaveData = Utility.ToIntArrayFromBase64String(equipHistory);
		instance.equipHistory.AddRange(historySaveData);
		
		instance.showedRareDropReview = PlayerPrefs.GetInt("RARE_DROP_REVIEW", 0) != 0;
	}
	
	public static EquipData CreateEquipData(EquipBaseData equipBaseData, int lv) {
		EquipData data = new EquipData();
		data.Create(-1, equipBaseData, lv);

		return data;
	}
	
	/// <summary>
	/// Each item asks GetNextID after the previous one has been added, so ids run on in sequence:
	/// with a current maximum of 7, three items get 8, 9 and 10. Everything is saved once, after
	/// all items are added.
	/// </summary>
	public static void AddEquipDatas(List<EquipData> addList) {
		addList.ForEach(data => {
			data.SetID(GetNextID());
			instance.equipDataList.Add(data);
			
			if (!IsAddedHistory(data.baseData.equip_id)) {
				instance.equipHistory.Add(data.baseData.equip_id);
			}
		});
		
		Save();
	}
	
	/// <summary>
	/// Filter options other than the three categories keep every item. Sorts run from highest to
	/// lowest, and OrderByDescending is stable, so ties keep inventory order; unknown sort types
	/// keep inventory order as well.
	/// </summary>
	public static EquipData[] GetEquipList(EQUIP_FILTER_TYPE filterType, EQUIP_SORT_TYPE sortType) {
		IEnumerable<EquipData> filtered;
		switch (filterType) {
		case EQUIP_FILTER_TYPE.WEAPON:
			filtered = instance.equipDataList.Where(data => data.baseData.equip_category == (int)EQUIP_CATEGORY.WEAPON);
			break;
		case EQUIP_FILTER_TYPE.ARMOR:
			filtered = instance.equipDataList.Where(data => data.baseData.equip_category == (int)EQUIP_CATEGORY.ARMOR);
			break;
		case EQUIP_FILTER_TYPE.ACCESSORY:
			filtered = instance.equipDataList.Where(data => data.baseData.equip_category == (int)EQUIP_CATEGORY.ACCESSORY);
			break;
		default:
			filtered = instance.equipDataList.AsEnumerable();
			break;
		}

		switch (sortType) {
		case EQUIP_SORT_TYPE.ID:
			return filtered.OrderByDescending(data => data.id).ToArray();
		case EQUIP_SORT_TYPE.RANK:
			return filtered.OrderByDescending(data => data.baseData.equip_rank).ToArray();
		case EQUIP_SORT_TYPE.ATK:
			return filtered.OrderByDescending(data => data.GetAtk()).ToArray();
		case EQUIP_SORT_TYPE.HP:
			return filtered.OrderByDescending(data => data.GetHP()).ToArray();
		default:
			return filtered.ToArray();
		}
	}
	
	public static EquipData GetRecomendedEquip(EQUIP_CATEGORY category) {
		// Picks, among unequipped items of the category, the one with the largest attack plus HP,
		// or returns null when there is none.
		return instance.equipDataList.Where(data => data.equipUnit == null).Where(data => data.baseData.equip_category == (int)category).OrderByDescending(data => data.GetAtk() + data.GetHP()).FirstOrDefault();
	}
	
	public static int GetNextID() {
		// The new id is the current maximum plus one, not the count: ids 1, 2 and 5 give 6.
		return instance.equipDataList.Count == 0 ? 1 : instance.equipDataList.Max(data => data.id) + 1;
	}
	
	public static EquipData GetEquipData(int id) {
		return instance.equipDataList.FirstOrDefault(data => data.id == id);
	}
	
	public static EquipBaseData GetEquipBaseData(int id) {
		return instance.equipBaseDataList.GetEquipData(id);
	}
	
	public static EquipBaseData[] GetEquipBaseDataList() {
		return instance.equipBaseDataList.equip_list;
	}
	
	public static void RemoveEquipData(int id) {
		RemoveEquipData(GetEquipData(id));
	}
	
	/// <summary>
	/// The item is unequipped from its owner before it leaves the list, so the unit is not left
	/// holding it; a null item is ignored.
	/// </summary>
	public static void RemoveEquipData(EquipData data) {
		if (data != null) {
			if (data.equipUnit != null) {
				data.equipUnit.SetEquip((EQUIP_CATEGORY)data.baseData.equip_category, null);
			}
			instance.equipDataList.Remove(data);
			Save();
		}
	}
	
	public static LockedTreasure CreateLockedTreasure(EquipBaseData equipBaseData, int lv, int dungeonID) {
		LockedTreasure data = new LockedTreasure();
		data.Create(-1, equipBaseData, lv, dungeonID);

		return data;
	}

	public static void AddLockedTreasures(List<LockedTreasure> addList) {
		addList.ForEach(data => {
			data.SetID(GetNextTreasureID());
			instance.lockedTreasureList.Add(data);
		});
		
		Save();		
	}
	
	public static LockedTreasure[] GetLockedTreasureList() {
		return instance.lockedTreasureList.OrderByDescending(data => data.id).ToArray();
	}
	
	public static int GetLockedTreasureCount() {
		return instance.lockedTreasureList.Count;
	}
	
	public static int GetNextTreasureID() {
		return instance.lockedTreasureList.Count == 0 ? 1 : instance.lockedTreasureList.Max(data => data.id) + 1;
	}
	
	public static LockedTreasure GetLockedTreasure(int id) {
		return instance.lockedTreasureList.FirstOrDefault(data => data.id == id);
	}
	
	public static void RemoveLockedTreasure(int id) {
		RemoveLockedTreasure(GetLockedTreasure(id));
	}
	
	public static void RemoveLockedTreasure(LockedTreasure lockedTreasure) {
		if (lockedTreasure != null) {
			instance.lockedTreasureList.Remove(lockedTreasure);
			Save();
		}
	}
	
	public static EquipData OpenLockedTreasure(int id) {
		return OpenLockedTreasure(GetLockedTreasure(id));
	}
	
	/// <summary>
	/// The treasure's own EquipData object moves into the inventory with a new id and goes into the
	/// history. Removing the treasure then triggers the save, which covers both changes. A null
	/// treasure or unknown id returns null.
	/// </summary>
	public static EquipData OpenLockedTreasure(LockedTreasure lockedTreasure) {
		if (lockedTreasure != null) {
			EquipData equipData = lockedTreasure.equipData;
			equipData.SetID(GetNextID());
			instance.equipDataList.Add(equipData);
			
			if (!IsAddedHistory(equipData.baseData.equip_id)) {
				instance.equipHistory.Add(equipData.baseData.equip_id);
			}
			
			RemoveLockedTreasure(lockedTreasure);
			return equipData;
		}
		
		return null;
	}
	
	public static void RemoveAllNewFlagLockedTreasure() {
		instance.lockedTreasureList.ForEach(data => {
			data.RemoveNewFlag();
		});
		Save();
	}
	
	public static int GetNewFlagLockedTreasureCount() {
		return instance.lockedTreasureList.Count(data => data.isNew);
	}
	
	public static void IncreaseMagicLoupe(int value) {
		// The result is clamped: 95 plus 10 with a maximum of 99 leaves 99.
		instance.magicLoupe = Mathf.Min(instance.magicLoupe + value, instance.maxMagicLoupeNum);
		Save();
	}
	
	public static bool DecreaseMagicLoupe(int value) {
		// During the tutorial the spend always succeeds and nothing is deducted or saved.
		if (ParameterManager.IsTutorial) {
			return true;
		}
		
		// When there are not enough loupes the count is left unchanged and false is returned.
		if (instance.magicLoupe < value) {
			return false;
		} else {
			instance.magicLoupe -= value;
			Save();
			return true;
		}
	}
	
	public static bool IsAddedHistory(int equipId) {
		return instance.equipHistory.Contains(equipId);
	}
	
	public static int GetHistoryCount() {
		return instance.equipHistory.Count;
	}
	
	public static int GetEquipCount() {
		return instance.equipDataList.Count;
	}
	
	public static int GetMaxEquipCount() {
		return instance.maxEquipNum;
	}
	
	public static bool IsOverEquipNum() {
		// Uses >=, so an inventory holding exactly maxEquipNum items already counts as full.
		return instance.equipDataList.Count >= instance.maxEquipNum;
	}
	
	public static int GetTreasureCount() {
		return instance.lockedTreasureList.Count;
	}
	
	public static int GetMaxTreasureCount() {
		return instance.maxTreasureNum;
	}

	public static bool IsOverTreasureNum() {
		return instance.lockedTreasureList.Count >= instance.maxTreasureNum;
	}
	
	public static bool IsShowedReview() {
		return instance.showedRareDropReview;
	}
	
	public static void ShowedReview() {
		instance.showedRareDropReview = true;
		Save();
	}
}
