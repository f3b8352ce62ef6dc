/*
 * Lets a ScrollRect nested in another pass drags along the axis it does not scroll to an ancestor
 * handler. OnBeginDrag decides once per drag and stores the choice in routeToParent; OnDrag and
 * OnEndDrag then go either to the parent through Utility.DoParentEventSystemHandler or to the base
 * ScrollRect, and OnEndDrag resets the flag. Potential-drag setup reaches both the parent and the
 * base.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 縦・横、両方にスクロールする機能を持たせた機能
public class NestedScrollRect : ScrollRect {
	// 親オブジェクトのイベント獲得処理に通知が渡されているかどうか
	private bool routeToParent = false;
	
	/// <summary>
	/// スクロールししそうになったとき
	/// </summary>
	public override void OnInitializePotentialDrag(PointerEventData eventData){
		// 親オブジェクトのイベント獲得処理に通知する
		Utility.DoParentEventSystemHandler<IInitializePotentialDragHandler> (transform, handler => {
			handler.OnInitializePotentialDrag(eventData);
		});
	
		base.OnInitializePotentialDrag (eventData);
	}

	/// <summary>
	/// スクロール中
	/// </summary>
	public override void OnDrag(PointerEventData eventData){
		// 親オブジェクトのイベント獲得処理に通知が渡されていたら、通知する
		if (routeToParent) {
			Utility.DoParentEventSystemHandler<IDragHandler> (transform, handler => {
				handler.OnDrag (eventData);
			});
		} else {
			base.OnDrag (eventData);
		}
	}

	/// <summary>
	/// スクロール開始のとき
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public override void OnBeginDrag(PointerEventData eventData){
		// The dominant axis comes from the first drag delta, e.g. (12, 3) on a vertical-only list
		// routes to the parent, while an exact tie stays here.
		if (!horizontal && System.Math.Abs (eventData.delta.x) > System.Math.Abs (eventData.delta.y)) {
			// Horizon(横)のスクロールを許可していない時、
			// 横のスクロールを主目的としているイベントが来た場合は、親にイベントを飛ばす
			routeToParent = true;
		} else if (!vertical && System.Math.Abs (eventData.delta.x) < System.Math.Abs (eventData.delta.y)) {
			// Vertical(縦)のスクロールを許可していない時、
			// 縦のスクロールを主目的としているイベントが来た場合は、親にイベントを飛ばす
			routeToParent = true;
		} else {
			// 上記に当てはまらなかったら、親には飛ばさず、自分で処理を行う
			routeToParent = false;
		}
		
		// 親オブジェクトのイベント獲得処理に通知が渡されていたら、通知する
		if (routeToParent) {
			// The base never sees this drag's begin, so the following drag and end calls go to the
			// parent as well.
			Utility.DoParentEventSystemHandler<IBeginDragHandler> (transform, handler => {
				handler.OnBeginDrag (eventData);
			});
		} else {
			base.OnBeginDrag (eventData);
		}
	}

	/// <summary>
	/// スクロール終了のとき
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public override void OnEndDrag(PointerEventData eventData){
		// 親オブジェクトのイベント獲得処理に通知が渡されていたら、通知する
		if (routeToParent) {
			Utility.DoParentEventSystemHandler<IEndDragHandler> (transform, handler => {
				handler.OnEndDrag (eventData);
			});
		} else {
			base.OnEndDrag (eventData);
		}
		
		// 通知フラグを戻しておく
		routeToParent = false;
	}
}
