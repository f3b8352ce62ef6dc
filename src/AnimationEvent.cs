/*
 * Exposes two parameterless methods that keyframe events on an animation clip can call by name,
 * each invoking its inspector-assigned UnityEvent when one is set.
 */
using UnityEngine;
using UnityEngine.Events;

// アニメーションのキーフレームで呼び出すための、AnimationEventの独自実装
public class AnimationEvent : MonoBehaviour {
	// アニメーション開始時に呼び出すイベント
	public UnityEvent onAnimationStartEvent;
	// アニメーション終了時に呼び出すイベント
	public UnityEvent onAnimationEndEvent;
	
	/// <summary>
	/// アニメーション開始時
	/// </summary>
	void OnAnimationStart(){
		if (onAnimationStartEvent != null) {
			onAnimationStartEvent.Invoke ();
		}
	}

	/// <summary>
	/// アニメーション終了時
	/// </summary>
	void OnAnimationEnd(){
		if (onAnimationEndEvent != null) {
			onAnimationEndEvent.Invoke ();
		}
	}
}
