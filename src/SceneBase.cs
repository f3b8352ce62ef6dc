using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// 基底画面
public class SceneBase : MonoBehaviour {
	// メインのシーンのインスタンス
	static SceneBase mainSceneBase;
	// フッター側のシーンのインスタンス
	static SceneBase footerSceneBase;

	// アプリ全体の共通要素を作成するシーンかどうか
	public bool isFooterScene;
	// アプリ全体の共通要素を使用するかどうか
	public bool useFooter = true;
	// メインシーンかどうか
	public bool isMainScene = true;
	// 自動でフェードインするかどうか
	public bool autoFadeIn = true;
	// 画面のBGM
	public AudioClip bgm;
	// シーンのBGMを再生するときの音量割合
	public float sceneBGMVolume = 1.0f;

	// シーン遷移の時間
	public float fadeTime = 0.2f;
	/// <summary>
	/// The fade overlay is used only on the footer scene's instance.
	/// </summary>
	public CanvasGroup fadeCanvas;
	public GameObject apWindow;
	public Text apText;
	public Text apTimeText;

	// シーン遷移中を表すフラグ
	bool isLoading;
	// シーンがアンロードされたときのコールバック
	System.Action unloadSceneAction;

	// メインのシーンのインスタンス
	public static SceneBase MainSceneBase {
		get {
			return mainSceneBase;
		}
	}

	// フッター側のシーンのインスタンス
	public static SceneBase FooterSceneBase {
		get {
			return footerSceneBase;
		}
	}

	/// <summary>
	/// シーンがアンロードされたときのコールバックを登録する
	/// </summary>
	/// <param name="action">シーンがアンロードされたときのコールバック</param>
	public void AddUnloadSceneAction(System.Action action){
		unloadSceneAction += action;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake(){
		// A scene with both flags set registers only as the main scene.
		if (isMainScene) {
			// メインシーンのインスタンスは、mainSceneBaseに保存しておく
			mainSceneBase = this;
		} else if (isFooterScene) {
			// フッターシーンのインスタンスは、footerSceneBaseに保存しておく
			footerSceneBase = this;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	IEnumerator Start(){
		// APウィンドウを隠す
		HideAPWindow ();

		// メインシーンだったら
		if (isMainScene) {
			// フッターの設定
			FooterManager.SetFooterEnable(useFooter);

			// シーンのBGMボリューム設定
			SoundManager.SetSceneBGMVolume(sceneBGMVolume);

			// BGMの再生
			SoundManager.PlayBGM(bgm);

			// スローモーションが設定されて、戻っていてなかったら、戻しておく
			Time.timeScale = 1f;

			// フェードイン用のイメージを不透明状態にしておく(徐々にシーンが出てくるように)
			FooterSceneBase.fadeCanvas.alpha = 1f;
			// This blocks input until FadeIn's completion callback clears it.
			FooterSceneBase.fadeCanvas.blocksRaycasts = true;

			// メインメニューのバッジを設定する(NEWフラグがついているアイテム数を表示する)
			FooterManager.SetBadgeCount(EquipManager.GetNewFlagLockedTreasureCount());

			// autoFadeInのフラグが設定されていたら
			if (autoFadeIn) {
				// 他のシーンの初期化後に、フェードインしたいため、一フレーム待つようにしておく
				yield return null;
				
				// フレードインの処理を開始
				FadeIn ();
			}
		}
	}

	/// <summary>
	/// フェードインの処理(フェードイン用のイメージを徐々に透明にしていく)
	/// </summary>
	public void FadeIn(){
		// This runs on the footer, which outlives scene loads, so the fade is not cut off when
		// this scene unloads.
		FooterSceneBase.StartCoroutine (Utility.Fade (FooterSceneBase.fadeCanvas, 0f, fadeTime, 
						                      () => FooterSceneBase.fadeCanvas.blocksRaycasts = false));
	}

	/// <summary>
	/// 指定した名前のシーンにロードする
	/// </summary>
	/// <param name="nextScene">ロードするシーンの名前</param>
	public void LoadScene(string nextScene){
		// The default force reloads even when the target is the current scene.
		LoadScene (nextScene, true);
	}

	/// <summary>
	/// 指定した名前のシーンにロードする
	/// </summary>
	/// <param name="nextScene">ロードするシーンの名前</param>
	/// <param name="force">メモリ削減のために強制ロードするかどうか(falseの場合、前回と同じシーンにロードしようとしてもロードしない)</param>
	public void LoadScene(string nextScene, bool force){
		// Only the footer runs transitions, so its isLoading guard covers every scene.
		if (isFooterScene) {
			StartCoroutine (_LoadScene (nextScene, force));
		} else {
			// フッター側のシーンに対して、シーン遷移する
			FooterSceneBase.LoadScene(nextScene, force);
		}
	}

	/// <summary>
	/// 指定した名前のシーンにロードする
	/// </summary>
	/// <param name="nextScene">ロードするシーン</param>
	/// <param name="force">メモリ削減のために強制ロードするかどうか(falseの場合、前回と同じシーンにロードしようとしてもロードしない)</param>
	IEnumerator _LoadScene(string nextScene, bool force){
		// すでにシーン遷移中はなにもしない
		if (isLoading) {
			// Duplicate requests during a fade are dropped, not queued.
			yield break;
		}
		isLoading = true;
		
		// アニメーションが終わってから次シーンへいくように、タッチを無効にしておく
		fadeCanvas.alpha = 0f;
		// The overlay blocks taps from the start of the fade, so no button fires mid-transition.
		fadeCanvas.blocksRaycasts = true;

		// フェードのアニメーションしてから
		yield return StartCoroutine (Utility.Fade (fadeCanvas, 1f, fadeTime, null));
		
		// 次のシーンにいけるように一フレーム待つ
		yield return new WaitForEndOfFrame();
		
		// シーン遷移する
		SceneManager.LoadScene(nextScene, force);
		
		// シーン遷移中フラグを戻しておく
		isLoading = false;
	}

	/// <summary>
	/// バトルの常駐画面をロードする
	/// </summary>
	/// <param name="addScene">バトルの常駐画面の名前</param>
	public void AddScene(string addScene){
		SceneManager.AddScene (addScene);
	}

	/// <summary>
	/// バトルの常駐画面をアンロードする
	/// </summary>
	/// <param name="unloadScene">バトルの常駐画面の名前</param>
	public void UnloadScene(string unloadScene){
		// unloadSceneAction runs right after the unload call and is never cleared.
		SceneManager.UnloadScene (unloadScene);

		// シーンがアンロードされたときのコールバックを呼ぶ
		if (unloadSceneAction != null) {
			unloadSceneAction ();
		}
	}

	/// <summary>
	/// SE「押した」
	/// </summary>
	public void PlayPressSE(){
		SoundManager.PlayPressSE ();
	}

	/// <summary>
	/// SE「キャンセル」
	/// </summary>
	public void PlayCancelSE(){
		SoundManager.PlayCancelSE ();
	}

	/// <summary>
	/// SE「開く」
	/// </summary>
	public void PlayOpenSE(){
		SoundManager.PlayOpenSE ();
	}

	/// <summary>
	/// 指定したURLを開く
	/// </summary>
	/// <param name="url">URL</param>
	public void OpenURL(string url){
		Application.OpenURL (url);
	}

	/// <summary>
	/// APウィンドウを開く
	/// </summary>
	public void ShowAPWindow(){
		apWindow.SetActive (true);
		apText.text = APManager.AP + " / " + APManager.MaxAP;
		// Text is filled only on show, so it does not update while the window stays open.
		apTimeText.text = APManager.GetFullTime ();
	}

	/// <summary>
	/// APウィンドウを閉じる
	/// </summary>
	public void HideAPWindow(){
		apWindow.SetActive (false);
	}
}
