/*
 * Static helpers for ad layout: a check for a 16:9 screen in either orientation, a factory for the
 * two supported banner types, and conversion of a RectTransform into a screen-pixel rectangle.
 */
using UnityEngine;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// 広告用のユーティリティクラス.
	/// </summary>
	public static class AdUtilityScript
	{
		/// <summary>
		/// 16:9の端末かどうか.
		/// 縦横どちらの向きでも長辺:短辺が16:9ならtrueを返します.
		/// </summary>
		public static bool Check16x9Device()
		{
			int _long = Mathf.Max( Screen.width, Screen.height );
			int _short = Mathf.Min( Screen.width, Screen.height );
			// Cross-multiplying avoids float division. For 1920x1080, both sides give 17280, so
			// the result is true. For 2436x1125, the sides give 21924 and 18000, so the result is
			// false.
			return _long * 9 == _short * 16;
		}

		/// <summary>
		/// バナー広告のインスタンスを生成します.
		/// iMobileとアドフリ以外のタイプはnullを返します.
		/// </summary>
		/// <param name="_type">バナー広告のタイプ.</param>
		/// <param name="_position">表示ポジション.</param>
		public static BannerBase CreateBannerInstance( AdManagerScript.BannerAdType _type, AdManagerScript.BannerPosition _position )
		{
			switch( _type )
			{
				case AdManagerScript.BannerAdType.IMOBILE:
					return new BannerImobile( _position );
				case AdManagerScript.BannerAdType.ADFURI:
					return new BannerAdfuri( _position );
				default:
					return null;
			}
		}

		/// <summary>
		/// RectTransformの矩形をスクリーン座標(ピクセル、左下原点)の矩形に変換します.
		/// カメラがnullの場合はワールド座標をそのままスクリーン座標とします(Overlayキャンバス).
		/// </summary>
		/// <param name="_rect">変換するRectTransform.</param>
		/// <param name="_camera">キャンバスを映すカメラ.</param>
		public static Rect ConvertRectTransformToScreenPos( RectTransform _rect, Camera _camera )
		{
			// GetWorldCorners fills exactly four entries, so the array must have length 4.
			Vector3[] _corners = new Vector3[4];
			_rect.GetWorldCorners( _corners );

			// Starting from the extreme values lets the first corner set all four bounds. Taking
			// the min and max over every corner keeps the box correct even when the rect is
			// rotated.
			float _xMin = float.MaxValue, _yMin = float.MaxValue;
			float _xMax = float.MinValue, _yMax = float.MinValue;
			for( int i = 0; i < _corners.Length; i++ )
			{
				Vector3 _pos = ( _camera != null ) ? _camera.WorldToScreenPoint( _corners[i] ) : _corners[i];
				_xMin = Mathf.Min( _xMin, _pos.x );
				_yMin = Mathf.Min( _yMin, _pos.y );
				_xMax = Mathf.Max( _xMax, _pos.x );
				_yMax = Mathf.Max( _yMax, _pos.y );
			}
			return new Rect( _xMin, _yMin, _xMax - _xMin, _yMax - _yMin );
		}
	}
}
