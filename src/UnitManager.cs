/*
 * Scene-wide singleton owning every UnitData, the four-member party, and a history of unit ids
 * ever obtained. Static members go through the instance set in Awake, so Awake must already have
 * run. Mutations call RequireSave, and LateUpdate writes everything to PlayerPrefs at most once
 * per frame. Load either restores that data or, on a first run, creates the starting units and the
 * party. Party HP, attack and the AP bonus combine each member's stats with a party skill list
 * cached behind change flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UnitManager : MonoBehaviour {

	private static UnitManager	instance;
	public static UnitManager Instance {
		get {
			return instance;
		}
	}

	private List<UnitData>	unitDataList = new List<UnitData>();
	/// <summary>
	/// Four party slots. Save, GetHP, GetAtk and the skill helpers dereference each slot, so every
	/// slot is expected to hold a unit.
	/// </summary>
	private UnitData[] partyUnits = new UnitData[4];

	private List<SkillData> partySkillList = new List<SkillData>();
	/// <summary>
	/// Set by SetPartyUnit so the next GetPartySkillList rebuilds its cache.
	/// </summary>
	private bool isPartyChanged;

    public UnitList unitBaseDataList;

    public UnitParameterTable parameterTable;
    public static UnitParameterTable ParameterTable {
        get {
            return instance.parameterTable;
        }
    }

	private bool isRequireSave;

    public UnitBaseData[] startingUnits;

    /// <summary>
    /// Unit ids ever obtained, each recorded once, including forms reached by evolution.
    /// </summary>
    private List<int> unitHistory = new List<int>();

	void Awake () {
		instance = this;
	}
	
	void LateUpdate () {

		if (isRequireSave) {
			isRequireSave = false;
			Save();
		}
	}

    public static void RequireSave() {
        instance.isRequireSave = true;
    }

    public static UnitBaseData GetUnitBaseData(int unitId) {
        return instance.unitBaseDataList.GetUnitData(unitId);
    }

    public static UnitBaseData[] GetUnitBaseDataList() {
        return instance.unitBaseDataList.unit_list;
    }

    public static bool IsCreatedUnit(int unitId) {
        return IsCreatedUnit(GetUnitBaseData(unitId));
    }
    
    public static bool IsCreatedUnit(UnitBaseData baseData) {

        if (baseData == null) {
            return false;
        }

        // Matches on unit_category rather than unit_id, so owning any unit of the same category,
        // such as an evolved form, counts as created.
        return instance.unitDataList.Any(data => data.baseData.unit_category == baseData.unit_category);
    }

    public static UnitData CreateNewUnit(int unitId) {
        
        var unitBaseData = GetUnitBaseData(unitId);

        if (IsCreatedUnit(unitBaseData)) {
            return null;
        }

        var unit = new UnitData();

        // The new id is the current count, so ids run 0, 1, 2 in creation order.
        unit.Create(GetUnitCount(), unitBaseData);

        instance.unitDataList.Add(unit);
        
        if (!IsAddedHistory(unitId)) {
            instance.unitHistory.Add(unitId);
        }

        RequireSave();

        return unit;
    }

	/// <summary>
	/// Writes four PlayerPrefs keys: the unit records at six ints each, the unit count that Load
	/// uses to know how many records to read, the four party unit ids, and the history.
	/// </summary>
	public static void Save() {

		List<int> savedata = new List<int>();
		instance.unitDataList.ForEach(data => data.Save(savedata));

        PlayerPrefs.SetString("UNIT_DATA", savedata.ToArray().ToBase64String());
		PlayerPrefs.SetInt("UNIT_NUM", GetUnitCount());

        int[] partyUnitIds = new int[4];
        for (int i = 0; i < 4; i++) {
            partyUnitIds[i] = instance.partyUnits[i].id;
        }

        PlayerPrefs.SetString("PARTY_UNIT", partyUnitIds.ToBase64String());

        PlayerPrefs.SetString("UNIT_HISTORY", instance.unitHistory.ToArray().ToBase64String());
	}
	
	public static void Load() {

		// A count of 0 is treated as a first run.
		int unitNum = PlayerPrefs.GetInt("UNIT_NUM", 0);

		if (unitNum > 0) {

			string savedataString = PlayerPrefs.GetString("UNIT_DATA", string.Empty);
			var savedata = savedataString.ToIntArrayFromBase64String();

			int index = 0;
			for (int i = 0; i < unitNum; i++) {

				UnitData data = new UnitData();

				// Each Load call returns where the next unit's record starts.
				index = data.Load(savedata, index);

				instance.unitDataList.Add(data);
			}

			{
				string partyUnitsString = PlayerPrefs.GetString("PARTY_UNIT", string.Empty);
				var partyUnitIds = partyUnitsString.ToIntArrayFromBase64String();
				
				for (int i = 0; i < 4; i++) {
					instance.partyUnits[i] = GetUnitData(partyUnitIds[i]);
				}
			}

			{
				string historyString = PlayerPrefs.GetString("UNIT_HISTORY", string.Empty);
				var history = historyString.ToIntArrayFromBase64String();
				instance.unitHistory.AddRange(history);
			}

		}
		else {

			foreach (var unit in instance.startingUnits) {

				UnitData data = new UnitData();

                data.Create(GetUnitCount(), unit);
				
				instance.unitDataList.Add(data);

                instance.unitHistory.Add(data.baseData.unit_id);

                // The first four starting units, ids 0 to 3, fill the party slots in order.
                if (data.id < 4) {
                    instance.partyUnits[data.id] = data;
                }
			}

			RequireSave();
		}
	}

	public static UnitData GetUnitData(int id) {

		return instance.unitDataList.FirstOrDefault(data => (data.id == id));
	}

    public static UnitData GetUnitDataFromUnitId(int unitId) {

        return instance.unitDataList.FirstOrDefault(data => (data.baseData.unit_id == unitId));
    }
    
    public static UnitData GetPartyUnit(int id) {

		return instance.partyUnits[id];
	}

	public static void SetPartyUnit(int id, UnitData unitData) {

		instance.partyUnits[id] = unitData;
		instance.isPartyChanged = true;

		APManager.SetPlusAP(GetPlusAP());

		RequireSave();
	}

	public static bool IsPartyUnit(UnitData unitData) {

		foreach (var unit in instance.partyUnits) {
			if (unit == unitData) return true;
		}

		return false;
	}

	/// <summary>
	/// Sorted highest first; equal keys keep list order because OrderByDescending is stable.
	/// </summary>
	public static UnitData[] GetUnitList(UNIT_SORT_TYPE sortType) {

		switch (sortType) {
		case UNIT_SORT_TYPE.LEVEL:
			return instance.unitDataList.OrderByDescending(data => data.lv).ToArray();
		case UNIT_SORT_TYPE.ATK:
			return instance.unitDataList.OrderByDescending(data => data.GetAtk()).ToArray();
		case UNIT_SORT_TYPE.HP:
			return instance.unitDataList.OrderByDescending(data => data.GetHP()).ToArray();
		default:
			return instance.unitDataList.ToArray();
		}
	}

	public static int GetUnitCount() {
		return instance.unitDataList.Count;
	}

	public static int GetHP() {

        // Magnifications are keyed by element, and a unit whose element has no entry uses 1. For
        // example, a unit HP of 200 with a 1.25 entry adds 250 to the sum.
        var magnifications = SkillManager.PartyHPMagnifications(GetPartySkillList());

        return instance.partyUnits.Sum(unit => {
            
            float magnification;
            if (!magnifications.TryGetValue(unit.baseData.element, out magnification)) {
                magnification = 1f;
            }

            return (int)(unit.GetHP() * magnification);
        });
	}

	public static int GetAtk() {

        var magnifications = SkillManager.PartyAtkMagnifications(GetPartySkillList());

        return instance.partyUnits.Sum(unit => {
            
            float magnification;
            if (!magnifications.TryGetValue(unit.baseData.element, out magnification)) {
                magnification = 1f;
            }

            return (int)(unit.GetAtk() * magnification);
        });
	}

	public static int GetPlusAP() {

        return SkillManager.MaxAPPlus(GetPartySkillList());
	}

	public static void RemoveAllEquips() {

		foreach (var unit in instance.unitDataList) {
			unit.RemoveAllEquips();
		}

		APManager.SetPlusAP(GetPlusAP());

		RequireSave();
	}

	public static void RemoveAllEquips(UnitData unit) {

		unit.RemoveAllEquips();
		
		APManager.SetPlusAP(GetPlusAP());
		
		RequireSave();
	}

	public static List<SkillData> GetPartySkillList() {

		bool isChanged = instance.isPartyChanged;
		instance.isPartyChanged = false;

		foreach (var unit in instance.partyUnits) {
			// The |= does not short-circuit, so every unit's one-shot skill flag is consumed on
			// every call, even after a change has already been found.
			isChanged |= unit.CheckSkillListChanged();
		}

		// The party list is rebuilt only when the party or a party unit's skills changed; otherwise the
		// cached list is returned.
		if (isChanged) {

			instance.partySkillList.Clear();

			foreach (var unit in instance.partyUnits) {
				instance.partySkillList.AddRange(unit.GetSkillList());
			}
		}

		return instance.partySkillList;
	}

	/// <summary>
	/// Every party unit gets the same amount, then the AP bonus is refreshed since new levels may
	/// add skills.
	/// </summary>
	public static void AddExp(int exp) {

		foreach (var unit in instance.partyUnits) {
			unit.AddExp(exp);
		}

		APManager.SetPlusAP(GetPlusAP());

		RequireSave();
	}

	/// <summary>
	/// Collects one entry per party unit that evolved and adds the evolved unit id to the history.
	/// </summary>
	public static List<EvolutionData> CheckEvolution() {

		var ret = new List<EvolutionData>();

		foreach (var unit in instance.partyUnits) {

			var data = unit.CheckEvolution();

			if (data != null) {
				
				ret.Add(data);

                if (!IsAddedHistory(unit.baseData.unit_id)) {
                    instance.unitHistory.Add(unit.baseData.unit_id);
                }

				APManager.SetPlusAP(GetPlusAP());

				RequireSave();
			}
		}

		return ret;
	}

    public static bool IsAddedHistory(int unitId) {
        return instance.unitHistory.Contains(unitId);
    }

    public static int GetHistoryCount() {
        return instance.unitHistory.Count;
    }
}
