using UnityEngine;

// APゲージ
public class APGauge : Gauge {
	// アプリ終了中
	bool isQuitting = false;
	// 半透明のウィンドウを表示するかどうか
	public bool showWindow = true;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Start(){
		// Base Start must run first so the offsets are computed before the first Set call.
		base.Start ();
		
		// 現在のAP値・最大AP値をセットしておく
		Set (APManager.AP, APManager.MaxAP);

		// APが増減したときのコールバックを登録しておく
		APManager.AddDecreaseAction(OnDecreaseAP);
		// Increase and decrease both redraw from the manager's current values, so each callback
		// ignores how much changed.
		APManager.AddIncreaseAction(OnIncreaseAP);
	}

	/// <summary>
	/// アプリ終了時
	/// </summary>
	void OnApplicationQuit(){
		// Unity calls this before OnDestroy when the app quits, so the flag is set in time for the
		// check below.
		isQuitting = true;
	}

	/// <summary>
	/// 破棄時
	/// </summary>
	void OnDestroy(){
		// アプリ終了時にコールバックを解除しようとするとエラーが出るので、
		// アプリ終了時以外で解除する
		if(!isQuitting){
			APManager.RemoveDecreaseAction(OnDecreaseAP);
			APManager.RemoveIncreaseAction(OnIncreaseAP);
		}
	}

	/// <summary>
	/// APが増えた時のコールバック
	/// </summary>
	public void OnIncreaseAP(){
		Set (APManager.AP, APManager.MaxAP);
	}

	/// <summary>
	/// APが減った時のコールバック
	/// </summary>
	public void OnDecreaseAP(){
		Set (APManager.AP, APManager.MaxAP);
	}

	/// <summary>
	/// APゲージを押し始めた時の処理
	/// </summary>
	public void OnPressStart(){
		// The press-end handler hides the window even when showWindow is false, which is harmless
		// because hiding is idempotent.
		if (showWindow) {
			// APの半透明のウィンドウを開く
			SceneBase.MainSceneBase.ShowAPWindow ();
		}
	}

	/// <summary>
	/// APゲージを押し終わった時の処理
	/// </summary>
	public void OnPressEnd(){
		// APの半透明のウィンドウを閉じる
		SceneBase.MainSceneBase.HideAPWindow ();
	}
}
