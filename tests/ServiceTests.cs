// The outside services (ads, billing, sharing, notifications) run through their stand-ins from the
// screens (issue 6); `look` shows what they did as `>` lines.
using System;
using System.Collections;
using System.Linq;
using DungeonResult;
using jp.co.lanvivia.melvazo.ad;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	[Fact] // job 22
	public void My_page_shows_the_banner_and_every_third_visit_an_interstitial_and_loading_shows_the_five_ad()
	{
		var play = Play.Start(true).ToMyPage();
		Assert.Contains("> Adfurikun banner 1 shown", play.Do("look"));
		string[] visit = { "press SceneBase LoadScene 11_Help", "wait 1", "press SceneBase LoadScene 01_MyPage", "wait 1", "look" };
		Assert.DoesNotMatch("banner|interstitial|GoodAd", play.Do(visit));
		Assert.Matches("> (Adfurikun interstitial 0|GoodAd random full-screen ad) shown and closed", play.Do(visit));
		Assert.DoesNotMatch("interstitial|GoodAd", play.Do(visit));
		var look = play.Do("press SceneBase LoadScene 04_DungeonChoose", "wait 1", "press DungeonChooseItem OnPress", "press DungeonChooseItem OnPress",
			"wait 1", "press EventManager OnPressSkip", "wait 1", "look");
		Assert.Contains("08_Loading", look);
		Assert.Matches(@"> Five ad \d+ shown at", look);
		Assert.Matches(@"> Five ad \d+ removed", play.Do("wait 5", "press LoadingManager OnPressNext", "wait 1", "look"));
		// every interstitial reports back, whichever ad the roll picks; a spot that is not ready reports failure
		Assert.All(Enumerable.Range(0, 20), i =>
		{
			bool? shown = null;
			AdManagerScript.Instance.ShowInterstitial(r => shown = r, string.Empty, false);
			Assert.True(shown);
		});
		var spot = AdManagerScript.Instance.imobileAdInfo.stageClear;
		IMobileSdkAdsUnityPlugin.stop(spot);
		bool? spotShown = null;
		AdManagerScript.Instance.ShowInterstitial(r => spotShown = r, spot, false);
		Assert.False(spotShown);
	}

	[Fact] // issue 6: job 22's reward video, offered on the result (job 12)
	public void The_reward_video_mutes_the_sound_while_it_plays_and_gives_a_loupe_only_when_watched()
	{
		var play = Play.Start(true, ",\"bgm_mute\":\"1\"").ToMyPage();
		var sound = UnityEngine.Object.FindObjectOfType<SoundManager>();
		ToResult(play, () => ParameterManager.DropTreasureList.Add(EquipManager.CreateLockedTreasure(EquipManager.GetEquipBaseData(1), 1, 201)));
		Assert.Contains("dialogs: dialogTreasure", play.Do("look"));
		int loupes = EquipManager.MagicLoupe;
		UnityEngine.Object.FindObjectOfType<DialogTreasure>().OnPressShowAD();
		Assert.True(sound.bgmSource.mute && sound.seSources.All(s => s.mute));
		var look = play.Do("wait 0.1", "look");
		Assert.Contains("> Adfurikun reward video", look);
		Assert.DoesNotContain("dialogTreasure", look);
		Assert.Equal(loupes + 1, EquipManager.MagicLoupe);
		// the player's own settings come back: BGM off, SE on
		Assert.True(sound.bgmSource.mute);
		Assert.DoesNotContain(sound.seSources, s => s.mute);
		// no video ready: the SDK says so and nothing is added
		play.Do("press SceneBase LoadScene 03_DungeonResult", "wait 1");
		AdManagerScript.Instance.SendMessage("MovieRewardCallback", new ArrayList { (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIESTATUS_NG, "", "" });
		look = play.Do("press DialogTreasure OnPressShowAD", "look");
		Assert.DoesNotContain("dialogTreasure", look);
		Assert.DoesNotContain("reward video", look);
		Assert.Equal(loupes + 1, EquipManager.MagicLoupe);
	}

	[Fact] // issue 6: the share on the result's rare-item dialog (job 12)
	public void Sharing_a_rare_item_posts_the_screenshot_shows_the_share_ad_and_heals_once()
	{
		var play = Play.Start(true, ",\"RARE_DROP_REVIEW\":\"1\"").ToMyPage();
		APManager.DecreaseAP(50);
		ToResult(play, () => ParameterManager.DropEquipList.Add(EquipManager.CreateEquipData(EquipManager.GetEquipBaseData(2), 1)));
		var look = play.Do("look", "press DialogItemGet OnPressShare True", "wait 0.1", "look");
		Assert.Contains("dialogs: dialogItemGet", look);
		Assert.Contains("> Share: ", look);
		Assert.Contains("[image " + play.SaveFolder + "/ss.png]", look);
		Assert.Contains("> i-mobile full-screen 0000005 shown and closed", look);
		Assert.Contains("> Share: ", play.Do("press DialogItemGet OnPressShare True", "wait 0.1", "look"));
		Assert.Equal(80, APManager.AP);
		Assert.Equal(1, APManager.ShareCount);
		Assert.Equal(1, AchievementManager.GetCount(AchievementManager.GetAchievementList().First(a => a.id == 1)));
	}

	[Fact] // issue 6: job 20's paid purchases
	public void A_paid_purchase_grants_nothing_unpaid_and_grants_once_when_the_store_takes_the_payment()
	{
		var play = Play.Start(true).ToMyPage();
		int loupes = EquipManager.MagicLoupe;
		// the goods tab's first row is the one-time pack of ten loupes (shop 15)
		var look = play.Do("press SceneBase LoadScene 09_Shop", "wait 1", "press ShopManager OnChangeTab False", "press ShopItem OnPress",
			"press DialogItem OnPressBuy", "look");
		Assert.Contains("> Billing: purchase jp.example.game.shop15 not paid", look);
		Assert.Contains("dialogs: dialogItem", look);
		Assert.False(Shop.ShopManager.Instance.processingObject.activeSelf);
		Assert.Equal(loupes, EquipManager.MagicLoupe);
		Billing.Store.ApproveNextPurchase();
		look = play.Do("press DialogItem OnPressBuy", "look");
		Assert.Contains("> Billing: purchase jp.example.game.shop15 paid", look);
		Assert.DoesNotContain("dialogItem", look);
		Assert.Equal(loupes + 10, EquipManager.MagicLoupe);
		Assert.Equal(1, ShopItemManager.GetParchaseHistory(15));
		// a unit through its paid button
		Billing.Store.ApproveNextPurchase();
		look = play.Do("press ShopManager OnChangeTab True", "press ShopItem OnPress", "press DialogUnit OnPressBuyEn", "look");
		Assert.Contains("> Billing: purchase jp.example.game.shop1 paid", look);
		Assert.True(UnitManager.IsCreatedUnit(6));
		Assert.Equal(1, ShopItemManager.GetParchaseHistory(1));
		Assert.Equal("0", PlayerPrefs.GetString("PURCHASE_PROCESSING"));
	}

	[Fact] // issue 6: a paid purchase the app did not finish (job 20)
	public void A_purchase_paid_when_the_app_stopped_is_granted_at_the_next_start()
	{
		// the store took the payment; the app stopped before granting it, its flag still set
		Billing.Store.ApproveNextPurchase();
		Billing.Store.Purchase("jp.example.game.shop13", paid => { });
		var play = Play.Start(true, ",\"PURCHASE_PROCESSING\":\"1\"").ToMyPage();
		Assert.Contains("> Billing: restore found 1", play.Do("look"));
		Assert.Equal(5, APManager.APPotion);
		Assert.Equal(1, ShopItemManager.GetParchaseHistory(13));
		Assert.Contains("> Billing: restore found 0", play.Do("press SceneBase AddScene 07_System", "wait 1", "press SystemDialogManager OnPressRestore", "look"));
		Assert.Equal(5, APManager.APPotion);
	}

	[Fact] // job 23 (and issue 6's notification test)
	public void Pausing_schedules_the_full_ap_and_come_back_reminders_when_allowed_and_resuming_clears_them()
	{
		var play = Play.Start(true, ",\"USE_LOCAL_NOTIFICATION\":\"1\"");
		var look = play.Do("look");
		Assert.Contains("> jp.co.code.icf.LocalNotification.clearNotification(1)", look);
		Assert.Contains("> jp.co.code.icf.LocalNotification.clearNotification(2)", look);
		play.ToMyPage().Do("look");
		APManager.DecreaseAP(10);
		long now = DateTime.UtcNow.ToUnixTime();
		look = play.Do("pause", "look");
		Assert.InRange(FireTime(look, 1) - now, 1799000, 1801000);
		Assert.InRange(FireTime(look, 2) - now, 12 * 3600000 - 60000, 12 * 3600000);
		look = play.Do("resume", "look");
		Assert.Contains("clearNotification(1)", look);
		Assert.Contains("clearNotification(2)", look);
		// switched off in the settings: kept, and nothing is scheduled
		play.Do("press SceneBase AddScene 07_System", "wait 1", "press SystemDialogManager OnChangeNotification False");
		Assert.Equal("0", PlayerPrefs.GetString("USE_LOCAL_NOTIFICATION"));
		Assert.DoesNotContain("sendNotification", play.Do("pause", "look"));
	}

	/// <summary>hands on what a run ends with (a cleared story set, its drops) and opens the result as the battle does.</summary>
	static void ToResult(Play play, Action drops)
	{
		DungeonHeaderManager.SetCurrentDungeonSet(DungeonHeaderManager.GetDungeonSet(2));
		ParameterManager.IsClear = true;
		EquipManager.Instance.showDialogMagicLoupeRate = 1f;
		drops();
		play.Do("press SceneBase LoadScene 03_DungeonResult", "wait 1");
	}

	static long FireTime(string look, int id)
	{
		var m = System.Text.RegularExpressions.Regex.Match(look, @"sendNotification\((\d+), " + id + ", ");
		Assert.True(m.Success, "no reminder " + id);
		return long.Parse(m.Groups[1].Value);
	}
}
