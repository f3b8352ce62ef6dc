using UnityEngine;

// スローモーション用のパーティクル
[RequireComponent (typeof(ParticleSystem))]
public class UnscaledTimeParticle : MonoBehaviour {
	// パーティクル本体への参照
	ParticleSystem particleSystem;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake () {
		// The component type is guaranteed by RequireComponent.
		particleSystem = GetComponent<ParticleSystem> ();
	}
	
	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	void Update () {
		// Unscaled time keeps particles at full speed under slow motion. The false restart flag
		// makes each call continue the simulation.
		particleSystem.Simulate (Time.unscaledDeltaTime, true, false);
	}
}
