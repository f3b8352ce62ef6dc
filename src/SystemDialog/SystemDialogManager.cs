/*
 * Settings scene. Start copies the saved volumes, mute states and notification setting into the
 * controls, then opens the system dialog with a close callback that unloads the "07_System" scene.
 * Each handler writes its change straight to SoundManager or LocalNotificationManager, and the
 * toggles stand for "enabled", so mute values are inverted.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SystemDialog
{
	/// <summary>システムダイアログ管理</summary>
	public class SystemDialogManager : MonoBehaviour
	{
		/// <summary>システムダイアログ</summary>
		public Dialog dialogSystem;

		/// <summary>BGM音量値</summary>
		public GaugeSlider bgmSlider;
		/// <summary>BGM有効化</summary>
		public Toggle bgmEnable;

		/// <summary>SE音量値</summary>
		public GaugeSlider seSlider;
		/// <summary>SE有効化</summary>
		public Toggle seEnable;

		/// <summary>通知有効化</summary>
		public Toggle notification;

		/// <summary>クレジットダイアログ</summary>
		public Dialog dialogCredit;


		// Use this for initialization
		void Start()
		{
			//BGMの設定を反映
			bgmSlider.SetValue(SoundManager.GetBGMVolume());
			// A toggle that is on means sound is on, so the saved mute flag is inverted.
			bgmEnable.isOn = !SoundManager.GetBGMMute();

			//SEの設定を反映
			seSlider.SetValue(SoundManager.GetSEVolume());
			seEnable.isOn = !SoundManager.GetSEMute();

			//通知の設定を反映
			if(notification != null)
			{
				// The notification toggle is optional.
				notification.isOn = LocalNotificationManager.UseLocalNotification;
			}
			
			//システムダイアログ表示
			if(dialogSystem != null)
			{
				dialogSystem.Open();
				// Closing the dialog unloads this settings scene.
				dialogSystem.AddCallback(OnCloseDialog);
			}
		}
		/// <summary>ダイアログ終了時</summary>
		public void OnCloseDialog()
		{
			SceneBase.MainSceneBase.UnloadScene("07_System");
		}

		/// <summary>BGM音量変更</summary>
		public void OnChangeBGMVolume(int volume)
		{
			SoundManager.SetBGMVolume(volume);
		}

		/// <summary>BGM有効化変更</summary>
		public void OnChangeBGMEnable(bool enable)
		{
			SoundManager.PlayPressSE();
			SoundManager.SetBGMMute(!enable);
		}

		/// <summary>SE音量変更</summary>
		public void OnChangeSEVolume(int volume)
		{
			SoundManager.SetSEVolume(volume);
		}

		/// <summary>SE有効化変更</summary>
		public void OnChangeSEEnable(bool enable)
		{
			SoundManager.PlayPressSE();
			SoundManager.SetSEMute(!enable);
		}

		/// <summary>通知有効化変更</summary>
		public void OnChangeNotification(bool enable)
		{
			SoundManager.PlayPressSE();
			LocalNotificationManager.SetUseLocalNotification(enable);
		}

		/// <summary>規約表示押下時</summary>
		public void OnPressTerms()
		{
			SoundManager.PlayPressSE();
			// Opens the terms page through Application.OpenURL.
			Application.OpenURL("http://www.gamestudio.example/policy/darkrogue2/policy.html");
		}

		/// <summary>クレジット押下時</summary>
		public void OnPressCredit()
		{
			dialogCredit.Open();
		}

		/// <summary>IAP復元</summary>
		public void OnPressRestore()
		{
			SoundManager.PlayPressSE();
			// The restore result callback does nothing.
			PurchaseManager.Instance.Restore((bool _result) => { });
		}
	}
}
