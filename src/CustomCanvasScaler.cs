/*
 * Configures a CanvasScaler once at start so the reference layout follows the screen's aspect,
 * capping the reference resolution at maxSize, then sets each target camera's orthographic size
 * from the chosen reference height.
 */
using UnityEngine;
using UnityEngine.UI;

// 最大・最小解像度を持たせるための機能を追加したCanvasScaler
public class CustomCanvasScaler : MonoBehaviour {
	// UnityのCanvasScaler
	public CanvasScaler scaler;
	// 対象のカメラ(カメラのサイズを変更する)
	public Camera[] targetCameras;
	// 最大解像度
	public Vector2 maxSize = new Vector2(720, 1136);

	/// <summary>
	/// 初期化
	/// </summary>
	void Start(){
		// 常に幅と高さを考慮
		scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;

		// 縦横どっち短いかを調べて、どう調整するかを変える
		float h = scaler.referenceResolution.x / Screen.width * Screen.height;
		float size = 0f;
		// h is the screen height in reference-width units; e.g. reference 640x960 on a 1080x2160
		// screen gives h = 640/1080*2160 = 1280, taller than the reference, and above maxSize.y
		// 1136 it is capped.
		if (h > scaler.referenceResolution.y) {
			if(h > maxSize.y){
				scaler.referenceResolution = maxSize;
				scaler.matchWidthOrHeight = 1f;
				size = maxSize.y;
			} else {
				scaler.matchWidthOrHeight = 0f;
				size = h;
			}
		} else {
			// Otherwise the screen is relatively wider, and w is its width in reference-height
			// units, capped the same way against maxSize.x.
			float w = scaler.referenceResolution.y / Screen.height * Screen.width;
			if(w > maxSize.x){
				scaler.referenceResolution = maxSize;
				scaler.matchWidthOrHeight = 0f;
				size = maxSize.x / Screen.width * Screen.height;
			} else {
				scaler.matchWidthOrHeight = 1f;
				size = scaler.referenceResolution.y;
			}
		}

		// 対象のカメラをUIにあわせて調整する
		if (targetCameras != null && targetCameras.Length > 0) {
			foreach (Camera targetCamera in targetCameras) {
				// An orthographic size of height/200 means 100 pixels per world unit across half the
				// height, e.g. 1136 gives 5.68.
				targetCamera.orthographicSize = size / 200f;
			}
		}
	}
}
