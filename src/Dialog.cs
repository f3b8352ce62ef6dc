using UnityEngine;
using UnityEngine.UI;

// 基底ダイアログ
[RequireComponent (typeof (CanvasGroup))]
public class Dialog : MonoBehaviour {
	// CanvasGroup
	private CanvasGroup _canvasGroup;
	// close時に呼ばれるコールバック
	private System.Action callback;
	// open時に呼ばれるコールバック
	private System.Action openedAction;
	// 開くときにSEを鳴らすかどうか
	public bool playOpenSE = true;
	// 閉じるときにSEを鳴らすかどうか
	public bool playCloseSE = true;

	// CanvasGroup
	public CanvasGroup canvasGroup {
		// The component is fetched lazily so Awake in derived classes can use it before anything
		// else runs.
		get {
			if (_canvasGroup == null) {
				_canvasGroup = GetComponent<CanvasGroup> ();
			}
			return _canvasGroup;
		}
	}

	/// <summary>
	/// close時に呼ばれるコールバックの登録
	/// </summary>
	/// <param name="action">Action.</param>
	public void AddCallback(System.Action action){
		// Multicast, so the same action added twice is invoked twice on close.
		callback += action;
	}

	/// <summary>
	/// close時に呼ばれるコールバックの解除
	/// </summary>
	/// <param name="action">Action.</param>
	public void RemoveCallback(System.Action action){
		callback -= action;
	}

	/// <summary>
	/// close時に呼ばれるコールバックのクリア
	/// </summary>
	public void ClearCallback(){
		callback = null;
	}

	/// <summary>
	/// open時に呼ばれるコールバックの登録
	/// </summary>
	/// <param name="action">Action.</param>
	public void AddOpenedAction(System.Action action){
		openedAction += action;
	}

	/// <summary>
	/// open時に呼ばれるコールバックの解除
	/// </summary>
	/// <param name="action">Action.</param>
	public void RemoveOpenedAction(System.Action action){
		openedAction -= action;
	}

	/// <summary>
	/// open時に呼ばれるコールバックのクリア
	/// </summary>
	public void ClearOpenedAction(){
		openedAction = null;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected virtual void Awake(){
		// 透明にして、タッチを無効にしておく
		canvasGroup.alpha = 0f;
		// The dialog is kept hidden by alpha rather than deactivated, so the raycast block must
		// also be lifted or it would swallow taps.
		canvasGroup.blocksRaycasts = false;

	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected virtual void Start(){
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public virtual void Open(){
		// Alpha and raycasts are set before the callbacks, so handlers see the dialog as already
		// open.
		canvasGroup.alpha = 1f;
		canvasGroup.blocksRaycasts = true;

		// すべてのScrollRectを先頭に移動する
		ScrollRect[] scrollRects = GetComponentsInChildren<ScrollRect> ();
		foreach (ScrollRect scrollRect in scrollRects) {
			// A zero anchored position is the top only when the content pivot and anchors are at
			// the top.
			scrollRect.content.anchoredPosition = Vector2.zero;
		}

		// フラグ設定されていたら「開く」SEを再生する
		if (playOpenSE) {
			SoundManager.PlayOpenSE ();
		}
		
		// open時に呼ばれるコールバックを呼ぶ
		if (openedAction != null) {
			openedAction.Invoke ();
		}
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	public virtual void Close(){
		canvasGroup.alpha = 0f;
		canvasGroup.blocksRaycasts = false;

		// フラグ設定されていたら「閉じる」SEを再生する
		if (playCloseSE) {
			// Closing plays the press sound, not a separate close sound.
			SoundManager.PlayPressSE ();
		}

		// close時に呼ばれるコールバックを呼ぶ
		if (callback != null) {
			// Close callbacks run on every close and are not cleared afterwards.
			callback.Invoke ();
		}
	}
}
