using UnityEngine;
using UnityEngine.UI;

// Imageで作成した、左右(上下)に伸縮するゲージ
public class Gauge : MonoBehaviour {
	// ゲージ本体のImage
	public Image targetImage;
	// 左(下)端から上書きしないピクセル数
	public int leftOffset;
	// 右(上)端から上書きしないピクセル数
	public int rightOffset;
	// 左(下)端から上書きしないピクセル数をFloat型で保持したもの
	private float leftOffsetFloat;
	// ゲージが伸びる長さをFloat型で保持したもの
	private float fillLength;

	/// <summary>
	/// ゲージの初期化
	/// </summary>
	protected virtual void Start(){
		// 指定したとOffsetをFloat型に変換し、フィルに使うゲージのサイズを計算する
		leftOffsetFloat = leftOffset / targetImage.sprite.rect.width;
		// Offsets are sprite pixels turned into fill fractions, e.g. 10 and 10 on a 200 px sprite
		// give a start of 0.05 and a span of 0.9.
		fillLength = 1 - (leftOffset + rightOffset) / targetImage.sprite.rect.width;
	}

	/// <summary>
	/// ゲージを指定した値に伸縮する
	/// </summary>
	/// <param name="value">伸縮する値(0.0~1.0)</param>
	public void Set(float value){
		// The fill always stays within [left offset, 1 - right offset], so the end caps are never
		// cut.
		targetImage.fillAmount = Mathf.Clamp01(value) * fillLength + leftOffsetFloat;
	}

	/// <summary>
	/// ゲージを指定した値に伸縮する
	/// </summary>
	/// <param name="value">現在の値</param>
	/// <param name="max">最大値(指定した値がmax以上だったら、ゲージは満タンに)</param>
	public void Set(int value, int max){
		// A max of zero gives Infinity, which Clamp01 turns into a full gauge, or NaN for a value
		// of zero, which it passes on as an undefined fill.
		Set ((float)value / max);
	}
}
