/*
 * Tracks one rewarded video request across asynchronous status reports. Initialize hands the
 * observer GameObject to AdfurikunMovieRewardUtility, and statuses later arrive through
 * MovieRewardCallbackExec. There, OK or NG record readiness, and PLAYING, FINISHED or ERROR record
 * playback progress. PlayRewardVideo refuses at once unless readiness is OK; otherwise it stores
 * the callback and starts playback. Execute, polled each frame by AdManagerInstanceDevice.Update,
 * delivers the stored callback once playback succeeds or fails, then returns to IDLE.
 */
using UnityEngine;
using UnityEngine.Events;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// 報酬付き動画のマネージャークラス.
	/// </summary>
	public class RewardVideoManagerScript
	{
		// 動画広告再生状態.
		private enum PlayStatus
		{
			// 待機中.
			IDLE = 0,
			// 再生中.
			PLAYING,
			// 再生成功.
			SUCCESS,
			// 再生失敗.
			FAILED
		}
		
		private static RewardVideoManagerScript ms_Instance;
		/// <summary>
		/// Readiness; only ADF_MOVIESTATUS_OK lets a video start.
		/// </summary>
		private AdfurikunMovieRewardUtility.ADF_MovieStatus m_AdfuriState;
		/// <summary>
		/// Starts as IDLE, the enum's zero value.
		/// </summary>
		private PlayStatus m_PlayStatus;
		// 再生終了コールバック.
		private UnityAction<bool, string> m_PlayEndCallback;
		
		public RewardVideoManagerScript()
		{}

		/// <summary>
		/// 実行.
		/// </summary>
		public void Execute()
		{
			// イベント完了待ち.
			if( m_PlayEndCallback != null && m_PlayStatus != PlayStatus.IDLE )
			{
				// 再生成功.
				if( m_PlayStatus == PlayStatus.SUCCESS )
				{
					// 再生成功イベント実行.
					m_PlayEndCallback( true, string.Empty );
					// Clearing the callback makes it fire once; the null check below then resets
					// the status to IDLE.
					m_PlayEndCallback = null;
				}
				// 再生失敗.
				else if( m_PlayStatus == PlayStatus.FAILED )
				{
					m_PlayEndCallback( false, "動作の再生に失敗しました" );
					m_PlayEndCallback = null;
				}
				
				// イベントが解放されていたら.
				if( m_PlayEndCallback == null )
				{				
					// 待機状態にする.
					m_PlayStatus = PlayStatus.IDLE;
				}
			}
		}
		
		/// <summary>
		/// 再生可能かどうか.
		/// </summary>
		bool IsValidRewardVideo()
		{
			// 状態がロード可能ステータスだったら.
			switch( m_AdfuriState )
			{
				case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIESTATUS_OK:
					return true;
				default:
					break;
			}
			return false;
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize( GameObject _observerObject )
		{
			// 報酬付き動画広告初期化.
			AdfurikunMovieRewardUtility.instance.setMovieRewardSrcObject( _observerObject );
			// The observer is set first. AdManagerInstanceDevice passes its own GameObject, whose
			// MovieRewardCallback forwards each status to MovieRewardCallbackExec.
			AdfurikunMovieRewardUtility.instance.initializeMovieReward();
		}

		/// <summary>
		/// 報酬付き動画広告の再生.
		/// 一回呼び出したら再生が完了するまで再度実行しない様に.
		/// </summary>
		public void PlayRewardVideo( UnityAction<bool, string> _callback )
		{
			// 再生できる状態かどうか.
			if( IsValidRewardVideo() == false ) 
			{ 
				// Fails immediately without storing the callback, so no later Execute call reports
				// this request.
				_callback( false, "動画の準備が出来ていません。" );
				return;
			}

			// コールバック設定.
			m_PlayEndCallback = _callback;

			// 報酬付き動画再生.
			AdfurikunMovieRewardUtility.instance.playMovieReward();
		}

		// 報酬付き動画コールバック.
		public void MovieRewardCallbackExec( AdfurikunMovieRewardUtility.ADF_MovieStatus _state )
		{
			switch (_state)
			{
			// ロード可能
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIESTATUS_OK:
				// 取得した準備状況を返しておく.
				m_AdfuriState = _state;
				break;
				
				// ロード不可能
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIESTATUS_NG:
				// ロード確定状態を返しておく.
				m_AdfuriState = _state;
				break;
				
				// 再生失敗.
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIESTATUS_ERROR:
				// 再生に失敗した.
				m_PlayStatus = PlayStatus.FAILED;
				break;
				
				// 再生中イベント.
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIESTATUS_PLAYING:
				// 再生中にする.
				m_PlayStatus = PlayStatus.PLAYING;
				break;
				
				// 再生完了イベント.
			case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIESTATUS_FINISHED:
				// 再生完了.
				m_PlayStatus = PlayStatus.SUCCESS;
				break;			
			default:
				// Any other status, such as NONE, clears readiness, so PlayRewardVideo fails until
				// OK arrives again; m_PlayStatus is left as it was.
				m_AdfuriState = AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIESTATUS_NONE;
				break;
			}		
		}
	}
}
