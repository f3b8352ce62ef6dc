using UnityEngine;
using System.Collections;

// スクリーンショットの保存
// 説明：外部の共有イベントに渡すためにスクリーンショットが必要だった。
//     iPhoneの共有できるアプリの仕様として、スクリーンショットを外部関数に渡さなければならない
//     また、UnityのScreenShotをそのまま渡すと画面が二度正方形になってしまうため、
//     ファイルに保存してから、外部に渡しているという状態
//     また、iPhotoの仕様上、Documentsディレクトリは共有に使用できないので、
//     persistentDataパスに保存しています
public class ScreenShot {
	
	/// <summary>
	/// スクリーンショットを撮影して、保存するコルーチン
	/// </summary>
	/// <returns>The screen shot.</returns>
	public static IEnumerator CaptureScreenShot(){
		// 撮影するために、一フレーム待つ
		yield return new WaitForEndOfFrame();

		// スクリーンショットの取得
		Application.CaptureScreenshot ("ss.png");
	}

	/// <summary>
	/// スクリーンショットの保存パスを取得
	/// </summary>
	/// <returns>スクリーンショットの保存パス</returns>
	public static string GetScreenShotPath(){
		return Application.persistentDataPath + "/ss.png";
	}
}
