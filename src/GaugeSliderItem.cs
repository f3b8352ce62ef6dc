using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// GaugeSliderの一つのアイテム(各マス)
public class GaugeSliderItem : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler {
	// 自身の選択するId
	private int value;
	// 自分が所属しているGaugeSlider
	private GaugeSlider slider;

	// 表示を切り替えるImage
	public Image image;
	// 非選択状態のSprite
	private Sprite defaultSprite;
	// 選択状態のSprite
	private Sprite selectedSprite;
	/// <summary>
	/// The cursor is optional. When it is null, only the sprite shows the selection.
	/// </summary>
	public GameObject cursor;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="slider">自分が所属しているGaugeSlider</param>
	/// <param name="value">選択する値</param>
	/// <param name="defaultSprite">非選択状態のSprite</param>
	/// <param name="selectedSprite">選択状態のSprite</param>
	public void Initialize(GaugeSlider slider, int value, Sprite defaultSprite, Sprite selectedSprite){
		// Initialize must run before any pointer event, since the handlers dereference slider.
		this.slider = slider;
		this.value = value;
		this.defaultSprite = defaultSprite;
		this.selectedSprite = selectedSprite;

		// This shows the unselected look at once, so every item starts unselected.
		SetSelected (false);
	}

	/// <summary>
	/// 自分が表している値を取得
	/// </summary>
	/// <returns>自分が表している値</returns>
	public int GetValue(){
		return value;
	}

	/// <summary>
	/// アイテムにポインタが衝突したとき
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerEnter(PointerEventData eventData){
		// The slider ignores this unless a press is active, which allows selection by sliding.
		slider.OnSliderItemEnter (this);
	}

	/// <summary>
	/// 画面を押し始めたとき
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerDown(PointerEventData eventData){
		// 画面を押し始めたときのコールバックを呼ぶ
		slider.OnPointerDown (eventData);

		// ポインタとアイテムが衝突したときのコールバックを呼ぶ
		slider.OnSliderItemEnter (this);
	}

	/// <summary>
	/// 画面を押し終りたとき
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerUp(PointerEventData eventData){
		// 画面を押し終りたときのコールバックを呼ぶ
		slider.OnPointerUp (eventData);
	}

	/// <summary>
	/// ポインタとアイテムとの衝突が解除されたとき
	/// </summary>
	/// <param name="eventData">スクロールのイベントデータ</param>
	public void OnPointerExit(PointerEventData eventData){
		// ポインタとアイテムとの衝突が解除されたときのコールバックを呼ぶ
		slider.OnPointerExit (eventData);
	}

	/// <summary>
	/// 選択状態かどうか
	/// </summary>
	/// <param name="isSelect">選択状態かどうか</param>
	public void SetSelected(bool isSelect){
		// 表示を切り替える
		image.sprite = isSelect ? selectedSprite : defaultSprite;
		// SetNativeSize resizes the image to each sprite's pixel size, so the two sprites may
		// differ in size.
		image.SetNativeSize();
		
		// 選択カーソルの表示を切り替える
		if (cursor != null) {
			// The same flag drives the sprite and the cursor, so the two never disagree.
			cursor.SetActive (isSelect);
		}
	}
}
