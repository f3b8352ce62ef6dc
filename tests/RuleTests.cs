// The rules the jobs rest on: lotteries, skills, levels and stats, saving, AP, achievements,
// dungeon opening, shop limits and the packing and time text they use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>
/// Each fact either builds its data in memory with ScriptableObject.CreateInstance or starts the
/// game with Play.Start and reads the loaded tables. The managers are reached through static
/// members, so the game-starting facts depend on the assembly setting in Play that turns off
/// parallel runs.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Rank 1 has rate 0 and is never drawn. Ranks 2 and 3 share rate 4, so each comes up half the
	/// time. The chance that 100 draws miss one of them is about 2 in 2^100.
	/// </summary>
	[Fact]
	public void A_drop_rank_is_drawn_by_its_rate_times_its_magnification()
	{
		var pattern = ScriptableObject.CreateInstance<DropRankPattern>();
		pattern.drop_rank_pattern_items = new[] { Rank(1, 0), Rank(2, 4), Rank(3, 4) };
		// An empty magnification map leaves every rate as it is.
		var none = new Dictionary<int, float>();
		// rank 2 has no magnification and keeps its rate; 4 × 0.2 truncates to 0; 0 × 50 stays 0
		var noThree = new Dictionary<int, float> { { 3, 0f } };
		var noTwo = new Dictionary<int, float> { { 2, 0.2f }, { 1, 50f } };
		var drawn = Enumerable.Range(0, 100).Select(i => pattern.LotteryDropRank(none).drop_rank).ToList();
		Assert.Equal(new[] { 2, 3 }, drawn.Distinct().OrderBy(r => r));
		// Key 3 mapped to 0 multiplies rank 3's rate down to 0, which leaves rank 2 as the only
		// nonzero weight.
		Assert.All(Enumerable.Range(0, 100), i => Assert.Equal(2, pattern.LotteryDropRank(noThree).drop_rank));
		Assert.All(Enumerable.Range(0, 100), i => Assert.Equal(3, pattern.LotteryDropRank(noTwo).drop_rank));
	}

	/// <summary>
	/// Items are first narrowed to the requested drop_rank and then drawn by rate. For rank 1 the
	/// two candidates weigh 0 and 2, so only equips[2] can win. Rank 2 has a single item. Rank 3
	/// has none, and the lottery gives null instead of throwing.
	/// </summary>
	[Fact]
	public void A_drop_item_is_drawn_by_rate_among_the_items_of_its_rank()
	{
		var equips = Enumerable.Range(0, 3).Select(i => ScriptableObject.CreateInstance<EquipBaseData>()).ToArray();
		var pattern = ScriptableObject.CreateInstance<DropPattern>();
		pattern.drop_pattern_items = new[] { Drop(1, equips[0], 0), Drop(2, equips[1], 3), Drop(1, equips[2], 2) };
		Assert.All(Enumerable.Range(0, 100), i =>
		{
			Assert.Same(equips[2], pattern.LotteryDropItem(1).equip_data);
			Assert.Same(equips[1], pattern.LotteryDropItem(2).equip_data);
			Assert.Null(pattern.LotteryDropItem(3));
		});
	}

	/// <summary>
	/// Seeding UnityEngine.Random after the game has started fixes all 300 draws. The check that a
	/// rare enemy shows up at least once therefore does not rest on chance. With the flag false, no
	/// draw gives a rare one.
	/// </summary>
	[Fact]
	public void An_enemy_is_drawn_from_its_pattern_and_a_rare_one_only_when_permitted()
	{
		Play.Start(true).ToMyPage();
		Random.seed = 1;
		// the forest's pattern: three kinds and one rare at 1 in 12
		var pattern = DungeonHeaderManager.GetDungeonSet(2).main_header.dungeon_data.enemy_pattern;
		var drawn = Enumerable.Range(0, 300).Select(i => pattern.GetRandomEnemyData(true)).ToList();
		Assert.All(drawn, e => Assert.Contains(e, pattern.enemy_pattern_items.Select(item => item.enemy_data)));
		Assert.Contains(drawn, e => e.rare_enemy);
		Assert.All(Enumerable.Range(0, 300), i => Assert.False(pattern.GetRandomEnemyData(false).rare_enemy));
	}

	/// <summary>
	/// Skill ids come from the array index, so rates 0, 50 and 1 belong to skills 0, 1 and 2. Skill
	/// 0 can never be drawn. A drawn skill is not drawn again, so asking for two always yields 1
	/// and 2, however small skill 2's rate is. The value pattern has one entry, so every skill gets
	/// value 7.
	/// </summary>
	[Fact]
	public void Equipment_skills_are_drawn_by_rate_without_repeating_a_skill()
	{
		var values = ScriptableObject.CreateInstance<SkillValuePattern>();
		values.skill_value_pattern_items = new[] { new SkillValuePattern.SkillValuePatternItem { value = 7, rate = 1, font_color = "FFFFFF" } };
		var pattern = ScriptableObject.CreateInstance<SkillPattern>();
		pattern.skill_pattern_items = new[] { 0, 50, 1 }.Select((rate, id) => new SkillPattern.SkillPatternItem
			{ skill_base_data = Skill(id, 1, true, 0).baseData, skill_value_pattern = values, rate = rate }).ToArray();
		Assert.All(Enumerable.Range(0, 100), i =>
			Assert.Equal(new[] { 1, 2 }, pattern.LotterySkills(2).Select(s => s.baseData.skill_id).OrderBy(id => id)));
	}

	/// <summary>
	/// Skill(id, category, overlap, value, prm1) builds each skill: overlap marks it as stacking
	/// and category 16 is party ATK. A magnification is 1 plus the counted values over 100. Two
	/// stacked copies of skill 1 at 10 give 1 + 0.1 + 0.1 = 1.2.
	/// </summary>
	[Fact]
	public void Stackable_skills_add_up_per_id_and_otherwise_only_the_highest_id_counts()
	{
		// party ATK per element (prm1): copies of a stackable skill add up, other ids stay apart
		var party = SkillManager.PartyAtkMagnifications(new List<SkillData> { Skill(1, 16, true, 10, 1), Skill(1, 16, true, 10, 1), Skill(2, 16, true, 30, 2) });
		Assert.Equal(new[] { 1, 2 }, party.Keys.OrderBy(k => k));
		Assert.Equal(1.2, party[1], 3);
		Assert.Equal(1.3, party[2], 3);
		// one that does not stack: only the skills of the highest id count
		party = SkillManager.PartyAtkMagnifications(new List<SkillData> { Skill(1, 16, true, 10, 1), Skill(3, 16, false, 5, 3), Skill(2, 16, true, 30, 2) });
		// Of ids 1, 3 and 2, id 3 is the highest and does not stack, so only it counts: 1 + 5/100
		// = 1.05 under its prm1 key 3.
		Assert.Equal(1.05, party.Single(p => p.Key == 3).Value, 3);
		party = SkillManager.PartyAtkMagnifications(new List<SkillData> { Skill(1, 16, false, 10, 1), Skill(2, 16, true, 30, 2), Skill(2, 16, true, 30, 2) });
		// The highest id here is 2, and it stacks, so both copies add: 1 + 0.3 + 0.3 = 1.6. The
		// non-stacking skill 1 drops out.
		Assert.Equal(1.6, party.Single(p => p.Key == 2).Value, 3);
		// the same for a single value (HP potions); other categories do not count
		Assert.Equal(1.3, SkillManager.HPPotionMagnification(new List<SkillData> { Skill(1, 19, true, 10), Skill(2, 19, true, 20) }), 3);
		// Skill 1 does not stack and skill 2 has the higher id, so only 1 + 20/100 counts.
		Assert.Equal(1.2, SkillManager.HPPotionMagnification(new List<SkillData> { Skill(1, 19, false, 10), Skill(2, 19, true, 20) }), 3);
		Assert.Equal(1.0, SkillManager.HPPotionMagnification(new List<SkillData> { Skill(1, 20, false, 10) }), 3);
	}

	/// <summary>
	/// Create adds to the enemies the wave already holds. The count is therefore compared with its
	/// value just before the call, and it should grow by enemy_pop_num plus one boss. The data
	/// comes from set 2's current header after that set is made current.
	/// </summary>
	[Fact]
	public void A_boss_wave_spawns_the_pattern_s_enemies_and_the_boss()
	{
		var play = Play.Start(true).ToMyPage();
		DungeonHeaderManager.SetCurrentDungeonSet(DungeonHeaderManager.GetDungeonSet(2));
		DungeonHeaderManager.Next();
		play.Do("press SceneBase LoadScene 02_Dungeon", "wait 1");
		var wave = UnityEngine.Object.FindObjectOfType<Dungeon.Wave>();
		int before = wave.GetEnemyCount();
		var data = DungeonHeaderManager.GetCurrentDungeonHeader().dungeon_data;
		wave.Create(data, true, false);
		Assert.Equal(before + data.enemy_pop_num + 1, wave.GetEnemyCount());
	}

	/// <summary>
	/// GetLevel gives the highest level whose need_exp is reached, so any exp past the top
	/// threshold stays at level 20.
	/// </summary>
	[Fact]
	public void The_level_follows_the_exp_and_stats_follow_the_level_tables()
	{
		Play.Start(true).ToMyPage();
		var table = UnitManager.ParameterTable;
		// the highest level whose need_exp is reached: 30 for 2, 80 for 3, 10000 for the top (20)
		Assert.Equal(new[] { 1, 1, 2, 2, 3, 19, 20, 20 }, new[] { 0, 29, 30, 79, 80, 9999, 10000, 99999 }.Select(table.GetLevel));
		// 80 for level 3 minus 30 for level 2 leaves 50 to gain at level 2. The top level has no
		// next step and gives -1.
		Assert.Equal(50, table.GetNextExp(2));
		Assert.Equal(-1, table.GetNextExp(20));
		// ノノ: HP 110 and ATK 16 at level 1, no skill scaling them; level 5 is at 140%
		var unit = UnitManager.GetUnitDataFromUnitId(4);
		// AddExp reports a level change: a total of 29 keeps level 1, and adding 221 makes 250,
		// which is level 5. Stats scale by the level rate and truncate: HP 110 × 1.4 = 154, ATK 16
		// × 1.4 = 22.4 → 22.
		Assert.False(unit.AddExp(29));
		Assert.True(unit.AddExp(221));
		Assert.Equal((5, 154, 22, 150), (unit.lv, unit.GetHP(), unit.GetAtk(), unit.GetRemainderExp()));
		// the forest's boss (ATK 8, exp 20) at its level 3: 130% and 150%
		var boss = new GameObject("boss").AddComponent<Dungeon.Enemy>();
		boss.spriteRenderer = boss.gameObject.AddComponent<SpriteRenderer>();
		var data = DungeonHeaderManager.GetDungeonSet(2).main_header.dungeon_data;
		boss.Create(data.boss_data, data.boss_level, true);
		// Rates truncate here too: ATK 8 × 1.3 = 10.4 → 10, exp 20 × 1.5 = 30.
		Assert.Equal((10, 30), (boss.GetAtk(), boss.GetExp()));
	}

	[Fact]
	public void Equipment_has_its_table_stats_and_skills_and_gives_both_to_its_unit()
	{
		Play.Start(true).ToMyPage();
		// armor 6: rank 3, HP 140, ATK 10; level 5 is at 140%
		var armor = EquipManager.CreateEquipData(EquipManager.GetEquipBaseData(6), 5);
		// 140 × 1.4 = 196 and 10 × 1.4 = 14. Rank 3 gives three skills with distinct ids.
		Assert.Equal((196, 14), (armor.GetHP(), armor.GetAtk()));
		Assert.Equal(3, armor.skills.Select(s => s.baseData.skill_id).Distinct().Count());
		// weapon 3 (HP 10, ATK 50, sells for 200) with ATK +10% and sell coins +50%
		var weapon = new EquipData();
		// Load reads the saved int layout, starting at the offset in its second argument. The sell
		// price is 200 × 1.5 = 300.
		weapon.Load(new[] { 0, 3, 1, 2, 14, 10, 0xFFFFFF, 21, 50, 0xFFFFFF }, 0);
		Assert.Equal(300, weapon.GetSellCoin());
		var unit = UnitManager.GetUnitDataFromUnitId(4);
		unit.SetEquip(EQUIP_CATEGORY.WEAPON, weapon);
		// The weapon's flat stats are added before the percentage applies: HP 110 + 10 = 120, ATK
		// (16 + 50) × 1.1 = 72.6 → 72.
		Assert.Equal((120, 72), (unit.GetHP(), unit.GetAtk()));
		Assert.Contains(weapon.skills[0], unit.GetSkillList());
		Assert.Same(unit, weapon.equipUnit);
		// Setting null clears the slot, brings back the base stats and drops the weapon's skills
		// from the unit.
		unit.SetEquip(EQUIP_CATEGORY.WEAPON, null);
		Assert.Equal((110, 16), (unit.GetHP(), unit.GetAtk()));
		Assert.DoesNotContain(weapon.skills[0], unit.GetSkillList());
	}

	/// <summary>
	/// Index 0 of AP_DATA is the saved AP, and each index pair after it holds a DateTime.ToBinary
	/// long split low half first. 1830 s at 180 s per point is 10.17 points, rounded up to 11
	/// missing. The time text floors 1830 s to 30 minutes.
	/// </summary>
	[Fact]
	public void AP_comes_back_by_the_time_left_to_full_and_shows_that_time()
	{
		// saved with 50 AP and full in 1830 s: 11 points (180 s each) are still missing
		long full = DateTime.UtcNow.AddSeconds(1830).ToBinary();
		var ap = new[] { 50, (int)full, (int)(full >> 32), 0, 0, 0, (int)full, (int)(full >> 32) }.ToBase64String();
		var play = Play.Start(true, ",\"AP_DATA\":\"" + ap + "\"").ToMyPage();
		Assert.Equal(APManager.MaxAP - 11, APManager.AP);
		Assert.Equal("30分", APManager.GetFullTime());
		APManager.DecreaseAP(5);
		// Spending 5 more pushes full time out by 5 × 180 = 900 s, to 2730 s. That shows floored
		// as 45 minutes, with 16 points missing.
		Assert.Equal(APManager.MaxAP - 16, APManager.AP);
		Assert.Equal("45分", APManager.GetFullTime());
		// full ten minutes ago: full, and no time left
		full = DateTime.UtcNow.AddSeconds(-600).ToBinary();
		PlayerPrefs.SetString("AP_DATA", new[] { 50, (int)full, (int)(full >> 32), 0, 0, 0, (int)full, (int)(full >> 32) }.ToBase64String());
		APManager.Load();
		play.Do("wait 0.1");
		Assert.Equal(APManager.MaxAP, APManager.AP);
		Assert.Equal("0分", APManager.GetFullTime());
	}

	/// <summary>
	/// Draining to 0 and reaching 90 after three equal heals means 30 per share, and a fourth share
	/// is refused. Indexes 6 and 7 of AP_DATA hold the last share time as a local DateTime.ToBinary
	/// value. Moving it back a day and reloading resets ShareCount to 0.
	/// </summary>
	[Fact]
	public void Sharing_heals_AP_three_times_a_day()
	{
		Play.Start(true).ToMyPage();
		APManager.DecreaseAP(APManager.AP);
		for (int i = 0; i < 3; i++)
		{
			Assert.True(APManager.IsHealApOnShare());
			APManager.HealApOnShare();
		}
		Assert.Equal(90, APManager.AP);
		Assert.False(APManager.IsHealApOnShare());
		// the last share was yesterday: the count starts again
		var saved = PlayerPrefs.GetString("AP_DATA").ToIntArrayFromBase64String();
		long yesterday = DateTime.Now.AddDays(-1).ToBinary();
		saved[6] = (int)yesterday;
		saved[7] = (int)(yesterday >> 32);
		PlayerPrefs.SetString("AP_DATA", saved.ToBase64String());
		APManager.Load();
		Assert.True(APManager.IsHealApOnShare());
		Assert.Equal(0, APManager.ShareCount);
	}

	/// <summary>
	/// The title is pressed twelve times, yet the count stops at 10. GetReward is true and gives
	/// one magic loupe only on its first call. A rank that is not yet cleared gives false and
	/// grants nothing.
	/// </summary>
	[Fact]
	public void Achievements_count_their_records_and_give_each_reward_once()
	{
		var play = Play.Start(true);
		play.Do(Enumerable.Repeat("press GameTitleManager OnPressCharlotte", 12).ToArray());
		play.ToMyPage();
		// the title touches are the one achievement of id 2; taps past its clear do not count
		var touch = AchievementManager.GetTitleTouchAchievement();
		Assert.Same(Achievement(2, 1), touch);
		Assert.Equal(10, AchievementManager.GetCount(touch));
		int loupes = EquipManager.MagicLoupe;
		Assert.True(AchievementManager.GetReward(touch));
		Assert.False(AchievementManager.GetReward(touch));
		Assert.Equal(loupes + 1, EquipManager.MagicLoupe);
		// each rank is claimed apart, and only once cleared
		AchievementManager.IncreaseShareCount(1);
		Assert.True(AchievementManager.GetReward(Achievement(1, 1)));
		Assert.False(AchievementManager.IsRewardReceived(Achievement(1, 2)));
		Assert.False(AchievementManager.GetReward(Achievement(1, 2)));
		// 3 to 8 count the kills of families 1 to 6 (up to 999); 9 is its dungeon's clear
		AchievementManager.IncreaseKillCount(2, 1500);
		Assert.Equal(new[] { 0, 999, 0, 0, 0, 0 }, Enumerable.Range(3, 6).Select(id => AchievementManager.GetCount(Achievement(id, 1))));
		DungeonHeaderManager.SetClearedDungeonSet(DungeonHeaderManager.GetDungeonSet(1));
		Assert.True(AchievementManager.IsCleared(Achievement(9, 1)));
		Assert.False(AchievementManager.IsCleared(Achievement(9, 2)));
		Assert.Equal(2, AchievementManager.GetRemainRewardCount());
	}

	/// <summary>
	/// Set 3 is already open because unit 3 is owned from the start. Creating unit 6 opens set 4,
	/// and clearing set 2, which holds dungeon 203, opens set 5.
	/// </summary>
	[Fact]
	public void A_dungeon_set_opens_by_its_open_category()
	{
		Play.Start(true).ToMyPage();
		// 1 never (0), 2 always (1), 3 and 4 once unit 3 or 6 is had (3), 5 once dungeon 203 is cleared (2)
		var sets = Enumerable.Range(1, 5).Select(DungeonHeaderManager.GetDungeonSet).ToArray();
		Assert.Equal(new[] { false, true, true, false, false }, sets.Select(DungeonHeaderManager.IsOpened));
		UnitManager.CreateNewUnit(6);
		DungeonHeaderManager.SetClearedDungeonSet(sets[1]);
		Assert.Equal(new[] { false, true, true, true, true }, sets.Select(DungeonHeaderManager.IsOpened));
	}

	/// <summary>
	/// rows lists each shown row's shop_id, taken from its EnData or else its CoinData. Buys still
	/// under a limit keep every row in place. The third buy of 14 and the first buy of 15 remove
	/// both rows, and the rest keep their order.
	/// </summary>
	[Fact]
	public void A_shop_row_stays_while_under_its_buy_limit()
	{
		Play.Start(true).ToMyPage();
		Func<ShopItemRowData, string> rows = root => string.Join(",", ShopItemManager.GetShopItemRowData(root).Select(d => (d.EnData ?? d.CoinData).shop_id));
		var goods = ShopItemManager.Instance.shopItemRowData;
		Assert.Equal("15,11,12,13,14", rows(goods));
		// 14 up to 3, 11 without a limit, 15 once
		foreach (int id in new[] { 14, 14, 11, 11, 11 }) ShopItemManager.Buy(ShopItem(id));
		Assert.Equal("15,11,12,13,14", rows(goods));
		ShopItemManager.Buy(ShopItem(14));
		ShopItemManager.Buy(ShopItem(15));
		Assert.Equal("11,12,13", rows(goods));
	}

	/// <summary>
	/// The round trip covers zero, the sign bit and both extremes. Two ints pack into eight bytes,
	/// which are twelve Base64 characters with padding.
	/// </summary>
	[Fact]
	public void Ints_pack_into_base64_four_bytes_each_low_byte_first()
	{
		var values = new[] { 0, 1, -1, int.MinValue, int.MaxValue, 0x12345678 };
		Assert.Equal(values, values.ToBase64String().ToIntArrayFromBase64String());
		Assert.Equal("AQAAAAIAAAA=", new[] { 1, 2 }.ToBase64String());
		// a fifth byte short of an int is dropped; an empty save reads as no ints
		Assert.Equal(new[] { 1 }, "AQAAAAI=".ToIntArrayFromBase64String());
		Assert.Empty("".ToIntArrayFromBase64String());
	}

	/// <summary>
	/// Minutes are floored and seconds dropped: 59 s → 0分, and 3725 s = 1 h 2 min 5 s → 1時間2分.
	/// Hours do not roll into days, so 90000 s shows 25 hours.
	/// </summary>
	[Fact]
	public void Seconds_show_as_whole_hours_and_minutes()
	{
		Assert.Equal(new[] { "0分", "0分", "1分", "59分", "1時間0分", "1時間2分", "25時間0分" },
			new[] { 0, 59, 60, 3599, 3600, 3725, 90000 }.Select(s => s.SecondsToTimeString()));
	}

	/// <summary>
	/// num is fixed at 1 for each rank item built here.
	/// </summary>
	static DropRankPattern.DropRankPatternItem Rank(int rank, int rate)
	{
		return new DropRankPattern.DropRankPatternItem { drop_rank = rank, rate = rate, num = 1 };
	}

	static DropPattern.DropPatternItem Drop(int rank, EquipBaseData equip, int rate)
	{
		return new DropPattern.DropPatternItem { drop_rank = rank, equip_data = equip, rate = rate };
	}

	/// <summary>
	/// Wraps a fresh SkillBaseData with the given value; prm1 defaults to 0 when a skill needs no
	/// key.
	/// </summary>
	static SkillData Skill(int id, int category, bool overlap, int value, int prm1 = 0)
	{
		var data = ScriptableObject.CreateInstance<SkillBaseData>();
		data.skill_id = id;
		data.skill_category = category;
		data.overlap = overlap;
		data.skill_prm1 = prm1;
		return new SkillData(data, value);
	}

	/// <summary>
	/// Single throws unless exactly one loaded achievement has this id and rank.
	/// </summary>
	static AchievementData Achievement(int id, int rank)
	{
		return AchievementManager.GetAchievementList().Single(a => a.id == id && a.rank == rank);
	}

	static ShopItemData ShopItem(int id)
	{
		// Single throws unless exactly one loaded shop item has this shop_id.
		return ShopItemManager.Instance.shopItemList.shop_item_data_list.Single(d => d.shop_id == id);
	}
}
