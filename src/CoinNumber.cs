using UnityEngine;

// コイン一覧画面に表示するコイン数のUI
public class CoinNumber : MonoBehaviour {
	// アプリ終了中
	bool isQuitting = false;
	// コイン数表示用のUI(コインの画像+数字で構成されている)
	public NumberUI number;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start(){
		// 現在のコイン数をセットしておく
		number.Set(CoinManager.Coin);

		// コインが変化した時のコールバックを登録しておく
		CoinManager.AddOnChangeCoinAction(OnChangeCoin);
	}

	/// <summary>
	/// アプリ終了時
	/// </summary>
	void OnApplicationQuit(){
		// This lets OnDestroy skip unregistering during shutdown, while CoinManager may already be
		// gone.
		isQuitting = true;
	}

	/// <summary>
	/// 破棄時
	/// </summary>
	void OnDestroy(){
		// アプリ終了時にコールバックを解除しようとするとエラーが出るので、
		// アプリ終了時以外で解除する
		if(!isQuitting){
			// Without this, CoinManager would keep calling a destroyed component after a normal
			// scene change.
			CoinManager.RemoveOnChangeCoinAction(OnChangeCoin);
		}
	}

	/// <summary>
	/// コインの数が変化した時のコールバック
	/// </summary>
	public void OnChangeCoin(){
		number.Set (CoinManager.Coin);
	}
}
