/*
 * Shows or hides the footer root and shows an unread-count badge through a static handle set in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class FooterManager : MonoBehaviour {
	private static FooterManager instance;
	
	public GameObject root;
	public GameObject badge;
	
	public Text badgeText;
	
	void Awake() {
		instance = this;
	}
	
	public static void SetFooterEnable(bool enable) {
		if (instance == null) {
			return;
		}
		instance.root.SetActive(enable);
	}
	
	/// <summary>
	/// The displayed number stops at 99, so 150 reads "99", and the badge is hidden when the count
	/// is zero or less.
	/// </summary>
	public static void SetBadgeCount(int count) {
		instance.badgeText.text = Mathf.Min(count, 99).ToString();
		instance.badge.SetActive(count > 0);
	}
}
