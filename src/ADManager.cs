/*
 * Wraps the ad script's reward video: sound is muted while it plays, an analytics event is tracked
 * when it ends, and the result is passed on to the caller.
 */
using jp.co.lanvivia.melvazo.ad;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 広告管理クラス
/// </summary>
public class ADManager : MonoBehaviour
{
	/// <summary>
	/// 開始時に呼ばれる処理
	/// </summary>
	void Start()
	{
		AdManagerScript.Instance.Initialize();
	}

	/// <summary>
	/// リワード動画広告を再生する
	/// </summary>
	public static void PlayRewardVideo(UnityAction<bool, string> callback)
	{
		SoundManager.MuteWhileShowAD(true);
		AdManagerScript.Instance.PlayRewardVideo((_result, _error) =>
		{
			SoundManager.MuteWhileShowAD(false);
			var adjustEvent = new com.adjust.sdk.AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
			com.adjust.sdk.Adjust.trackEvent(adjustEvent);
			// The analytics event is sent whether or not the video succeeded, and failures are
			// also logged.
			callback?.Invoke(_result, _error);

			if (!_result)
				Debug.Log(_error);
		});
	}

	/// <summary>
	/// 広告が配信されなかった時に呼ばれる
	/// </summary>
	void ReturnNoAd()
	{
		AdManagerScript.Instance.GoodADShowFailed();
	}
}
