// The screens of the footer's menu (jobs 13 to 21), played through the host, and the rules of
// gear and unit lists they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each job test loads its screen with the host's LoadScene or AddScene press, then sends presses
/// and checks the text the look command returns. The helpers at the end build press strings that
/// point at a component by its index among the active ones of its type.
/// </summary>
public class ScreenTests
{
	/// <summary>
	/// 100 exp puts ラビ at level 3 (reached at 80), with 20 of the 70 needed for level 4. The armor
	/// goes on before the screen loads, so the detail dialog shows it.
	/// </summary>
	[Fact] // job 13
	public void Party_swaps_by_two_taps_cycles_the_sort_and_shows_a_unit_in_detail()
	{
		var play = Play.Start(true).ToMyPage();
		var newcomer = UnitManager.CreateNewUnit(7);
		var rabi = UnitManager.GetPartyUnit(0);
		rabi.AddExp(100);
		rabi.SetEquip(EQUIP_CATEGORY.ARMOR, Own(Gear(4))[0]);
		play.Do("press SceneBase LoadScene 06_Party", "wait 1");
		var party = Object.FindObjectOfType<Party.PartyManager>();
		// Both strings are built before either press runs, so the Press index refers to the list
		// as first loaded. Pressing slot 1 and then the newcomer's entry swaps unit 7 into slot 1.
		play.Do("press Party.UnitItem#1 OnPress", Press<Party.UnitItem>(u => !u.isMainUnit && u.GetUnitData() == newcomer, "OnPress"));
		Assert.Same(newcomer, UnitManager.GetPartyUnit(1));
		Assert.Equal(UnitManager.GetHP().ToString("N0"), party.hpText.text);
		// One sort press gives sprite 1 and the ATK order. Two more come back to sprite 0, so the
		// sort has three states.
		play.Do("press PartyManager OnPressSortType");
		Assert.Equal("sortTypeSprites1", party.sortTypeImage.sprite.name);
		Assert.Equal(UnitManager.GetUnitList(UNIT_SORT_TYPE.ATK), All<Party.UnitItem>().Where(u => !u.isMainUnit).Select(u => u.GetUnitData()));
		play.Do("press PartyManager OnPressSortType", "press PartyManager OnPressSortType");
		Assert.Equal("sortTypeSprites0", party.sortTypeImage.sprite.name);
		var look = play.Do("press Party.UnitItem#0 OnLongPress", "press Party.DialogUnit OnPressTabAreaPoint 1", "wait 1", "look");
		Assert.Contains("dialogs: dialogUnit", look);
		// The skill that unlocks at level 6 is listed, and no Lv.3 unlock text is shown for this
		// level 3 unit.
		foreach (var shown in new[] { "nameText: ラビ", "lvText: Lv.3", "nextText: Next    20/70", "hpText: HP:" + rabi.GetHP(), "atkText: ATK:" + rabi.GetAtk(), "levelText: Lv.6で解放" })
			Assert.Contains(shown, look);
		Assert.DoesNotContain("Lv.3で解放", look);
		// The slots are weapon, armor and accessory in that order; only the armor slot holds gear.
		Assert.Equal(new[] { null, "布の服", null }, party.dialogUnit.equipSlots.Select(s => s.GetEquipData()?.baseData.equip_name));
		Assert.Equal(new[] { "tabAreaPointSprites0", "tabAreaPointSprites1" }, party.dialogUnit.tabAreaPointImages.Select(i => i.sprite.name));
	}

	[Fact] // job 14
	public void Equipment_equips_both_ways_unequips_recommends_and_removes_all_with_flags_and_totals()
	{
		var play = Play.Start(true).ToMyPage();
		var gear = Own(Gear(1), Gear(2), Gear(4), Gear(7), Gear(9));
		UnitManager.CreateNewUnit(6);
		UnitManager.CreateNewUnit(7).SetEquip(EQUIP_CATEGORY.ACCESSORY, gear[3]);
		play.Do("press SceneBase LoadScene 17_SoubiList", "wait 1", "press Soubi.UnitItem#0 OnPress", "wait 1");
		var screen = Object.FindObjectOfType<Soubi.SoubiManager>();
		var unit = UnitManager.GetPartyUnit(0);
		// Unit 7's first flag is on because it wears gear[3] as an accessory; unit 6 wears
		// nothing.
		Assert.Equal(new[] { (6, false), (7, true) }, screen.unitItemListContent.GetComponentsInChildren<Soubi.UnitItem>()
			.Select(u => (u.GetUnitData().baseData.unit_id, u.equipFlagImages[0].gameObject.activeSelf)).OrderBy(u => u.Item1));
		// One filter press shows only the two swords, and under sort state 2 鉄の剣 comes first.
		// Three more presses wrap back to all five owned pieces, including the one unit 7 wears.
		play.Do("press DialogItemList OnPressFilterType", "press DialogItemList OnPressSortType");
		var list = Object.FindObjectOfType<Soubi.DialogItemList>();
		Assert.Equal(("filterTypeSprites1", "sortTypeSprites2"), (list.filterTypeImage.sprite.name, list.sortTypeImage.sprite.name));
		Assert.Equal(new[] { "鉄の剣", "木の剣" }, Listed().Select(e => e.GetEquipData().baseData.equip_name));
		play.Do("press DialogItemList OnPressFilterType", "press DialogItemList OnPressFilterType", "press DialogItemList OnPressFilterType");
		Assert.Equal(5, Listed().Length);
		// Gear can be equipped slot-then-item or item-then-slot. Pressing gear[3] and then the
		// accessory slot leaves that slot empty.
		play.Do("press Soubi.EquipItem#0 OnPress", PressGear(gear[1], "OnPress"));
		play.Do(PressGear(gear[2], "OnPress"), "press Soubi.EquipItem#1 OnPress");
		play.Do(PressGear(gear[3], "OnPress"), "press Soubi.EquipItem#2 OnPress");
		Assert.Equal(new[] { gear[1], gear[2], null }, unit.equips);
		Assert.Equal(new[] { "equipFlagSprites1", "equipFlagSprites3", "equipFlagSprites4" }, screen.mainUnitItems[0].equipFlagImages.Select(i => i.sprite.name));
		Assert.Equal(UnitManager.GetHP().ToString("N0"), screen.hpText.text);
		// Pressing the equipped weapon slot twice takes the weapon off.
		play.Do("press Soubi.EquipItem#0 OnPress", "press Soubi.EquipItem#0 OnPress");
		Assert.Null(unit.GetEquip(EQUIP_CATEGORY.WEAPON));
		// Recommend refills the weapon with gear[1] and puts gear[4] in the accessory slot.
		play.Do("press DialogItemList OnPressRecommend");
		Assert.Equal(new[] { gear[1], gear[2], gear[4] }, unit.equips);
		// All-remove opens a confirmation first and removes nothing until it is confirmed.
		Assert.Contains("dialogConfirmAllRemove", play.Do("press DialogItemList OnPressAllRemove", "look"));
		Assert.Equal(3, unit.equips.Count(e => e != null));
		play.Do("press DialogItemList OnPressConfirmAllRemove");
		Assert.All(unit.equips, Assert.Null);
		Assert.Equal(UnitManager.GetAtk().ToString("N0"), screen.atkText.text);
		var look = play.Do(PressGear(gear[4], "OnLongPress"), "look");
		Assert.Contains("dialogItemDetail", look);
		Assert.Contains("nameText: 幸運のお守り", look);
	}

	/// <summary>
	/// Two locked treasures set the badge to 2, and the badge goes once appraisal opens; every
	/// entry is marked new. Entry 1 is the treasure added first, from set 2, so later ones are
	/// listed before it. Opening spends the only loupe. The remaining 布の服 then sells for 100 coins,
	/// leaving no treasures.
	/// </summary>
	[Fact] // job 15
	public void Appraisal_shows_new_treasures_opens_one_with_a_loupe_and_sells_one_for_100_coins()
	{
		var play = Play.Start(true, ",\"MAGIC_LOUPE\":\"1\"").ToMyPage();
		// a 炎の魔剣 from set 2, then a 布の服 from set 1
		var treasures = new[] { (3, 2), (4, 1) }.Select(t => EquipManager.CreateLockedTreasure(EquipManager.GetEquipBaseData(t.Item1), 1, t.Item2));
		EquipManager.AddLockedTreasures(treasures.ToList());
		Assert.Contains("badgeText: 2", play.Do("press SceneBase LoadScene 04_DungeonChoose", "wait 1", "look"));
		var look = play.Do("press SceneBase AddScene 12_Kantei", "wait 1", "look");
		Assert.DoesNotContain("badgeText", look);
		Assert.All(All<Kantei.LockedTreasureItem>(), t => Assert.True(t.newObject.activeSelf));
		look = play.Do("press LockedTreasureItem#1 OnPress", "look");
		Assert.Matches(@"dateText: \d{4}/\d\d/\d\d \d\d:\d\d:\d\d", look);
		Assert.Contains("commentText: ねむりの森で入手した", look);
		look = play.Do("press DialogKantei OnPressOpen", "wait 3", "look");
		Assert.Contains("dialogItemGet", look);
		Assert.Contains("nameText: 炎の魔剣", look);
		Assert.Equal(0, EquipManager.MagicLoupe);
		Assert.Equal(3, EquipManager.GetEquipList(EQUIP_FILTER_TYPE.ALL, EQUIP_SORT_TYPE.ID).Single().baseData.equip_id);
		play.Do("press DialogItemGet Close", "press LockedTreasureItem OnPress", "press DialogKantei OnPressSell", "press DialogKantei OnPressConfirmSell");
		Assert.Equal(100, CoinManager.Coin);
		Assert.Equal(0, EquipManager.GetLockedTreasureCount());
	}

	/// <summary>
	/// Four of eight units are owned, giving 50%. One of nine gear pieces is owned, giving 11 (11.1
	/// floored). Unowned slots keep the placeholder sprite. Three presses on an empty slot show an
	/// ad.
	/// </summary>
	[Fact] // job 16
	public void Collection_fills_obtained_slots_in_id_order_with_rates_detail_tabs_and_an_ad_on_empty_slots()
	{
		var play = Play.Start(true).ToMyPage();
		Own(Gear(9));
		var look = play.Do("press SceneBase LoadScene 10_Zukan", "wait 1", "look");
		Assert.Contains("completeRateTexts0: 50%", look);
		Assert.Equal(new[] { "unit001_icon", "unitImage", "unit003_icon", "unit004_icon", "unit005_icon", "unitImage", "unitImage", "unitImage" }, All<Zukan.ZukanUnitItem>().Select(u => u.unitImage.sprite.name));
		Assert.Equal(Enumerable.Repeat("equipImage", 8).Concat(new[] { "equip009" }), All<Zukan.ZukanEquipItem>().Select(e => e.equipImage.sprite.name));
		look = play.Do("press ZukanUnitItem#0 OnPress", "press TabGroup OnPress 1", "look");
		Assert.Contains("dialogs: dialogZukanUnit", look);
		Assert.Contains("nameText: ラビ", look);
		Assert.Contains("completeRateTexts1: 11%", look);
		Assert.DoesNotContain("completeRateTexts0", look);
		foreach (var emptySlot in new[] { "ZukanUnitItem#1", "ZukanEquipItem#0" })
			Assert.Matches(@"(interstitial \d+|full-screen ad) shown", play.Do(Enumerable.Repeat("press " + emptySlot + " OnPress", 3).Append("look").ToArray()));
	}

	/// <summary>
	/// Sets 1 and 3 are saved as cleared. The unit event group stays closed until pressed. Event 1
	/// plays in 14_Event under the footer, and skipping returns to the gallery. Two more presses
	/// open the group and close it again.
	/// </summary>
	[Fact] // job 17
	public void The_event_gallery_lists_cleared_sets_groups_unit_events_and_replays_one()
	{
		var play = Play.Start(true, Saved("CLEARED_DUNGEON_SET", 1, 3)).ToMyPage();
		var look = play.Do("press SceneBase LoadScene 16_EventZukan", "wait 1", "look");
		Assert.Contains("titleText: 旅立ちの朝", look);
		Assert.Contains("nameText: ミミ", look);
		Assert.DoesNotContain("思い出の湖", look);
		Assert.DoesNotContain("森の入り口", look);
		look = play.Do("press UnitEventListItem OnPress", "look");
		Assert.Contains("titleText: 思い出の湖", look);
		look = play.Do("press EventItem#1 OnPress", "wait 1", "look");
		Assert.Contains("scenes: Root, 13_Footer, 14_Event", look);
		Assert.Contains("mesText: ミミ「この湖", look);
		Assert.Contains("scenes: Root, 13_Footer, 16_EventZukan", play.Do("press EventManager OnPressSkip", "wait 1", "look"));
		Assert.DoesNotContain("思い出の湖", play.Do("press UnitEventListItem OnPress", "press UnitEventListItem OnPress", "look"));
	}

	/// <summary>
	/// Topic 0 is opened and closed before topic 1 is opened. Topic 1 has three pages. The left
	/// arrow is hidden on the first page and the right arrow on the last.
	/// </summary>
	[Fact] // job 18
	public void Help_lists_every_topic_and_pages_through_one_with_counter_and_arrows()
	{
		var play = Play.Start(true).ToMyPage();
		play.Do("press SceneBase LoadScene 11_Help", "wait 1");
		Assert.Equal(new[] { "冒険の進め方", "装備と鑑定" }, All<Help.HelpItem>().Select(h => h.titleText.text));
		var look = play.Do("press HelpItem#0 OnPress", "press DialogHelp Close", "press HelpItem#1 OnPress", "wait 1", "look");
		Assert.Contains("currentPageText: 1", look);
		Assert.Contains("maxPageText: 3", look);
		Assert.Equal(3, All<Help.DialogHelpText>().Length);
		var dialog = Object.FindObjectOfType<Help.DialogHelp>();
		Assert.Equal((false, true), (dialog.leftArrow.activeSelf, dialog.rightArrow.activeSelf));
		Assert.Contains("currentPageText: 3", play.Do("press FixedScrollRect SetCurrentItem 2", "wait 1", "look"));
		Assert.Equal((true, false), (dialog.leftArrow.activeSelf, dialog.rightArrow.activeSelf));
	}

	/// <summary>
	/// The saved ints put the share achievement at 10 of 10. The first press pays 1000 coins; the
	/// next opens its detail and pays nothing. Tab 3 lists another category at 1/5, and tab 1 lists
	/// thirteen items.
	/// </summary>
	[Fact] // job 19
	public void Achievements_show_the_tabs_with_progress_and_claim_a_reward_once()
	{
		var play = Play.Start(true, Saved("ACHIEVEMENT", 1, 10, 0, 0)).ToMyPage();
		var look = play.Do("press SceneBase LoadScene 05_Results", "wait 1", "look");
		Assert.Contains("titleText: レア装備をシェアしよう", look);
		Assert.Contains("countText: 10/10", look);
		Assert.DoesNotContain("0/50", look);
		look = play.Do(PressAchievement("レア装備をシェアしよう"), "look");
		Assert.Contains("messageText: 報酬として / 1000コイン / を受け取りました", look);
		Assert.Equal(1000, CoinManager.Coin);
		look = play.Do("press DialogMessage Close", PressAchievement("レア装備をシェアしよう"), "look");
		Assert.Contains("dialogAchievementDetail", look);
		Assert.Contains("text: レア装備の入手をシェアする。", look);
		Assert.Equal(1000, CoinManager.Coin);
		look = play.Do("press DialogAchievementDetail Close", "press TabGroup OnPress 3", "look");
		Assert.Contains("countText: 1/5", look);
		Assert.DoesNotContain("レア装備をシェアしよう", look);
		play.Do("press TabGroup OnPress 1");
		Assert.Equal(13, All<Result.AchievementItem>().Length);
	}

	/// <summary>
	/// Paying money for ルナ ends unpaid; the dialog stays and unit 6 is not created. 4000 coins fall
	/// short of ルナ's coin price. モコウ costs 3000, leaving 1000, adds unit 8 and removes its row.
	/// </summary>
	[Fact] // job 20
	public void Shop_sells_for_coins_under_the_limit_and_grants_nothing_unpaid()
	{
		var play = Play.Start(true, ",\"COIN\":\"4000\"").ToMyPage();
		play.Do("press SceneBase LoadScene 09_Shop", "wait 1");
		Assert.Equal(new[] { "ルナ", "モコウ" }, All<Shop.ShopItem>().Select(s => s.titleText.text));
		var look = play.Do("press ShopItem OnPress", "press Shop.DialogUnit OnPressBuyEn", "wait 1", "look");
		Assert.Contains("messageText: ルナを購入しますか？", look);
		Assert.Contains("> Billing: purchase jp.example.game.shop1 not paid", look);
		Assert.Contains("dialogs: dialogUnit", look);
		Assert.Contains("messageText: コインが足りません", play.Do("press Shop.DialogUnit OnPressBuyCoin", "look"));
		Assert.False(UnitManager.IsCreatedUnit(6));
		// モコウ for 3000 coins: taken once, the unit joins and its row leaves the unit tab
		play.Do("press DialogMessage Close", "press ShopItem#1 OnPress", "press Shop.DialogUnit OnPressBuyCoin", "wait 1");
		Assert.Equal((1000, true), (CoinManager.Coin, UnitManager.IsCreatedUnit(8)));
		Assert.Equal(new[] { "ルナ" }, All<Shop.ShopItem>().Select(s => s.titleText.text));
		play.Do("press ShopManager OnChangeTab False");
		Assert.Equal(5, All<Shop.ShopItem>().Length);
		// Three potions take 1000 down to 100, so each costs 300. The third buy meets the limit of
		// 3 and removes the row.
		for (int i = 0; i < 3; i++) play.Do(PressGoods("APポーション×1"), "press DialogItem OnPressBuy", "wait 1");
		Assert.Equal((100, 3, 3), (CoinManager.Coin, APManager.APPotion, ShopItemManager.GetParchaseHistory(14)));
		Assert.DoesNotContain("APポーション×1", All<Shop.ShopItem>().Select(s => s.titleText.text));
		// 100 coins cannot buy one loupe. The five-loupe press leaves the item dialog open and
		// adds no loupes.
		look = play.Do(PressGoods("魔法のルーペ×1"), "press DialogItem OnPressBuy", "look");
		Assert.Contains("messageText: コインが足りません", look);
		look = play.Do("press DialogMessage Close", PressGoods("魔法のルーペ×5"), "press DialogItem OnPressBuy", "wait 1", "look");
		Assert.Contains("dialogs: dialogItem", look);
		Assert.Equal(0, EquipManager.MagicLoupe);
		Assert.Contains("> OpenURL http://www.publisher.example/policy/darkrogue2/legal.html", play.Do("press ShopManager OnPressCaution", "look"));
	}

	/// <summary>
	/// Slider and toggle values are written to PlayerPrefs at once. A switched-off toggle is stored
	/// as mute 1 and mutes the BGM source. Closing dialogSystem unloads 07_System. The notification
	/// switch starts off and writes 1 when turned on.
	/// </summary>
	[Fact] // job 21
	public void Settings_keep_sound_volumes_and_switches_and_open_terms_credits_and_restore()
	{
		var play = Play.Start(true).ToMyPage();
		play.Do("press SceneBase AddScene 07_System", "wait 1");
		var m = Object.FindObjectOfType<SystemDialog.SystemDialogManager>();
		play.Do(Press<GaugeSlider>(s => s == m.bgmSlider, "SetValue 3"), Press<GaugeSlider>(s => s == m.seSlider, "SetValue 6"),
			Press<Toggle>(t => t == m.bgmEnable, "set_isOn False"), Press<Toggle>(t => t == m.seEnable, "set_isOn False"));
		Assert.Equal(new[] { 3, 1, 6, 1 }, new[] { "bgm_volume", "bgm_mute", "se_volume", "se_mute" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.True(Object.FindObjectOfType<SoundManager>().bgmSource.mute);
		var look = play.Do("press SystemDialogManager OnPressTerms", "press SystemDialogManager OnPressCredit", "press SystemDialogManager OnPressRestore", "look");
		Assert.Contains("> OpenURL http://www.gamestudio.example/policy/darkrogue2/policy.html", look);
		Assert.Contains("dialogCredit", look);
		Assert.Contains("> Billing: restore found 0", look);
		Assert.DoesNotContain("07_System", play.Do(Press<Dialog>(d => d.name == "dialogSystem", "Close"), "wait 1", "look"));
		play.Do("press SceneBase LoadScene 18_NotificationSetting", "wait 1");
		m = Object.FindObjectOfType<SystemDialog.SystemDialogManager>();
		Assert.False(m.notification.isOn);
		play.Do(Press<Toggle>(t => t == m.notification, "set_isOn True"));
		Assert.Equal(1, PlayerPrefs.GetInt("USE_LOCAL_NOTIFICATION"));
	}

	/// <summary>
	/// Filtering returns every owned piece of the category, or all of them for ALL. Each sort
	/// type's key follows the enum order (id, rank, ATK, HP), and every list is highest first. The
	/// recommendation is the best weapon nobody wears: gear[1], then gear[0] once gear[1] is worn.
	/// There is no armor, so it gives null.
	/// </summary>
	[Fact]
	public void The_gear_list_filters_by_category_sorts_highest_first_and_recommends_the_best_free_piece()
	{
		Play.Start(true).ToMyPage();
		var gear = Own(Gear(3), Gear(3, 5), Gear(2, 10), Gear(8), Gear(9));
		foreach (EQUIP_FILTER_TYPE filter in Enum.GetValues(typeof(EQUIP_FILTER_TYPE)))
			Assert.Equal(gear.Where(e => filter == EQUIP_FILTER_TYPE.ALL || e.baseData.equip_category == (int)filter).OrderBy(e => e.id),
				EquipManager.GetEquipList(filter, EQUIP_SORT_TYPE.ID).OrderBy(e => e.id));
		var keys = new Func<EquipData, int>[] { e => e.id, e => e.baseData.equip_rank, e => e.GetAtk(), e => e.GetHP() };
		foreach (EQUIP_SORT_TYPE sort in Enum.GetValues(typeof(EQUIP_SORT_TYPE)))
		{
			var sorted = EquipManager.GetEquipList(EQUIP_FILTER_TYPE.ALL, sort).Select(keys[(int)sort]).ToArray();
			Assert.Equal(sorted.OrderByDescending(k => k), sorted);
		}
		Assert.Same(gear[1], EquipManager.GetRecomendedEquip(EQUIP_CATEGORY.WEAPON));
		UnitManager.GetPartyUnit(0).SetEquip(EQUIP_CATEGORY.WEAPON, gear[1]);
		Assert.Same(gear[0], EquipManager.GetRecomendedEquip(EQUIP_CATEGORY.WEAPON));
		Assert.Same(gear[4], EquipManager.GetRecomendedEquip(EQUIP_CATEGORY.ACCESSORY));
		Assert.Null(EquipManager.GetRecomendedEquip(EQUIP_CATEGORY.ARMOR));
	}

	/// <summary>
	/// Unit 3's exp, unit 4's weapon and unit 5's armor each make that unit lead one sort. Every
	/// sort is highest first by its own key.
	/// </summary>
	[Fact]
	public void The_unit_list_sorts_by_level_attack_or_hp_highest_first()
	{
		Play.Start(true).ToMyPage();
		UnitManager.GetUnitDataFromUnitId(3).AddExp(100);
		UnitManager.GetUnitDataFromUnitId(4).SetEquip(EQUIP_CATEGORY.WEAPON, Own(Gear(3))[0]);
		UnitManager.GetUnitDataFromUnitId(5).SetEquip(EQUIP_CATEGORY.ARMOR, Own(Gear(6))[0]);
		var keys = new Func<UnitData, int>[] { u => u.lv, u => u.GetAtk(), u => u.GetHP() };
		var leaders = new[] { 3, 4, 5 };
		foreach (UNIT_SORT_TYPE sort in Enum.GetValues(typeof(UNIT_SORT_TYPE)))
		{
			var units = UnitManager.GetUnitList(sort);
			Assert.Equal(leaders[(int)sort], units[0].baseData.unit_id);
			Assert.Equal(units.Select(keys[(int)sort]).OrderByDescending(k => k), units.Select(keys[(int)sort]));
		}
	}

	/// <summary>
	/// Category values index the equips array. Replacing the weapon frees gear[0]. RemoveAllEquips
	/// frees only this unit's gear; the other party unit keeps its armor.
	/// </summary>
	[Fact]
	public void Gear_goes_to_its_category_slot_and_a_replaced_or_removed_piece_is_free_again()
	{
		Play.Start(true).ToMyPage();
		var gear = Own(Gear(1), Gear(4), Gear(7), Gear(2), Gear(5));
		var unit = UnitManager.GetPartyUnit(0);
		var other = UnitManager.GetPartyUnit(1);
		foreach (var e in gear.Take(3)) unit.SetEquip((EQUIP_CATEGORY)e.baseData.equip_category, e);
		other.SetEquip(EQUIP_CATEGORY.ARMOR, gear[4]);
		Assert.Equal(gear.Take(3), unit.equips);
		Assert.All(gear.Take(3), e => Assert.Same(unit, e.equipUnit));
		unit.SetEquip(EQUIP_CATEGORY.WEAPON, gear[3]);
		Assert.Null(gear[0].equipUnit);
		Assert.Equal(new[] { gear[3], gear[1], gear[2] }, unit.equips);
		UnitManager.RemoveAllEquips(unit);
		Assert.All(unit.equips, Assert.Null);
		Assert.All(gear.Take(4), e => Assert.Null(e.equipUnit));
		Assert.Same(other, gear[4].equipUnit);
		Assert.Same(gear[4], other.GetEquip(EQUIP_CATEGORY.ARMOR));
	}

	static EquipData Gear(int id, int lv = 1)
	{
		return EquipManager.CreateEquipData(EquipManager.GetEquipBaseData(id), lv);
	}

	/// <summary>adds the gear to the player's items and gives it back.</summary>
	static EquipData[] Own(params EquipData[] gear)
	{
		// The same instances are returned, so the tests can compare them by reference with what
		// the game lists.
		EquipManager.AddEquipDatas(gear.ToList());
		return gear;
	}

	/// <summary>saved PlayerPrefs member with the ints packed as the game packs them.</summary>
	static string Saved(string key, params int[] values)
	{
		// The leading comma lets Play.Start append the member after PLAYED_TUTORIAL.
		return ",\"" + key + "\":\"" + Utility.ToBase64String(values) + "\"";
	}

	static T[] All<T>()
	{
		// Only active objects count, and the exact-type check leaves out subclasses. Indexes
		// therefore match the host's Type#n numbering.
		return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).Where(c => c.GetType() == typeof(T)).ToArray();
	}

	/// <summary>the host's press on the first active component that matches.</summary>
	static string Press<T>(Func<T, bool> which, string method)
	{
		// FindIndex gives -1 when nothing matches.
		return "press " + typeof(T).FullName + "#" + Array.FindIndex(All<T>(), x => which(x)) + " " + method;
	}

	static string PressGear(EquipData gear, string method)
	{
		// isSlot excludes the unit's equip slots, so only list entries can match.
		return Press<Soubi.EquipItem>(e => !e.isSlot && e.GetEquipData() == gear, method);
	}

	static string PressAchievement(string title)
	{
		return Press<Result.AchievementItem>(a => a.titleText.text == title, "OnPress");
	}

	static string PressGoods(string name)
	{
		return Press<Shop.ShopItem>(s => s.titleText.text == name, "OnPress");
	}

	/// <summary>the item list's rows shown now.</summary>
	static Soubi.EquipItem[] Listed()
	{
		// Rows are kept only when their parent is the list content, which leaves out the slots.
		return All<Soubi.EquipItem>().Where(e => e.transform.parent.name == "equipItemListContent").ToArray();
	}
}
