// The battle's rules (DungeonManager): damage and counter with skills, drops, losing, going on
// through a set, moves for AP and the AP potion button.
using System.Collections.Generic;
using System.Linq;
using Dungeon;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a session with Play.Start(true).ToMyPage() and drives it through the Play
/// commands. The static helpers then find the live enemies and boxes by scanning every engine
/// object. HP is read back from the battle's gauge.
/// </summary>
public class BattleTests
{
	[Fact]
	public void An_attack_takes_critical_element_bonus_extra_hit_and_drain_and_a_survivor_counters_reduced_by_family()
	{
		var play = Play.Start(true).ToMyPage();
		// Each skill is an id and value pair, which Equip packs into one accessory for the leader.
		Equip(8, 100, 17, 50, 1, 100, 26, 50, 6, 100); // always critical, +50% on water, a water extra hit, -50% from ghosts, drain
		Enter(play, DungeonHeaderManager.GetDungeonSet(1), 1);
		var boss = DungeonHeaderManager.GetDungeonSet(4).main_header.dungeon_data;
		var enemies = Enemies();
		enemies[0].Create(boss.boss_data, 6, true); // a water ghost that outlives two hits
		// This enemy's element is not 1, so its hit at the end should carry the critical but not
		// the element bonus. With atk 100 that hit is 150.
		enemies[1].Create(boss.enemy_pattern.enemy_pattern_items.First(i => i.enemy_data.element != 1).enemy_data, 1, false);
		// The ghost family skill halves the counter, and integer division truncates it. An enemy
		// atk of 45 gives a counter of 22.
		int atk = UnitManager.GetAtk(), counter = enemies[0].GetAtk() / 2;
		// Both touches' output is joined, so the critical hit, the extra hit and the counter can
		// each be found in one string.
		var look = Attack(play, enemies[0]) + Attack(play, enemies[0]);
		// The float product is truncated by the cast. With atk 101, 101 × 1.5 × 1.5 = 227.25,
		// which shows as 227.
		Assert.Contains("damagePrefab(Clone): " + (int)(atk * 1.5f * 1.5f) + "\n", look);
		Assert.Contains("damagePrefab(Clone): " + atk + "\n", look);
		Assert.Contains("damagePrefab(Clone): " + counter + "\n", look);
		// Across both touches, HP is expected to end exactly one counter below full.
		Assert.Equal(UnitManager.GetHP() - counter, HP());
		Assert.Contains("damagePrefab(Clone): " + (int)(atk * 1.5f) + "\n", Attack(play, enemies[1]));
	}

	[Fact]
	public void A_kill_drops_a_box_ranked_by_its_pattern_and_each_rank_opens_into_coins_potions_equipment_or_a_locked_treasure_taken_home()
	{
		var play = Play.Start(true).ToMyPage();
		// Spending 50 AP first puts AP below full, so the later check that AP rises by 10 has room
		// to show it.
		APManager.DecreaseAP(50);
		Enter(play, DungeonHeaderManager.GetDungeonSet(4), 1);
		var data = DungeonHeaderManager.GetCurrentDungeonHeader().dungeon_data;
		var enemies = Enemies();
		// A non-rare enemy is hit until it goes inactive. Its one box is then matched against the
		// default drop-rank pattern.
		var slain = enemies.First(e => !e.IsRare);
		while (slain.gameObject.activeSelf) DungeonManager.instance.Attack(slain);
		var box = Boxes().Single();
		Assert.Contains(ParameterManager.DefaultDropPattern.drop_rank_pattern_items, r => r.drop_rank == box.Rank && r.num == box.Num);
		Assert.Equal(data.drop_equip_level, box.Lv);
		Assert.Same(data.enemy_drop_pattern, box.DropPattern);
		var sturdy = enemies.First(e => e != slain);
		// A level-6 boss is put on another enemy and touched once. Its counter takes HP below
		// full, so the box that heals can show its +10.
		sturdy.Create(data.boss_data, 6, true);
		DungeonManager.instance.Attack(sturdy);
		// The wait lets the counter land before HP and AP are read as the baseline.
		play.Do("wait 0.1");
		int hp = HP(), ap = APManager.AP;
		foreach (int rank in new[] { 1, 2, 3, 4, 5, 6 })
		{
			box = Object.Instantiate(DungeonManager.instance.treasureBoxPrefab);
			// Every box gets num 10 and lv 2. The first three ranks between them add 10 coins, 10
			// HP and 10 AP. The last three yield items.
			box.Initialize(data.enemy_drop_pattern, rank, 10, 2);
			box.Open();
		}
		play.Do("wait 0.1");
		Assert.Equal(new[] { 10, hp + 10, ap + 10 }, new[] { ParameterManager.DropCoin, HP(), APManager.AP });
		var equips = ParameterManager.DropEquipList.ToList();
		var treasures = ParameterManager.DropTreasureList.ToList();
		// There are two equipment items and then the one treasure's equipment. So drops[rank - 4]
		// pairs rank 4 with drops[0], rank 5 with drops[1] and rank 6 with the treasure.
		var drops = equips.Concat(treasures.Select(t => t.equipData)).ToList();
		Assert.All(new[] { 4, 5, 6 }, rank => Assert.Contains(data.enemy_drop_pattern.drop_pattern_items, i => i.drop_rank == rank && i.equip_data == drops[rank - 4].baseData));
		Assert.All(drops, e => Assert.Equal(2, e.lv));
		Assert.Equal(4, treasures.Single().dungeonID);
		// Finishing the battle carries the drops home, which the remaining asserts check in the
		// owned lists and coins.
		Clear(play);
		Assert.Subset(new HashSet<EquipData>(EquipManager.GetEquipList(EQUIP_FILTER_TYPE.ALL, EQUIP_SORT_TYPE.ID)), new HashSet<EquipData>(equips));
		Assert.Contains(treasures.Single(), EquipManager.GetLockedTreasureList());
		Assert.Equal(ParameterManager.DropCoin, CoinManager.Coin);
	}

	[Fact]
	public void Losing_all_HP_ends_the_run_uncleared_and_hands_its_results_on_once()
	{
		var play = Play.Start(true).ToMyPage();
		var set = DungeonHeaderManager.GetDungeonSet(1);
		Enter(play, set, 1);
		var enemies = Enemies();
		foreach (var enemy in enemies) // dragon lords whose counters outlast the party
			enemy.Create(DungeonHeaderManager.GetDungeonSet(5).dungeon_header_list[1].dungeon_data.boss_data, 10, true);
		var box = Object.Instantiate(DungeonManager.instance.treasureBoxPrefab);
		// The rank-1 box is opened before the loss. The coin check at the end expects its 10 coins
		// to stay though the run is lost.
		box.Initialize(set.main_header.dungeon_data.enemy_drop_pattern, 1, 10, 1);
		box.Open();
		// Thirty touches let the level-10 counters drain the party's HP to zero.
		for (int i = 0; i < 30; i++)
			DungeonManager.instance.Attack(enemies[0]);
		// The one-second wait lets the result scene load before it is looked at.
		var look = play.Do("wait 1", "look");
		Assert.Contains("scenes: Root, 13_Footer, 03_DungeonResult", look);
		Assert.False(ParameterManager.IsClear);
		Assert.True(DungeonResult.DungeonResultManager.Instance.gameOverObject.activeSelf);
		Assert.Equal(10, CoinManager.Coin);
		Assert.False(DungeonHeaderManager.IsDungeonSetCleared(set));
	}

	[Fact]
	public void Clearing_a_battle_goes_on_to_the_next_header_adding_up_the_results_and_the_last_one_clears_the_set()
	{
		var play = Play.Start(true).ToMyPage();
		var tutorial = DungeonHeaderManager.GetDungeonSet(1);
		var data = tutorial.main_header.dungeon_data;
		var again = ScriptableObject.CreateInstance<DungeonHeader>();
		again.dungeon_id = 103;
		again.dungeon_data = data;
		var set = ScriptableObject.CreateInstance<DungeonSet>();
		set.dungeon_set_id = 9;
		set.main_header = tutorial.main_header;
		// The built set runs battle, event, battle. The last header is a copy with id 103 over the
		// same battle data.
		set.dungeon_header_list = new[] { tutorial.main_header, tutorial.dungeon_header_list[0], again }; // battle, event, battle
		// If this value carried into the run, Exp after two battles would be 1000 + 2e, not twice
		// the e read after the first. The doubled value is the proof it is reset.
		ParameterManager.Exp = 1000; // left from an earlier run
		Enter(play, set, 0);
		Clear(play);
		Assert.Contains("14_Event", play.Do("look"));
		int exp = ParameterManager.Exp;
		Assert.Contains("08_Loading", play.Do("wait 1", "press EventManager OnPressSkip", "wait 1", "look"));
		play.Do("press SceneBase LoadScene 02_Dungeon", "wait 1");
		Clear(play);
		Assert.Contains("03_DungeonResult", play.Do("look"));
		Assert.Equal(2 * exp, ParameterManager.Exp);
		// Each battle kills enemy_wave × enemy_pop_num enemies plus one boss, and there are two
		// battles.
		Assert.Equal(2 * (data.enemy_wave * data.enemy_pop_num + 1), ParameterManager.KillCounts.Values.Sum(k => k.killCount));
		Assert.True(ParameterManager.IsClear);
		Assert.True(DungeonHeaderManager.IsDungeonCleared(103));
		// a replay of a set that opens with an event starts at its first battle
		Enter(play, DungeonHeaderManager.GetDungeonSet(3), 0);
		// Entering at index 0 lands on header 1, so set 3's header 0 is passed over.
		Assert.Same(DungeonHeaderManager.GetDungeonSet(3).dungeon_header_list[1], DungeonHeaderManager.GetCurrentDungeonHeader());
		Assert.DoesNotContain("error:", play.Do("look"));
	}

	[Fact]
	public void A_tap_moves_the_party_for_AP_outside_the_menu_and_without_AP_it_stays()
	{
		var play = Play.Start(true).ToMyPage();
		Enter(play, DungeonHeaderManager.GetDungeonSet(1), 1);
		var leader = DungeonManager.instance.mainCharacter;
		// Leaving exactly 1 AP means one move spends it all.
		APManager.DecreaseAP(APManager.AP - 1);
		play.Do("tap 360 60", "wait 0.1"); // on the menu along the bottom
		// A tap on the menu must neither move the leader nor cost AP.
		Assert.True(leader.IsWait());
		Assert.Equal(1, APManager.AP);
		play.Do("tap 360 500", "wait 0.1"); // open ground below the enemies
		Assert.False(leader.IsWait());
		Assert.Equal(0, APManager.AP);
		// The five-second wait lets the move finish. With AP at zero, the next tap leaves the
		// leader waiting.
		play.Do("wait 5", "tap 360 500", "wait 0.1");
		Assert.True(leader.IsWait());
		Assert.Equal(0, APManager.AP);
	}

	[Fact]
	public void The_AP_potion_button_spends_a_held_potion_for_AP_raised_by_the_skill_and_does_nothing_without_one()
	{
		var play = Play.Start(true).ToMyPage();
		Equip(20, 50); // AP potions +50%
		APManager.IncreaseAPPotion(1);
		Enter(play, DungeonHeaderManager.GetDungeonSet(1), 1);
		// Lowering AP by 40 gives room for the potion's gain.
		APManager.DecreaseAP(40);
		int ap = APManager.AP;
		var look = play.Do("look", "press DungeonManager OnPressAPPotion", "look");
		Assert.Contains("apPotionText: 1", look);
		Assert.Contains("apPotionText: 0", look);
		// The expected 15 is 10 AP raised by the 50% skill: 10 × 1.5 = 15.
		Assert.Equal(ap + 15, APManager.AP);
		// With no potion left, a second press changes neither AP nor the potion count.
		play.Do("press DungeonManager OnPressAPPotion");
		Assert.Equal(ap + 15, APManager.AP);
		Assert.Equal(0, APManager.APPotion);
	}

	/// <summary>the battle of the set's header at that index.</summary>
	static void Enter(Play play, DungeonSet set, int header)
	{
		DungeonHeaderManager.SetCurrentDungeonSet(set);
		// Each Next() moves the current header one step, so index 2 takes two calls.
		for (int i = 0; i < header; i++) DungeonHeaderManager.Next();
		play.Do("press SceneBase LoadScene 02_Dungeon", "wait 1");
	}

	/// <summary>an accessory with these skills (id, value pairs) on the party's leader.</summary>
	static void Equip(params int[] skills)
	{
		// Four leading values come first, the last being the skill count (pairs / 2). Three values
		// follow for each skill: its id, its value and a fixed value.
		var save = new List<int> { 0, 7, 1, skills.Length / 2 };
		for (int i = 0; i < skills.Length; i += 2) save.AddRange(new[] { skills[i], skills[i + 1], 0xFFFFFF });
		var equip = new EquipData();
		equip.Load(save.ToArray(), 0);
		EquipManager.AddEquipDatas(new List<EquipData> { equip });
		UnitManager.GetPartyUnit(0).SetEquip(EQUIP_CATEGORY.ACCESSORY, equip);
	}

	/// <summary>the party touches the enemy; gives what shows after the hits.</summary>
	static string Attack(Play play, Enemy enemy)
	{
		DungeonManager.instance.Attack(enemy);
		// The 0.2 s wait lets the hits and any counter show before the look.
		return play.Do("wait 0.2", "look");
	}

	/// <summary>fights the battle out by touching every enemy and opening every box.</summary>
	static void Clear(Play play)
	{
		// The loop ends once the dungeon scene unloads. A battle that never ends stops after 100
		// rounds instead of hanging.
		for (int i = 0; i < 100 && Engine.LoadedScenes.Contains("02_Dungeon"); i++)
		{
			foreach (var enemy in Enemies()) DungeonManager.instance.Attack(enemy);
			foreach (var box in Boxes().Where(b => b.collider.enabled)) box.Open();
			play.Do("wait 0.3");
		}
	}

	static Enemy[] Enemies()
	{
		// Inactive objects are left out, such as an enemy that went inactive when slain.
		return Engine.AllObjects().Select(g => g.GetComponent<Enemy>()).Where(e => e != null && e.gameObject.activeInHierarchy).ToArray();
	}

	static TreasureBox[] Boxes()
	{
		return Engine.AllObjects().Select(g => g.GetComponent<TreasureBox>()).Where(b => b != null && b.gameObject.activeInHierarchy).ToArray();
	}

	static int HP()
	{
		// The gauge's fill times max HP gives HP, and rounding absorbs float error. For example,
		// 0.75 × 400 gives 300, and 299.9999 also comes out as 300.
		return (int)System.Math.Round(DungeonManager.instance.hpGauge.targetImage.fillAmount * UnitManager.GetHP());
	}
}
