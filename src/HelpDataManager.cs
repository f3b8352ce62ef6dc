/*
 * Exposes the assigned help data list through a static instance set in Awake.
 */
using UnityEngine;

public class HelpDataManager : MonoBehaviour {
	private static HelpDataManager instance;
    public HelpList helpList;
	
	public static HelpDataManager Instance {
		get {
			return instance;
		}
	}
	
	void Awake() {
		instance = this;
	}

	public static HelpData[] GetHelpDataList() {
		return instance.helpList.help_data_list;
	}
}
