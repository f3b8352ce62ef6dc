using UnityEngine;
using UnityEngine.Events;
using System;

namespace jp.co.lanvivia.melvazo.ad
{
	/// <summary>
	/// 広告管理のクラスです.
    /// </summary>
    public abstract class AdManagerScript : MonoBehaviour
    {
		/// <summary>
		/// バナー広告のタイプ.
		/// </summary>
		public enum BannerAdType
		{
			IMOBILE = 0,    // iMobile.
			ADFURI = 1,     // アドフリ.
			UNKNOWN,        // 不明.
		}

		/// <summary>
		/// バナー広告のポジション.
		/// </summary>
		public enum BannerPosition
		{
			TOP = 0,		// 上.
			BOTTOM = 1,		// 下.
			BOTH = 2,		// 上と下.
			UNKNOWN			// 不明.
		}

		// インスタンス.
		static AdManagerScript ms_Instance;

		// 報酬付き動画管理クラス.
		protected RewardVideoManagerScript m_RewardVideoScript;

        // iMobile 広告情報.
        protected ImobileAdInfo m_ImobileAdInfo;

		// Five広告情報クラス.
		protected FiveAdInfo m_FiveAdInfo;

        // Polymorphics 広告情報.
        protected PolymorphicsAdInfo m_PolymorphicsAdInfo;

		// Native広告を初期化済みかどうか.
		public bool m_InitializeAdfuriNativeAd;

        /// <summary>
        /// iMobile 広告情報を返します.
        /// </summary>
        public ImobileAdInfo imobileAdInfo { get { return m_ImobileAdInfo; } }

		/// <summary>
		/// Five広告情報クラスを返す.
		/// </summary>
		public FiveAdInfo fiveAdInfo{ get { return m_FiveAdInfo; } }

        /// <summary>
        /// Polymorphics 広告情報を返します.
        /// </summary>
        public PolymorphicsAdInfo polymorphicsAdInfo { get { return m_PolymorphicsAdInfo; } }
        
        /// <summary>
        /// インスタンスを返します.
        /// </summary>
        public static AdManagerScript Instance
        {
            get
			{
                if ( ms_Instance == null )
				{
					// シーン上にオブジェクトが在るかどうか.
					Action<Type> _act = ( _type ) =>
					{
						// シーン上になければ生成して破棄されないようにする.
						if( ( ms_Instance = ( AdManagerScript )FindObjectOfType( _type ) ) == null )
						{
							ms_Instance = new GameObject ("AdManagerScript").AddComponent( _type ) as AdManagerScript ;
							GameObject.DontDestroyOnLoad( ms_Instance.gameObject );
						}
					};

					#if UNITY_EDITOR
					// エディタ用.
                    _act( typeof( AdManagerInstanceEditor ) );
					#else 
					// デバイス用.
					_act( typeof( AdManagerInstanceDevice ) );
					#endif
				}
                return ms_Instance;
            }
        }
        
        /// <summary>
        /// 起動時に呼ばれます.
        /// </summary>
        protected virtual void Awake()
        {
			m_RewardVideoScript = new RewardVideoManagerScript();

            DontDestroyOnLoad(this.gameObject);
			// ネイティブ広告を初期化済みかどうか.
			m_InitializeAdfuriNativeAd = false;
            
            m_ImobileAdInfo = Resources.Load<ImobileAdInfo>( "iMobile/ImobileAdInfo_Android" );
			
			m_FiveAdInfo = Resources.Load<FiveAdInfo>( "Five/FiveAdInfo_Android" );

			m_PolymorphicsAdInfo = Resources.Load<PolymorphicsAdInfo>( "Polymorphics/PolymorphicsAdInfo_Android" );
        }

        /// <summary>
        /// 更新.
        /// </summary>
        protected virtual void Update()
        {
        }

		/// <summary>
		/// 各広告の初期化処理を実行します.
		/// </summary>
		public abstract void Initialize();

		/// <summary>
		/// バナー広告の表示をします.
		/// </summary>
		public abstract void ShowBanner( BannerAdType _top, BannerAdType _bottom );
        
		/// <summary>
		/// バナー広告の非表示をします.
		/// </summary>
		/// <param name="_position"></param>
		public abstract void HideBanner( BannerPosition _position );

		/// <summary>
		/// 全画面広告の表示をします.
		/// </summary>
		/// <param name="_callback"></param>
		/// <param name="_spotId"></param>
		/// <param name="_useInterval"></param>
		public abstract void ShowInterstitial(UnityAction<bool> _callback, string _spotId = "", bool _useInterval = false );
        
		/// <summary>
		/// 報酬付き動画広告の再生をします.
		/// </summary>
		public abstract void PlayRewardVideo( UnityAction<bool, string> _callback );

		/// <summary>
		/// ローディング画面の広告を表示する
		/// </summary>
		public abstract void ShowLoadingAd( UnityAction<float> _callback, RectTransform _rect, Camera _camera );
		
		/// <summary>
		/// Five広告を表示します
		/// </summary>
		public abstract void ShowFiveAd(UnityAction<float> _callback);
		
		/// <summary>
		/// ポリモーフィクスのRM広告を初期化しそのあと表示する.
		/// <param name="_rect">幅を取得するレクトトランスフォーム.</param>
		/// <param name="_camera">カメラ.</param>
		/// </summary>
		public abstract void InitPolymorphicRMAd( RectTransform _rect, Camera _camera );
		
		/// <summary>
		/// Polymorphics広告を表示する
		/// </summary>
		public abstract void ShowPolymorphicsPIPAd();
		
		/// <summary>
		/// Polymorphics広告を表示する
		/// </summary>
		public abstract void ShowPolymorphicsRectangleAd();

		/// <summary>
		/// ポリモーフィクスのPIP広告を非表示にする.
		/// </summary>    
		public abstract void HidePolymorphicsPIPAd();
		/// <summary>
		/// ポリモーフィクスのRM広告を非表示にする
		/// </summary>
		public abstract void HidePolymorphicsRMAd();
		
		/// <summary>
		/// Five広告を非表示で新しい広告を取得する
		/// </summary>
		public abstract void HideFiveAd();

		/// <summary>
		/// GoodAD広告の表示に失敗したら.
		/// </summary>
		public abstract void GoodADShowFailed();
    }
}
