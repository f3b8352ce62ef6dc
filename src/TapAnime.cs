/*
 * On each left click or touch, moves the next object from animeObjects, in round-robin order, to
 * the pointer's world position and restarts it by switching it off and on.
 */
using UnityEngine;

// タッチしたときにアニメーションする機能を持ったクラス
public class TapAnime : MonoBehaviour {
	// アニメーションを行うカメラ
	public Camera animeCamera;
	// アニメーションを行うオブジェクト
	public GameObject[] animeObjects;
	// 現在のインデックス
	int currentIndex = 0;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		// アニメーションするオブジェクトは、非表示しておく
		foreach (GameObject animeObject in animeObjects) {
			animeObject.SetActive (false);
		}
	}

	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update () {
		// マウスボタンを押したとき
		if (Input.GetMouseButtonDown (0)) {
			// カメラを基に、スクリーン座標をステージ座標に変換する
			Vector3 touchPosition = animeCamera.ScreenToWorldPoint (Input.mousePosition);

			// 今回アニメーションをするオブジェクトを取得する
			GameObject animeObject = animeObjects [currentIndex];

			// アニメーションを行う座標を計算し、配置する
			touchPosition.z = animeObject.transform.position.z;
			// Keeping the object's own z preserves its depth relative to the camera.
			animeObject.transform.position = touchPosition;
			
			// なめらかなアニメーションが出来るように、オブジェクトを初期化する
			animeObject.SetActive (false);
			// Switching it off and on re-runs its enable step, so an object reused mid-animation
			// starts over.
			animeObject.SetActive (true);
			
			// 次回のIndexを計算しておく
			currentIndex = (currentIndex + 1) % animeObjects.Length;
		}
	}
}
