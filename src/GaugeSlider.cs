using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// ひとつのアイテムに触れると選択状態になるGaugeSlider
public class GaugeSlider : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
	// 選択状態に変化したときのイベント
	[System.Serializable]
	public class ValueChangeEvent : UnityEngine.Events.UnityEvent <int> {}

	// 画面を押しているかどうか
	bool isPointerDown = false;
	// 各アイテムへの参照
	GaugeSliderItem[] items;
	// 選択しているアイテム
	GaugeSliderItem currentItem;

	// GaugeSliderItemのprefab
	public GaugeSliderItem itemPrefab;
	// 作成するアイテム数
	public int size;
	// 右から左に表示するかどうか
	public bool isRightToLeft;
	// [非選択状態]のGaugeSliderItemで表示するImageのSprite
	public Sprite[] defaultSprites;
	// [選択状態]のGaugeSliderItemで表示するImageのSprite
	public Sprite[] selectedSprites;
	// 選択状態に変化したときのイベント
	public ValueChangeEvent onValueChange;

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake(){
		// The items are built in Awake, so SetValue before Awake would hit a null array.
		base.Awake ();

		// sizeに指定した数だけ、アイテムの作成して、初期化する
		items = new GaugeSliderItem[size];
		for (int i = 0; i < items.Length; i++) {
			// defaultSprites and selectedSprites need at least size entries, or indexing throws.
			items[i] = Instantiate(itemPrefab);
			items[i].transform.SetParent(transform, false);
			// The value equals the creation index even when the visual order is reversed.
			items[i].Initialize(this, i, defaultSprites[i], selectedSprites[i]);
			if (isRightToLeft) {
				// Moving each new item to the front reverses the order, so item 0 ends up
				// rightmost under a horizontal layout.
				items[i].transform.SetAsFirstSibling();
			}
		}
	}

	/// <summary>
	/// 指定した値のアイテムを選択状態にする
	/// </summary>
	/// <param name="value">選択状態にしたいアイテムの値</param>
	public void SetValue(int value){
		// Out-of-range values snap to the nearest end item instead of throwing.
		ChangeCurrentItem (items [Mathf.Clamp (value, 0, items.Length - 1)]);
	}

	/// <summary>
	/// 画面を押し始めたとき
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerDown(PointerEventData eventData){
		// Items forward their own pointer-down events here, so a press on any item counts.
		isPointerDown = true;
	}

	/// <summary>
	/// 画面を押し終わったとき
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerUp(PointerEventData eventData){
		isPointerDown = false;
	}

	/// <summary>
	/// ポインタとGauge部分と衝突解除されたとき
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerExit(PointerEventData eventData){
	}

	/// <summary>
	/// ポインタとアイテム(各マス)が衝突したとき
	/// </summary>
	/// <param name="item">衝突したアイテム</param>
	public void OnSliderItemEnter(GaugeSliderItem item){
		// 押していなかったらなにもしない
		if (!isPointerDown) {
			// Hovering without a press never selects, which lets the user drag across items to
			// choose one.
			return;
		}

		// Selection follows the pointer while pressed and stays on the last item entered.
		ChangeCurrentItem (item);
	}

	/// <summary>
	/// 選択状態のアイテムを変更する
	/// </summary>
	/// <param name="item">変更後の選択状態にしたいアイテム</param>
	private void ChangeCurrentItem(GaugeSliderItem item){
		// すでに選択状態だったら何もしない
		if (currentItem != item) {
			// 選択状態を解除する
			if (currentItem != null) {
				// currentItem is null until the first selection, so nothing is deselected the
				// first time.
				currentItem.SetSelected (false);
			}

			// 選択状態にする
			item.SetSelected (true);

			// 選択状態のアイテムを更新する
			currentItem = item;

			// 選択状態の値が変化したときのコールバックを呼ぶ
			onValueChange.Invoke(item.GetValue());
		}
	}
}
