using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// エディタ用のクラスです.
	/// </summary>
	public class AdManagerInstanceEditor : AdManagerScript
	{
		#region AdManagerScriptから継承

		/// <summary>
		/// The base Awake loads the info assets and the reward manager, which the editor methods
		/// below do not use.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
		}
		
		protected override void Update()
		{
		}

		/// <summary>
		/// 各広告の初期化処理を実行します.
		/// </summary>
		public override void Initialize()
		{
		}
		/// <summary>
		/// バナー広告の表示をします.
		/// </summary>
		public override void ShowBanner( BannerAdType _top, BannerAdType _bottom )
		{
		}
		/// <summary>
		/// バナー広告の非表示をします.
		/// </summary>
		/// <param name="_position"></param>
		public override void HideBanner( BannerPosition _position )
		{
		}
		/// <summary>
		/// 全画面広告の表示をします.
		/// </summary>
		public override void ShowInterstitial(UnityAction<bool> _callback, string _spotId = "", bool _useInterval = false )
		{
			// Reports success at once with no ad; the spot ID and interval are ignored, so editor
			// runs never count toward the interval.
			if( _callback == null ) { return; }
			_callback(true);
		}
		/// <summary>
		/// 報酬付き動画広告の再生をします.
		/// </summary>
		public override void PlayRewardVideo( UnityAction<bool, string> _callback )
		{
			if( _callback == null ) { return; }
			// Always grants the reward, so reward paths can be tested without a device.
			_callback(true, string.Empty );
		}

		/// <summary>
		/// Five広告を表示します
		/// </summary>
		public override void ShowFiveAd( UnityAction<float> _callback )
		{
			// The editor loading screen always gets the full five-second progress, as if the Five
			// ad had loaded.
			StartCoroutine( ExecFiveAd( _callback ) );
		}

		IEnumerator ExecFiveAd( UnityAction<float> _callback )
		{
			// Same timing as the device version: 0 first, whole percent up to 5 s, then 100.
			float _start = Time.realtimeSinceStartup;
			float _seconds = 0.0f;
			// とりあえず 0 を 送る.
			_callback(_seconds);
			yield return null;
			
			// 5秒以上になるまで.
			while( true )
			{
				_seconds = Time.realtimeSinceStartup - _start;
				if( _seconds >= 5.0f ) { break; }
				float _ret = Mathf.Floor( ( _seconds / 5.0f ) * 100.0f );
				_callback( _ret );
				yield return null;
			};
			
			// 演出を終了する.
			_callback(100.0f);
		}

		/// <summary>
		/// Five広告を非表示で新しい広告を取得する
		/// </summary>
		public override void HideFiveAd()
		{
			
		}

		/// <summary>
		/// Polymorphics広告を表示する
		/// </summary>
		public override void ShowPolymorphicsPIPAd()
		{
		}
		
		/// <summary>
		/// Polymorphics広告を表示する
		/// </summary>
		public override void ShowPolymorphicsRectangleAd()
		{
		}

		/// <summary>
		/// GoodAD広告の表示に失敗したら.
		/// </summary>
		public override void GoodADShowFailed()
		{
		}

		/// <summary>
		/// ポリモーフィクスのRM広告を初期化しそのあと表示する.
		/// <param name="_rect">RectTransform.</param>
		/// <param name="_camera">カメラ.</param>
		/// </summary>
		public override void InitPolymorphicRMAd( RectTransform _rect,Camera _camera )
		{
		}
		
		/// <summary>
		/// ポリモーフィクスのPIP広告を非表示にする.
		/// </summary>
		public override void HidePolymorphicsPIPAd()
		{
		}
		/// <summary>
		/// ポリモーフィクスのRM広告を非表示にする.
		/// </summary>
		public override void HidePolymorphicsRMAd()
		{
		}

		/// <summary>
		/// ローディング画面の広告を表示する
		/// </summary>
		public override void ShowLoadingAd( UnityAction<float> _callback, RectTransform _rect,Camera _camera )
		{
		}

		#endregion // AdManagerScript
	}
}
