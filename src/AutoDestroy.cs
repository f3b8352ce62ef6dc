using UnityEngine;

// オブジェクトを破棄するクラス
public class AutoDestroy : MonoBehaviour {
	/// <summary>
	/// オブジェクトを破棄する
	/// </summary>
	public void DoDestory(){
		// Destroy is deferred to the end of the frame, so code after this call still sees the
		// object.
		Destroy (gameObject);
	}
}
