// One test for each job a player goes through from the title to a dungeon's result (JOBS.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssetBundles;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test walks one player journey through Play commands ("press", "wait", "look", "tap") and
/// checks the managers' state and the text that "look" prints. Helpers build saves, restart on the
/// same save folder and list the sound effects that play.
/// </summary>
public class JourneyTests
{
	[Fact] // job 2
	public void Title_taps_count_with_the_sound_on_the_clearing_one_start_follows_the_tutorial_and_clean_cache_reloads()
	{
		var play = Play.Start(true);
		var touch = AchievementManager.GetTitleTouchAchievement();
		for (int i = 1; i <= 11; i++)
		{
			// Stopping the sound effects first means Sounds() shows only what this tap played.
			SoundManager.StopSE();
			play.Do("press GameTitleManager OnPressCharlotte");
			// The count caps at 10, so the 11th tap still reads 10.
			Assert.Equal(Math.Min(i, 10), AchievementManager.GetCount(touch));
			// Only the tap that reaches 10 plays seMokou. The 11th tap is silent again.
			Assert.Equal(i == 10, Sounds().Contains("seMokou"));
		}
		Assert.Contains("00_DataDownload", play.Do("press GameTitleManager OnPressStart", "wait 0.5", "look"));
		// The three-second wait lets the download finish. Back on the title, clean cache is
		// pressed, and the next assert expects no asset bundle still loaded.
		play.Do("wait 3", "press SceneBase LoadScene 15_GameTitle", "wait 1", "press GameTitleManager OnPressCleanCache");
		Assert.Empty(AssetBundleManager.LoadedAssetBundles);
		Assert.Contains("01_MyPage", play.ToMyPage().Do("look"));
		// A fresh save starts with the event scene, while a save with PLAYED_TUTORIAL_DUNGEON set
		// starts on my page.
		Assert.Contains("14_Event", Play.Start().Do("press GameTitleManager OnPressStart", "wait 1", "look"));
		Assert.Contains("scenes: Root, 13_Footer, 01_MyPage", StartWith("\"PLAYED_TUTORIAL_DUNGEON\":\"1\"").Do("press GameTitleManager OnPressStart", "wait 1", "look"));
	}

	[Fact] // job 4
	public void Progress_comes_back_after_a_restart()
	{
		// The extra text is appended as further PlayerPrefs members, starting the save with coins
		// and loupes to spend.
		var play = Play.Start(true, ",\"COIN\":\"90000\",\"MAGIC_LOUPE\":\"2\"").ToMyPage();
		play.Do("press SceneBase LoadScene 09_Shop", "wait 1", "press ShopItem OnPress", "press DialogUnit OnPressBuyCoin", "wait 1");
		UnitManager.SetPartyUnit(3, UnitManager.GetUnitDataFromUnitId(6));
		var drops = new[] { 3, 5, 8 }.Select(id => EquipManager.CreateEquipData(EquipManager.GetEquipBaseData(id), id / 2)).ToList();
		EquipManager.AddEquipDatas(drops);
		UnitManager.GetPartyUnit(0).SetEquip(EQUIP_CATEGORY.WEAPON, drops[0]);
		UnitManager.GetPartyUnit(1).SetEquip(EQUIP_CATEGORY.ARMOR, drops[1]);
		UnitManager.GetPartyUnit(0).SetEquip(EQUIP_CATEGORY.ACCESSORY, drops[2]);
		EquipManager.AddLockedTreasures(new List<LockedTreasure> { EquipManager.CreateLockedTreasure(EquipManager.GetEquipBaseData(9), 3, 2) });
		// Clearing the new flag before adding the second treasure leaves one old and one new
		// treasure, so both isNew states go through the save.
		EquipManager.RemoveAllNewFlagLockedTreasure();
		EquipManager.AddLockedTreasures(new List<LockedTreasure> { EquipManager.CreateLockedTreasure(EquipManager.GetEquipBaseData(6), 4, 3) });
		UnitManager.AddExp(40);
		APManager.DecreaseAP(7);
		APManager.IncreaseAPPotion(2);
		APADManager.DecreaseAD(2);
		AchievementManager.IncreaseKillCount(3, 4);
		AchievementManager.IncreaseTitleTouchCount(10);
		AchievementManager.GetReward(AchievementManager.GetTitleTouchAchievement());
		DungeonHeaderManager.SetClearedDungeonSet(DungeonHeaderManager.GetDungeonSet(2));
		play.Do("press SceneBase AddScene 07_System", "wait 1", "press SystemDialogManager OnChangeBGMVolume 3", "press SystemDialogManager OnChangeSEEnable False");
		var before = Progress();
		Restart(play).ToMyPage();
		// The same Progress() string must be rebuilt from the save after the restart.
		Assert.Equal(before, Progress());
	}

	[Fact] // job 5
	public void The_first_run_plays_the_tutorial_from_the_event_through_battle_result_and_my_page_to_the_download()
	{
		var play = Play.Start();
		// Line breaks become " / ", the form in which look prints message text, so the messages
		// can be found in its output.
		var messages = TutorialManager.Instance.tutorialMessages.Select(m => m.Replace("\n", " / ")).ToArray();
		Assert.Contains("14_Event", play.Do("press GameTitleManager OnPressStart", "wait 1", "look"));
		var battle = play.Do("press EventManager OnPressSkip", "wait 1") + play.Fight();
		// The first ten messages show during the battle and the eleventh on the result. The ones
		// after that show across my page.
		Assert.All(messages.Take(10), m => Assert.Contains(m, battle));
		Assert.Contains("scenes: Root, 13_Footer, 03_DungeonResult", battle);
		Assert.Contains(messages[10], battle);
		// After the result, my page steps through its tutorial, including opening and closing
		// dialogs. It ends on the notification setting scene.
		var myPage = play.Do("wait 1", "press DungeonResultTutorial OnPress", "press DungeonResultManager OnPressNext", "wait 1", "look",
			"press MyPageTutorial OnPress", "press MyPageTutorial OnPressKantei", "look", "press MyPageTutorial OnPress", "press Dialog#1 Open", "look",
			"press Dialog#1 Close", "press Dialog Close", "look", "press MyPageTutorial OnPress", "look", "press MyPageTutorial OnPress", "look",
			"press MyPageTutorial OnPress", "wait 1", "look");
		Assert.All(messages.Skip(11), m => Assert.Contains(m, myPage));
		Assert.Contains("scenes: Root, 13_Footer, 18_NotificationSetting", myPage);
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYED_TUTORIAL"));
		Assert.Contains("01_MyPage", play.Do("press SceneBase LoadScene 00_DataDownload", "wait 3", "look"));
	}

	[Fact] // job 6
	public void My_page_shows_the_party_and_a_gift_box_only_while_a_reward_waits()
	{
		var play = Play.Start(true);
		// Ten title taps earn the title-touch reward, so one waits unclaimed and the gift box
		// shows.
		for (int i = 0; i < 10; i++) play.Do("press GameTitleManager OnPressCharlotte");
		var look = play.ToMyPage().Do("look");
		var page = MyPage.MyPageManager.Instance;
		Assert.Equal(UnitManager.GetPartyUnit(0).baseData.unit_img_3_name, page.characterImage.sprite.name);
		// Party slots 1 to 3 show as the small images, in order.
		Assert.Equal(new[] { 1, 2, 3 }.Select(i => UnitManager.GetPartyUnit(i).baseData.unit_img_2), page.sdCharacterImages.Select(s => s.sprite));
		Assert.Contains("hpNumber: " + UnitManager.GetHP() + "\n", look);
		Assert.Contains("atkNumber: " + UnitManager.GetAtk() + "\n", look);
		Assert.Contains("APGauge: 1.00", look);
		Assert.True(page.giftBox.activeSelf);
		Assert.Contains("05_Results", play.Do("press MyPageManager OnPressGiftBox", "wait 1", "look"));
		// Claiming the reward and reloading my page must hide the gift box.
		play.Do("press AchievementItem OnPress", "press SceneBase LoadScene 01_MyPage", "wait 1");
		Assert.False(MyPage.MyPageManager.Instance.giftBox.activeSelf);
	}

	[Fact] // job 7
	public void AP_comes_back_over_time_shows_in_its_gauge_and_window_and_its_max_rises_with_the_party_skill()
	{
		// saved with 40 AP and full in 1770 s: 10 points of 180 s still to come
		var saved = new[] { 40 }.Concat(Halves(DateTime.UtcNow.AddSeconds(1770))).Concat(new[] { 0, 0, 0 }).Concat(Halves(DateTime.UtcNow));
		// The saved values are encoded in Base64 as the AP_DATA member. Play.Start then starts the
		// game from that save.
		var play = Play.Start(true, ",\"AP_DATA\":\"" + saved.ToArray().ToBase64String() + "\"").ToMyPage();
		// Full is 100. 1770 s at 180 s a point is 9.83, so 10 points are still to come and 100 -
		// 10 = 90.
		Assert.Equal(90, APManager.AP);
		var look = play.Do("press APGauge OnPressStart", "look");
		Assert.Contains("apText: 90 / 100", look);
		// 1770 s is 29.5 minutes, shown truncated as 29.
		Assert.Contains("apTimeText: 29分", look);
		Assert.Contains("APGauge: 0.90", look);
		var nono = UnitManager.GetPartyUnit(2);
		UnitManager.SetPartyUnit(2, UnitManager.CreateNewUnit(6));
		Assert.Equal(100, APManager.MaxAP);
		UnitManager.SetPartyUnit(2, nono);
		// Swapping slot 2's unit out drops the max to 100 and putting it back restores 110, so
		// that unit's skill adds 10.
		Assert.Equal(110, APManager.MaxAP);
		// At 55 of 110 AP, the gauge reads 0.50.
		APManager.DecreaseAP(APManager.AP - 55);
		Assert.Contains("APGauge: 0.50", play.Do("look"));
	}

	[Fact] // job 8
	public void Dungeon_choice_lists_opened_sets_per_tab_new_first_describes_on_the_first_tap_and_enters_on_the_second()
	{
		var play = Play.Start(true).ToMyPage();
		UnitManager.CreateNewUnit(6);
		DungeonHeaderManager.SetClearedDungeonSet(DungeonHeaderManager.GetDungeonSet(4));
		DungeonHeaderManager.SetClearedDungeonSet(DungeonHeaderManager.GetDungeonSet(2));
		play.Do("press SceneBase LoadScene 04_DungeonChoose", "wait 1");
		var choose = DungeonChoose.DungeonChooseManager.Instance;
		// Each tab's list is flattened into ids, with " new" after an id whose new marker is on.
		Func<Transform, string> sets = list => string.Join(",", list.GetComponentsInChildren<DungeonChoose.DungeonChooseItem>(true).Select(i => i.DungeonSet.dungeon_set_id + (i.newObject.activeSelf ? " new" : "")));
		// Cleared sets 2 and 4 show without the new marker. Sets 3 and 5 show with it.
		Assert.Equal(new[] { "2", "3 new,4", "5 new" }, new[] { choose.storyContent, choose.characterContent, choose.challengeContent }.Select(sets));
		var look = play.Do("press DungeonChooseManager OnPressCharacter", "press DungeonChooseItem OnPress", "look");
		Assert.Contains("text: " + DungeonHeaderManager.GetDungeonSet(3).main_header.text.Replace("\n", " / "), look);
		// The description board moves to sibling index 1, just after the tapped item.
		Assert.Equal(1, choose.characterBoard.transform.GetSiblingIndex());
		// on a scaled canvas the board keeps the height its text takes
		var height = choose.characterBoard.layout.preferredHeight;
		choose.gameObject.AddComponent<Canvas>().scaleFactor = 2f;
		// Tapping item 1 and then item 0 again makes the board describe set 3 a second time, now
		// under the scaled canvas.
		play.Do("press DungeonChooseItem#1 OnPress", "press DungeonChooseItem OnPress");
		Assert.Equal(height, choose.characterBoard.layout.preferredHeight);
		// A first tap on another item only describes it and stays on the choice scene. A second
		// tap enters it.
		look = play.Do("press DungeonChooseItem#1 OnPress", "wait 1", "look");
		Assert.Contains("text: " + DungeonHeaderManager.GetDungeonSet(4).main_header.text, look);
		Assert.Contains("scenes: Root, 13_Footer, 04_DungeonChoose", look);
		Assert.Contains("08_Loading", play.Do("press DungeonChooseItem#1 OnPress", "wait 1", "look"));
		play.Do("press SceneBase LoadScene 04_DungeonChoose", "wait 1", "press DungeonChooseManager OnPressCharacter");
		// Entering set 3 opens its event, not the loading scene.
		Assert.Contains("14_Event", play.Do("press DungeonChooseItem OnPress", "press DungeonChooseItem OnPress", "wait 1", "look"));
		// Fifty locked treasures make the count read 50/50. Entering then opens the attention
		// dialog and stays on the choice scene.
		EquipManager.AddLockedTreasures(Enumerable.Range(0, 50).Select(i => EquipManager.CreateLockedTreasure(EquipManager.GetEquipBaseData(1), 1, 2)).ToList());
		look = play.Do("press SceneBase LoadScene 04_DungeonChoose", "wait 1", "press DungeonChooseItem OnPress", "press DungeonChooseItem OnPress", "wait 1", "look");
		Assert.Contains("dialogs: dialogAttentionTreasure", look);
		Assert.Contains("countText: 50/50", look);
		Assert.Contains("04_DungeonChoose", look);
	}

	[Fact] // job 9
	public void A_story_event_runs_its_commands_to_each_message_and_Next_or_Skip_goes_on_to_the_next_header()
	{
		var play = Play.Start(true).ToMyPage();
		var set = DungeonHeaderManager.GetDungeonSet(2);
		var items = set.dungeon_header_list[0].event_data.event_data_items;
		var look = play.Do("press SceneBase LoadScene 04_DungeonChoose", "wait 1", "press DungeonChooseItem OnPress", "press DungeonChooseItem OnPress", "wait 1", "look");
		var ev = UnityEngine.Object.FindObjectOfType<Event.EventManager>();
		// The title and picture come from the event's TITLE and GR commands.
		Assert.Equal(items.First(i => i.command == EventData.COMMAND.TITLE).image, ev.titleImage.sprite);
		Assert.Equal(items.First(i => i.command == EventData.COMMAND.GR).text, ev.grImage.sprite.name);
		Assert.Equal("bgm_event", UnityEngine.Object.FindObjectOfType<SoundManager>().bgmSource.clip.name);
		var messages = items.Where(i => i.command == EventData.COMMAND.MES).ToArray();
		var heard = new List<string>();
		foreach (var message in messages)
		{
			// Each message is looked at before Next moves on, so every message's text gathers in
			// look.
			look += play.Do("look", "press EventManager OnPressNext");
			// Sounds are read after each Next, so one played by any message is caught.
			heard.AddRange(Sounds());
		}
		Assert.All(messages, m => Assert.Contains("mesText: " + m.text.Replace("\n", " / "), look));
		Assert.Contains("se_roar", heard);
		Assert.Contains("08_Loading", play.Do("wait 1", "look"));
		// Next past the last message advances the current header to the set's second one.
		Assert.Same(set.dungeon_header_list[1], DungeonHeaderManager.GetCurrentDungeonHeader());
		play.Do("press SceneBase LoadScene 04_DungeonChoose", "wait 1", "press DungeonChooseItem OnPress", "press DungeonChooseItem OnPress", "wait 1");
		// Skip must reach the same header as reading through.
		Assert.Contains("08_Loading", play.Do("press EventManager OnPressSkip", "wait 1", "look"));
		Assert.Same(set.dungeon_header_list[1], DungeonHeaderManager.GetCurrentDungeonHeader());
	}

	[Fact] // job 10
	public void Loading_fills_its_gauge_with_the_ad_shown_and_Start_opens_the_battle_after_the_wait()
	{
		var play = Play.Start(true).ToMyPage();
		play.Do("press SceneBase LoadScene 04_DungeonChoose", "wait 1", "press DungeonChooseItem OnPress", "press DungeonChooseItem OnPress", "wait 1", "press EventManager OnPressSkip");
		// After 2.7 s the gauge is at 0.4, and pressing Next before the end must not open the
		// battle.
		var look = play.Do("wait 2.7", "look", "press LoadingManager OnPressNext", "wait 1", "look");
		Assert.Contains("loadingGauge: 0.4", look);
		Assert.Contains("> Five ad", look);
		Assert.DoesNotContain("02_Dungeon", look);
		var loading = UnityEngine.Object.FindObjectOfType<Loading.LoadingManager>();
		Assert.Equal(DungeonHeaderManager.GetCurrentDungeonSet().main_header.dungeon_data.dungeon_title_img, loading.titleImage.sprite);
		Assert.False(loading.loadingEndObject.activeSelf);
		// After another 1.5 s the gauge is full and the end object shows. Next then opens the
		// battle.
		Assert.Contains("loadingGauge: 1.00", play.Do("wait 1.5", "look"));
		Assert.True(loading.loadingEndObject.activeSelf);
		Assert.Contains("scenes: Root, 13_Footer, 02_Dungeon", play.Do("press LoadingManager OnPressNext", "wait 1", "look"));
	}

	[Fact] // job 11
	public void A_run_from_the_dungeon_choice_fights_its_waves_and_boss_for_AP_and_hands_its_results_on()
	{
		var play = Play.Start(true).ToMyPage();
		play.Do("press SceneBase LoadScene 04_DungeonChoose", "wait 1", "press DungeonChooseManager OnPressCharacter", "press DungeonChooseItem OnPress", "press DungeonChooseItem OnPress",
			"wait 1", "press EventManager OnPressSkip", "wait 6", "press LoadingManager OnPressNext", "wait 1");
		var data = DungeonHeaderManager.GetCurrentDungeonHeader().dungeon_data;
		int moves = 0;
		// The action counts each AP decrease, that is, each move.
		APManager.AddDecreaseAction(() => moves++);
		var fight = play.Fight();
		Assert.Contains("scenes: Root, 13_Footer, 03_DungeonResult", fight);
		Assert.Contains("(" + data.boss_data.enemy_img_1_name + ")", fight);
		Assert.Equal(data.enemy_wave * data.enemy_pop_num + 1, ParameterManager.KillCounts.Values.Sum(k => k.killCount));
		Assert.All(ParameterManager.KillCounts.Values, k => Assert.Equal(k.killCount, AchievementManager.GetKillCount(k.family)));
		// At least one move per kill is expected.
		Assert.True(moves >= data.enemy_wave * data.enemy_pop_num + 1);
		Assert.True(ParameterManager.IsClear);
		Assert.True(DungeonHeaderManager.IsDungeonSetCleared(3));
		// Every party member gains the run's full Exp.
		Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(ParameterManager.Exp, UnitManager.GetPartyUnit(i).exp));
		// The owned equipment sorted by id holds exactly the drops, in reverse of drop order.
		Assert.Equal(ParameterManager.DropEquipList, EquipManager.GetEquipList(EQUIP_FILTER_TYPE.ALL, EQUIP_SORT_TYPE.ID).Reverse());
		Assert.Equal(ParameterManager.DropTreasureList, EquipManager.GetLockedTreasureList().Reverse());
		Assert.Equal(ParameterManager.DropCoin, CoinManager.Coin);
		// The saved COIN, EQUIP_NUM and LOCKED_TREASURE_NUM must match the run's totals.
		Assert.Equal(new[] { ParameterManager.DropCoin, ParameterManager.DropEquipList.Count, ParameterManager.DropTreasureList.Count },
			new[] { "COIN", "EQUIP_NUM", "LOCKED_TREASURE_NUM" }.Select(key => PlayerPrefs.GetInt(key)));
	}

	[Fact] // job 12
	public void The_result_shows_the_run_then_evolution_loupe_offer_review_and_rare_items_in_order_and_Next_goes_to_my_page()
	{
		var play = Play.Start(true).ToMyPage();
		// what the battle hands on: a cleared set, exp that evolves the leader, coins, a locked treasure and three items
		DungeonHeaderManager.SetCurrentDungeonSet(DungeonHeaderManager.GetDungeonSet(2));
		ParameterManager.IsClear = true;
		ParameterManager.Exp = 1250;
		ParameterManager.DropCoin = 560;
		UnitManager.AddExp(ParameterManager.Exp);
		// The exp added first is what makes CheckEvolution report an evolution, so the evolution
		// dialog opens first.
		ParameterManager.EvoDatas = UnitManager.CheckEvolution().ToArray();
		ParameterManager.DropEquipList.AddRange(new[] { 7, 2, 6 }.Select(id => EquipManager.CreateEquipData(EquipManager.GetEquipBaseData(id), 1)));
		ParameterManager.DropTreasureList.Add(EquipManager.CreateLockedTreasure(EquipManager.GetEquipBaseData(9), 1, 2));
		// A rate of 1 makes the loupe offer appear.
		EquipManager.Instance.showDialogMagicLoupeRate = 1f;
		var look = play.Do("press SceneBase LoadScene 03_DungeonResult", "wait 1", "look");
		Assert.True(DungeonResult.DungeonResultManager.Instance.clearObject.activeSelf);
		Assert.All(new[] { "titleText: " + DungeonHeaderManager.GetDungeonSet(2).dungeon_set_name + "\n", "expText: 1,250", "coinNumText: 560", "dialogs: dialogEvolution\n",
			"nameText: 木の指輪", "nameText: 鉄の剣", "nameText: 竜鱗の鎧" }, shown => Assert.Contains(shown, look));
		Assert.Contains("dialogs: dialogTreasure\n", play.Do("press DungeonResultManager OnPressNextDialog", "look"));
		Assert.Contains("dialogs: dialogReview\n", play.Do("press DialogTreasure OnPressCancel", "look"));
		Assert.Contains("dialogs: dialogItemGet\n", play.Do("press DungeonResultManager OnPressReviewIgnore", "look"));
		// The item-get dialog steps through two of the three items, one per close. The dialog list
		// is empty after the second close.
		var item = DungeonResult.DungeonResultManager.Instance.dialogItemGet;
		Assert.Equal("鉄の剣", item.nameText.text);
		play.Do("press DialogItemGet OnPressClose");
		Assert.Equal("竜鱗の鎧", item.nameText.text);
		Assert.DoesNotContain("dialogs:", play.Do("press DialogItemGet OnPressClose", "look"));
		Assert.True(EquipManager.IsShowedReview());
		Assert.Contains("scenes: Root, 13_Footer, 01_MyPage", play.Do("press DungeonResultManager OnPressNext", "wait 1", "look"));
	}

	/// <summary>everything the save keeps, as the managers give it back.</summary>
	static string Progress()
	{
		// Each equipment item becomes its id, base id, level, skills with value and color, and the
		// id of the unit holding it.
		Func<EquipData, string> equip = e => e.id + ":" + e.baseData.equip_id + "/" + e.lv + "/" + string.Join(",", e.skills.Select(s => s.baseData.skill_id + "=" + s.value + s.color)) + "@" + e.equipUnit?.id;
		return string.Join("\n", new[]
		{
			"units " + string.Join(" ", Enumerable.Range(0, UnitManager.GetUnitCount()).Select(UnitManager.GetUnitData).Select(u => u.id + ":" + u.baseData.unit_id + "/" + u.exp + "/" + string.Join(",", u.equips.Select(e => e?.id)))),
			"party " + string.Join(",", Enumerable.Range(0, 4).Select(i => UnitManager.GetPartyUnit(i).id)) + " met " + string.Join(",", UnitManager.GetUnitBaseDataList().Where(b => UnitManager.IsAddedHistory(b.unit_id)).Select(b => b.unit_id)),
			"equips " + string.Join(" ", EquipManager.GetEquipList(EQUIP_FILTER_TYPE.ALL, EQUIP_SORT_TYPE.ID).Select(equip)) + " found " + string.Join(",", EquipManager.GetEquipBaseDataList().Where(b => EquipManager.IsAddedHistory(b.equip_id)).Select(b => b.equip_id)),
			"treasures " + string.Join(" ", EquipManager.GetLockedTreasureList().Select(t => t.id + ":" + equip(t.equipData) + "/" + t.dateTime.Ticks + "/" + t.dungeonID + "/" + t.isNew)),
			"loupes " + EquipManager.MagicLoupe + " AP " + APManager.AP + "/" + APManager.MaxAP + " potions " + APManager.APPotion + " APAD " + APADManager.AD + " coins " + CoinManager.Coin,
			"achievements " + string.Join(",", AchievementManager.GetAchievementList().Select(a => AchievementManager.GetCount(a) + (AchievementManager.IsRewardReceived(a) ? "+" : ""))),
			"cleared " + string.Join(",", DungeonHeaderManager.GetClearedDungeonSets().Select(s => s.dungeon_set_id)) + " " + DungeonHeaderManager.IsDungeonCleared(203),
			"shop " + string.Join(",", ShopItemManager.Instance.shopItemList.shop_item_data_list.Select(d => ShopItemManager.GetParchaseHistory(d.shop_id))),
			"sound " + SoundManager.GetBGMVolume() + SoundManager.GetBGMMute() + SoundManager.GetSEVolume() + SoundManager.GetSEMute() + " tutorial " + ParameterManager.IsTutorial,
		});
	}

	/// <summary>the app quits (saving) and starts again on the same save, as a second Play of it.</summary>
	static Play Restart(Play play)
	{
		// Quitting saves, and Host.Start on the same folder loads that save.
		play.Do("quit");
		Host.Start(play.SaveFolder);
		return play;
	}

	/// <summary>a new game from a save holding these PlayerPrefs (JSON members).</summary>
	static Play StartWith(string prefs)
	{
		var play = new Play();
		Directory.CreateDirectory(play.SaveFolder);
		// The braces make the given members one JSON object, written where the host reads
		// PlayerPrefs.
		File.WriteAllText(Path.Combine(play.SaveFolder, "PlayerPrefs.json"), "{" + prefs + "}");
		Host.Start(play.SaveFolder);
		return play;
	}

	static IEnumerable<int> Halves(DateTime time)
	{
		// ToBinary gives 64 bits, returned as the low 32 bits first and then the high 32 bits.
		long binary = time.ToBinary();
		return new[] { (int)binary, (int)(binary >> 32) };
	}

	static IEnumerable<string> Sounds()
	{
		// Only sources holding a clip are listed, by clip name.
		return UnityEngine.Object.FindObjectOfType<SoundManager>().seSources.Where(s => s.clip != null).Select(s => s.clip.name);
	}
}
