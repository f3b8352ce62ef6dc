using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// タブ
public class Tab : MonoBehaviour {
	// タブid
	public int id;
	// 背景
	public Image bg;
	// タイトル
	public Image title;
	// 背景が選択状態の時の画像
	public Sprite bg_on;
	// 背景が非選択状態の時の画像
	public Sprite bg_off;
	// タイトルが選択状態の時の画像
	public Sprite title_on;
	// タイトルが非選択状態の時の画像
	public Sprite title_off;

	/// <summary>
	/// タブの状態をセットする
	/// </summary>
	/// <param name="enable">選択状態かどうか</param>
	public void Set(bool enable){
		if (enable) {
			// The selected tab is moved last so it draws above overlapping neighbors.
			transform.SetAsLastSibling ();
			bg.sprite = bg_on;
			title.sprite = title_on;
		} else {
			bg.sprite = bg_off;
			title.sprite = title_off;
		}
	}
}

// タブ切り替え時に発行されるイベント
[System.Serializable]
public class TabChangeEvent : UnityEngine.Events.UnityEvent<int> {}

// タブ(複数のタブの選択を司る)
public class TabGroup : MonoBehaviour {
	// 自信の持つタブ
	public Tab[] tabs;
	// 選択しているタブID
	int currentTab = -1;
	// 自動で初期化するかどうか
	public bool autoInitialize = true;
	// 初期化済みかどうか
	bool initialized = false;
	// タブの状態が変更されたときに呼ばれるイベント
	public TabChangeEvent onTabChange;
	
	/// <summary>
	/// 初期化
	/// </summary>
	IEnumerator Start() {
		// 自動初期化フラグが有効だったら、0のタブを初期化する
		if (autoInitialize) {
			// This runs before initialized is set, so the first selection plays no sound.
			OnPress (0);
		}

		// SE鳴らさないように、一フレーム待つ
		yield return null;

		// 初期化済みフラグをセット
		initialized = true;
	}
	
	/// <summary>
	/// ボタンを押した時のコールバック
	/// </summary>
	/// <param name="id">クリックしたボタンのID</param>
	public void OnPress(int id){
		// すでにフォーカスされているボタンは、何もしない
		if(currentTab == id){
			// A repeated press on the current tab sends no event and no sound.
			return;
		}
		
		// 現在のタブIDを更新する
		currentTab = id;
		
		// 各ID／タブのUI表示を切り替える
		foreach (Tab tab in tabs) {
			// A tab's id field, not its array position, decides which tab is on.
			tab.Set(tab.id == id);
		}
		
		// タブの状態が変更されたときに呼ばれるイベントを発火させる
		if (onTabChange != null) {
			onTabChange.Invoke(id);
		}
		
		// 「押した」SEを再生する
		if (initialized) {
			// The one-frame delay in Start keeps the initial selection silent.
			SoundManager.PlayPressSE ();
		}
	}
}
