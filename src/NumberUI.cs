using UnityEngine;
using UnityEngine.UI;

// 数値画像のもとのUI
public class NumberUI : MonoBehaviour {
	// 数値画像
	public Sprite[] numberSprites;
	// 桁数アイテム(各桁の画像を登録しておくクラス)
	public Image[] digits;
	// 画面に表示している数値
	public int currentNumber;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start(){

	}

	/// <summary>
	/// 数値を表示する
	/// </summary>
	/// <param name="num">表示する数値</param>
	public void Set(int num){
		// 表示数値として、指定した数値を記録しておく
		currentNumber = num;
		
		// 以下の処理を通して、指定した数値を表示していく
		int left = num;
		// Digit 0 is the ones place, so digits must be ordered from the lowest place upward.
		for (int i = 0; i < digits.Length; i++) {
			// i == 0 always shows one digit, so zero renders as a single "0".
			if (left > 0 || i == 0) {
				// 現在の桁の数値を取り出す
				int digit = left % 10;
				// Digits above digits.Length are dropped silently, e.g. 12345 on 3 images shows
				// 345.
				left /= 10;
				
				// 描画する数値の更新
				digits[i].gameObject.SetActive(true);
				// numberSprites must hold at least 10 sprites, indexed by digit value.
				digits [i].sprite = numberSprites [digit];
				digits [i].SetNativeSize ();
			} else {
				// 現在の桁の数値を表示しない
				digits[i].gameObject.SetActive(false);    
			}
		}
	}
}
