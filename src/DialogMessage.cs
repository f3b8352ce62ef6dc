using UnityEngine;
using UnityEngine.UI;

// 共通メッセージダイアログ
public class DialogMessage : Dialog {
	// インスタンス(どこからでも呼べるように、staticな変数に保存しておく)
	static DialogMessage instance;
	// メッセージ表示用のText
	public Text messageText;

	/// <summary>
	/// シングルトンのインスタンス
	/// </summary>
	/// <value>The instance.</value>
	public static DialogMessage Instance { get { return instance; } }
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake(){
		// 自信をインスタンスに保存しておく
		instance = this;
	}
	
	/// <summary>
	/// メッセージをセットする
	/// </summary>
	/// <param name="message">Message.</param>
	public void SetMessage(string message){
		// A null messageText throws here, so the prefab must assign it.
		messageText.text = message;
	}

	/// <summary>
	/// 共通メッセージダイアログのインスタンスに対して、
	/// 指定したメッセージをセットして開く
	/// </summary>
	/// <param name="message">Message.</param>
	public static void Open(string message){
		// The last DialogMessage to run Awake wins, so with none loaded this throws a null
		// reference.
		instance.SetMessage(message);
		// This calls the inherited instance Open, an overload beside this static one.
		instance.Open();
	}
}
