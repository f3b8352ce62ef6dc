// Each test here failed before the mend of a slip in the game's own code (issue 7).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SlipTests
{
	[Fact]
	public void AP_and_APAD_timers_come_back_from_the_save_with_the_low_half_sign_bit_set()
	{
		Play.Start(true).ToMyPage();
		// low halves 0x80000000 and more: negative as int
		var saved = new[] { 3, unchecked((int)0x80001234), 0x08D9F000, 0, 1, 0, unchecked((int)0xF0000000), 0x08D9F000 };
		// AP_DATA gets all eight ints and APAD_DATA only the first three; load then save must
		// write back each int unchanged, including those read as negative.
		PlayerPrefs.SetString("AP_DATA", Utility.ToBase64String(saved));
		PlayerPrefs.SetString("APAD_DATA", Utility.ToBase64String(saved.Take(3).ToArray()));
		APManager.Load();
		APADManager.Load();
		APManager.Save();
		APADManager.Save();
		Assert.Equal(saved, Utility.ToIntArrayFromBase64String(PlayerPrefs.GetString("AP_DATA")));
		// Only the first three ints of the APAD save are compared, so anything written after them
		// is not checked.
		Assert.Equal(saved.Take(3), Utility.ToIntArrayFromBase64String(PlayerPrefs.GetString("APAD_DATA")).Take(3));
	}

	[Fact]
	public void A_skill_value_is_drawn_by_rate()
	{
		var pattern = ScriptableObject.CreateInstance<SkillValuePattern>();
		pattern.skill_value_pattern_items = new[]
		{
			new SkillValuePattern.SkillValuePatternItem { value = 1, rate = 0 },
			new SkillValuePattern.SkillValuePatternItem { value = 2, rate = 5 },
		};
		// The first item has rate 0, so each of the 50 draws must return value 2; a single draw of
		// the zero-rate item fails the test.
		Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(2, pattern.Lottery().value));
	}

	[Fact]
	public void Swapping_a_party_member_changes_the_party_skills()
	{
		Play.Start(true).ToMyPage();
		// Finds the first of the four party slots whose unit has a skill; First throws if none of
		// them has one.
		int slot = Enumerable.Range(0, 4).First(i => UnitManager.GetPartyUnit(i).GetSkillList().Count > 0);
		var leaving = UnitManager.GetPartyUnit(slot);
		var skills = UnitManager.GetPartySkillList().ToList();
		Assert.NotEmpty(leaving.GetSkillList().Intersect(skills));
		// Unit 7 replaces the leaving unit in that slot; afterwards none of the leaving unit's
		// skills may remain in the party skill list.
		UnitManager.SetPartyUnit(slot, UnitManager.CreateNewUnit(7));
		Assert.Empty(leaving.GetSkillList().Intersect(UnitManager.GetPartySkillList()));
	}

	[Fact]
	public void The_party_screen_lists_every_unit_when_party_units_stay_in_the_list()
	{
		var play = Play.Start(true).ToMyPage();
		UnitManager.CreateNewUnit(7);
		var look = play.Do("press SceneBase LoadScene 06_Party", "wait 1", "look");
		Assert.DoesNotContain("error:", look);
		// Main-unit items are left out of the count, so every created unit, including the one just
		// made, must appear once as a non-main item.
		Assert.Equal(UnitManager.GetUnitCount(), UnityEngine.Object.FindObjectOfType<Party.PartyManager>().GetComponentsInChildren<Party.UnitItem>().Count(u => !u.isMainUnit));
	}

	[Fact]
	public void Appraisal_shows_the_new_marks_of_new_treasures()
	{
		var play = Play.Start(true).ToMyPage();
		var equip = EquipManager.GetEquipBaseDataList()[0];
		EquipManager.AddLockedTreasures(new[] { EquipManager.CreateLockedTreasure(equip, 1, 2) }.ToList());
		play.Do("press SceneBase AddScene 12_Kantei", "wait 1");
		// The first locked treasure item found on the appraisal screen must have its new mark
		// active.
		Assert.True(UnityEngine.Object.FindObjectOfType<Kantei.LockedTreasureItem>().newObject.activeSelf);
	}
}
