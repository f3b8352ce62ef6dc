/*
 * Tells a short press from a long press on a UI element and passes drags on to a parent handler.
 * OnPointerDown records the time and arms the flags; Update fires onLongPress once when the press
 * outlasts DURATION_THRESHOLD, and OnPointerUp fires onPress only if that has not happened. Once
 * the long press has fired, drag events are swallowed; otherwise they go up through
 * Utility.DoParentEventSystemHandler, and a begin-drag for which that call returns true cancels
 * the pending press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// イベントを飛ばすだけの機能をもったコンポーネント
// UnityのUI、あるいはScrollRectなどにアタッチして使用する
public class LongPressEventTrigger : UIBehaviour, 
								IBeginDragHandler, IDragHandler, IEndDragHandler, 
								IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
	// 長押しと判断する秒数
	const float DURATION_THRESHOLD = 0.4f;

	// 押しているかどうか
	bool isPointerDown = false;
	// Pressイベントが実行されたかどうか
	bool longPressTriggered = false;
	// 押しはじめた時間
	float timePressStarted;

	// 押したときに飛ばすイベント
	public UnityEngine.Events.UnityEvent onPress = new UnityEngine.Events.UnityEvent();
	// 長押したときに飛ばすイベント
	public UnityEngine.Events.UnityEvent onLongPress = new UnityEngine.Events.UnityEvent();
	
	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update(){
		// 押しはじめてから、長押しの時間が経過したら、長押しを呼び出す
		if (isPointerDown && !longPressTriggered && Time.time - timePressStarted > DURATION_THRESHOLD) {
			// Fires on the first frame more than 0.4 s after the press, and the flag stops later
			// frames from firing it again.
			longPressTriggered = true;
			onLongPress.Invoke();
		}
	}
	
	/// <summary>
	/// 画面を押し始めた時
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerDown(PointerEventData eventData){
		// 各フラグ等を初期化
		timePressStarted = Time.time;
		isPointerDown = true;
		longPressTriggered = false;
	}

	/// <summary>
	/// 画面を押し終わった時
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerUp(PointerEventData eventData){
		// 押し終わったときに、長押しが動作させていなかったら、押したとしての処理を呼び出す
		if(isPointerDown && !longPressTriggered) {
			// Reached by a release within 0.4 s; a release after a long press, after leaving the
			// element or after a parent took the begin-drag does not get here.
			onPress.Invoke ();
		}

		// 各フラグ等を初期化
		isPointerDown = false;
	}

	/// <summary>
	/// ポインタが離れた時
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerExit(PointerEventData eventData){
		// 各フラグ等を初期化
		isPointerDown = false;
	}

	/// <summary>
	/// 画面を指でドラッグしはじめた時
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnBeginDrag(PointerEventData eventData){
		// 長押しが動作していたら、その他の動作はしない
		if (longPressTriggered) {
			return;
		}
		
		// 親オブジェクトのイベント獲得処理に通知する
		if (Utility.DoParentEventSystemHandler<IBeginDragHandler> (transform,
			                                                          handler => {
				// When this call returns true the press is cleared, so neither onPress nor
				// onLongPress fires for this touch.
				handler.OnBeginDrag(eventData);
			})) {
			// 各フラグ等を初期化
			isPointerDown = false;
		}
	}

	/// <summary>
	/// 画面を指でドラッグして移動中の時
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnDrag(PointerEventData eventData){
		// 長押しが動作していたら、その他の動作はしない
		if (longPressTriggered) {
			return;
		}
		
		// 親オブジェクトのイベント獲得処理に通知する
		Utility.DoParentEventSystemHandler<IDragHandler> (transform, handler => {
			handler.OnDrag(eventData);
		});
	}

	/// <summary>
	/// 画面を指でドラッグしおわった時
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnEndDrag(PointerEventData eventData){
		// 長押しが動作していたら、その他の動作はしない
		if (longPressTriggered) {
			return;
		}
		
		// 親オブジェクトのイベント獲得処理に通知する
		Utility.DoParentEventSystemHandler<IEndDragHandler> (transform, handler => {
			handler.OnEndDrag(eventData);
		});
	}
}
