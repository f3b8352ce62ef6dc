/*
 * Keeps the persistent record of which dungeon sets and dungeons have been cleared, and tracks
 * progress through the dungeon set currently being played. A scene instance registers itself in
 * Awake, and every static method goes through that instance, so none of them can be called before
 * Awake. A run starts with SetCurrentDungeonSet, reads headers by index, and moves forward with
 * Next. Clearing a set records its id and all of its dungeon ids, then writes both lists to
 * PlayerPrefs; Load appends the stored ids back into the lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DungeonHeaderManager : MonoBehaviour {

	/// <summary>
	/// Ids of cleared sets; SetClearedDungeonSet adds each set id here at most once.
	/// </summary>
	private List<int> clearedDungeonSetList = new List<int>();
	/// <summary>
	/// Dungeon ids from every cleared set, used by IsDungeonCleared and by the open check for sets
	/// that depend on a dungeon.
	/// </summary>
	private List<int> clearedDungeonList = new List<int>();
	private static DungeonHeaderManager instance;
	public DungeonSetList dungeonSetList;
	
	private DungeonSet currentDungeonSet;
	/// <summary>
	/// Zero-based index into the current set's dungeon_header_list; it may run past the end, and
	/// the header getters then return null.
	/// </summary>
	private int currentDungeonID;
	
	public static DungeonHeaderManager Instance {
		get {
			return instance;
		}
	}

	private void Awake() {
		instance = this;
	}

	
	public static void Save() {
		PlayerPrefs.SetString("CLEARED_DUNGEON_SET", Utility.ToBase64String(instance.clearedDungeonSetList.ToArray()));
		PlayerPrefs.SetString("CLEARED_DUNGEON", Utility.ToBase64String(instance.clearedDungeonList.ToArray()));
	}

	/// <summary>
	/// A missing or empty key skips decoding, and the decoded ids are appended to whatever the
	/// lists already hold.
	/// </summary>
	public static void Load() {
		string str = PlayerPrefs.GetString("CLEARED_DUNGEON_SET", string.Empty);
		if (!string.IsNullOrEmpty(str)) {
			instance.clearedDungeonSetList.AddRange(Utility.ToIntArrayFromBase64String(str));
		}
		
		str = PlayerPrefs.GetString("CLEARED_DUNGEON", string.Empty);
		if (!string.IsNullOrEmpty(str)) {
			instance.clearedDungeonList.AddRange(Utility.ToIntArrayFromBase64String(str));
		}
	}
	
	public static DungeonSetList GetDungeonSetList() {
		return instance.dungeonSetList;
	}
	
	public static void SetCurrentDungeonSet(DungeonSet dungeonSet) {
		instance.currentDungeonSet = dungeonSet;
		// Every newly chosen set starts again at its first header.
		instance.currentDungeonID = 0;
	}
	
	public static DungeonSet GetCurrentDungeonSet() {
		return instance.currentDungeonSet;
	}
	
	public static DungeonHeader GetCurrentDungeonHeader() {
		if (instance.currentDungeonID >= instance.currentDungeonSet.dungeon_header_list.Length) {
			return null;
		}
		return instance.currentDungeonSet.dungeon_header_list[instance.currentDungeonID];
	}
	
	/// <summary>
	/// Looks one past the current index, so on the last header it returns null.
	/// </summary>
	public static DungeonHeader GetNextDungeonHeader() {
		if (instance.currentDungeonID + 1 >= instance.currentDungeonSet.dungeon_header_list.Length) {
			return null;
		}
		return instance.currentDungeonSet.dungeon_header_list[instance.currentDungeonID + 1];
	}
	
	/// <summary>
	/// Advances and reports whether a header is still there: with three headers, index 2 becomes 3
	/// and this returns false, after which GetCurrentDungeonHeader returns null.
	/// </summary>
	public static bool Next() {
		instance.currentDungeonID++;
		
		return instance.currentDungeonID < instance.currentDungeonSet.dungeon_header_list.Length;
	}
	
	public static void SetClearedDungeonSet() {
		SetClearedDungeonSet(instance.currentDungeonSet);
	}
	
	public static void SetClearedDungeonSet(DungeonSet dungeonSet) {
		// Only the first clear of a set records its dungeons and saves; later calls for the same
		// set id do nothing.
		if (!instance.clearedDungeonSetList.Contains(dungeonSet.dungeon_set_id)) {
			instance.clearedDungeonSetList.Add(dungeonSet.dungeon_set_id);
			instance.clearedDungeonList.AddRange(dungeonSet.dungeon_header_list.Select(h => h.dungeon_id));
			Save();
		}
	}
	
	public static bool IsDungeonCleared(int id) {
		return instance.clearedDungeonList.Contains(id);
	}
	
	public static bool IsDungeonSetCleared(DungeonSet dungeonSet) {
		return IsDungeonSetCleared(dungeonSet.dungeon_set_id);
	}
	
	public static bool IsDungeonSetCleared(int id) {
		return instance.clearedDungeonSetList.Contains(id);
	}
	
	public static bool IsDungeonSetNew(DungeonSet dungeonSet) {
		return IsDungeonSetNew(dungeonSet.dungeon_set_id);
	}	
	
	public static bool IsDungeonSetNew(int id) {
		return !IsDungeonSetCleared(id);
	}
	
	public static DungeonSet GetDungeonSet(int id) {
		return instance.dungeonSetList.dungeon_set_list.FirstOrDefault(data => data.dungeon_set_id == id);
	}
	
	public static string GetDungeonSetName(int id) {
		DungeonSet ret = GetDungeonSet(id);
		if (ret == null) {
			return string.Empty;
		}
		return ret.dungeon_set_name;
	}
	
	/// <summary>
	/// Results keep the order of the master set list, not the order the sets were cleared.
	/// </summary>
	public static DungeonSet[] GetClearedDungeonSets() {
		return instance.dungeonSetList.dungeon_set_list.Where(d => instance.clearedDungeonSetList.Contains(d.dungeon_set_id)).ToArray();
	}
	
	/// <summary>
	/// Category 1 is always open, category 2 needs the dungeon id in open_prm to be cleared,
	/// category 3 defers to UnitManager for open_prm, and any other value stays closed.
	/// </summary>
	public static bool IsOpened(DungeonSet dungeonSet) {
		switch (dungeonSet.open_category) {
		case 1:
			return true;
		case 2:
			return IsDungeonCleared(dungeonSet.open_prm);
		case 3:
			return UnitManager.IsAddedHistory(dungeonSet.open_prm);
		}
		return false;
	}
}
