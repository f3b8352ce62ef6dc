/*
 * Extends ScrollRect so a drag ends by snapping the content to the previous or next item. itemList
 * holds the item RectTransforms, taken from content's children in Start or added through AddItem,
 * and currentItem indexes it. OnEndDrag and SetCurrentItem clamp the index and animate content to
 * the negated item position with Utility.Move, cancelling any earlier move. Initialize and
 * SetCurrentItem report the new index to the single registered callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

// スナップ機能を実装したScrollRect
public class FixedScrollRect : ScrollRect {
	// スクロールのアイテムリスト
	List<RectTransform> itemList = new List<RectTransform>();
	// 現在表示しているアイテムのid
	int currentItem = 0;
	// アイテム間を移動するときのアニメーション
	private Coroutine moveCoroutine;
	// 別のIDのアイテムに変更されたときのコールバック
	System.Action<int> itemChangedAction;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Start(){
		base.Start ();

		// 現在のスクロール中のアイテムを元に、アイテムリストを作成する
		int count = content.childCount;
		for (int i = 0; i < count; i++) {
			itemList.Add(content.GetChild(i) as RectTransform);
		}
	}

	/// <summary>
	/// スクロールを初期位置に戻す
	/// </summary>
	public void Initialize(){
		// 一番はじめのアイテムを表示中のアイテムに設定する
		currentItem = 0;

		// スクロール位置を設定する
		if (itemList.Count > 0) {
			// Placing content at the negated item position brings that item to the content origin,
			// e.g. an item at x 600 gives content x -600.
			content.anchoredPosition = -itemList [currentItem].anchoredPosition;
		} else {
			content.anchoredPosition = Vector2.zero;
		}
		
		// スクロールを止める
		StopMovement();

		// 別のIDのアイテムに変更されたときのコールバックを呼ぶ
		if (itemChangedAction != null) {
			itemChangedAction (currentItem);
		}
	}

	/// <summary>
	/// すべてのアイテムを解除する
	/// </summary>
	/// <param name="destroyItems">Destroyするかどうか</param>
	public void ClearItem(bool destroyItems){
		// Destroyする場合は、アイテムをDestroyする
		if (destroyItems) {
			itemList.ForEach (item => Destroy (item.gameObject));
		}
		itemList.Clear ();
		// Resetting the index keeps itemList[currentItem] in range for the next drag; no callback
		// is invoked here.
		currentItem = 0;
	}

	/// <summary>
	/// アイテムを追加
	/// </summary>
	/// <param name="item">追加するアイテム</param>
	public void AddItem(RectTransform item){
		item.SetParent (content, false);
		itemList.Add (item);
	}

	/// <summary>
	/// 別のIDのアイテムに変更されたときのコールバックを登録
	/// </summary>
	/// <param name="action">別のIDのアイテムに変更されたときのコールバック</param>
	public void SetItemChangedAction(System.Action<int> action){
		itemChangedAction = action;
	}

	/// <summary>
	/// スクロール開始時
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public override void OnBeginDrag(PointerEventData eventData){
		base.OnBeginDrag (eventData);

		// スクロール中のアニメーションがあったら、止める
		if (moveCoroutine != null) {
			StopCoroutine(moveCoroutine);
		}
	}

	/// <summary>
	/// スクロール終了時
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public override void OnEndDrag(PointerEventData eventData){
		// After the base call, content x plus the current item's x is how far that item sits from
		// its resting spot: negative, e.g. -40 after dragging left, advances to the next item,
		// positive goes back, and exactly zero stays.
		base.OnEndDrag (eventData);

		// スクロールを止める
		StopMovement();
		
		// アイテムが保存されてなかったら、スクロールを終了する
		if (itemList.Count == 0) {
			return;
		}
		
		// ドラッグの位置によって、ひとつ前のアイテムに戻るのか、一つ後のアイテムに進むのかを決める
		if (content.anchoredPosition.x + itemList[currentItem].anchoredPosition.x < 0) {
			// 後に進める
			SetCurrentItem(currentItem + 1);
		} else if (content.anchoredPosition.x + itemList[currentItem].anchoredPosition.x > 0) {
			// 前に戻す
			SetCurrentItem(currentItem - 1);
		}
	}

	/// <summary>
	/// 表示するアイテムを変更する
	/// </summary>
	/// <param name="id">表示するアイテムのId</param>
	public void SetCurrentItem(int id){
		// アイテムが保存されてなかったら、表示するアイテムの変更を取りやめる
		if (itemList.Count == 0) {
			return;
		}
		
		// 表示するIdの変更
		currentItem = Mathf.Clamp(id, 0, itemList.Count - 1);
		
		// アニメーション中のスクロールがあったら、止める
		if (moveCoroutine != null) {
			// The clamp pins out-of-range ids to the ends, e.g. -1 becomes 0 and 5 with three
			// items becomes 2; stopping the old coroutine first keeps two moves from driving
			// content at once.
			StopCoroutine(moveCoroutine);
		}
		
		// アニメーションで表示アイテムを変更
		moveCoroutine = StartCoroutine(Utility.Move(content, -itemList[currentItem].anchoredPosition, 0.1f, StopMovement));
		
		// 別のIDのアイテムに変更されたときのコールバックを呼ぶ
		if (itemChangedAction != null) {
			// Runs even when the clamp leaves the index unchanged, as at either end.
			itemChangedAction (currentItem);
		}
	}

	/// <summary>
	/// 現在表示しているアイテムのIDを取得
	/// </summary>
	/// <returns>現在表示しているアイテムのID</returns>
	public int GetCurrentItem(){
		return currentItem;
	}

	/// <summary>
	/// アイテム数を取得
	/// </summary>
	/// <returns>アイテム数</returns>
	public int GetItemCount(){
		return itemList.Count;
	}
}
