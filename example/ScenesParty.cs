// The host's scenes of the party's side: the dungeon choice, the party, the equipment and the
// appraisal overlay.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Scene_04_DungeonChoose(GameObject root)
	{
		Base(root);
		var manager = Add<DungeonChoose.DungeonChooseManager>(root);
		// each tab holds its list, and the list the board that goes under the chosen set
		DungeonList(manager.storyObject, manager.storyContent, manager.storyBoard);
		DungeonList(manager.characterObject, manager.characterContent, manager.characterBoard);
		DungeonList(manager.challengeObject, manager.challengeContent, manager.challengeBoard);
	}

	static void DungeonList(GameObject tab, Transform content, DungeonChoose.DungeonChooseBoard board)
	{
		content.SetParent(tab.transform, false);
		board.transform.SetParent(content, false);
	}

	static void Scene_06_Party(GameObject root)
	{
		Base(root);
		var manager = root.AddComponent<Party.PartyManager>();
		manager.mainUnitItems = new Party.UnitItem[4];
		manager.dialogUnit = UnitDialogs(root);
		Blank(manager);
		for (int i = 0; i < 4; i++)
		{
			manager.mainUnitItems[i].isMainUnit = true;
			manager.mainUnitItems[i].mainUnitID = i;
			Number(manager.mainUnitItems[i].lv, 3);
		}
		Number(manager.unitItemPrefab.lv, 3);
		// the item list is opened from the unit dialog here, so a change of gear refreshes both
		manager.dialogUnit.dialogItemList.onChangeEquips.AddListener(manager.OnChangeEquips);
		manager.dialogUnit.dialogItemList.onChangeEquips.AddListener(manager.dialogUnit.OnChangeEquips);
		OnTop(manager.dialogUnit, manager.dialogUnit.dialogItemList);
	}

	static void Scene_17_SoubiList(GameObject root)
	{
		Base(root);
		var manager = root.AddComponent<Soubi.SoubiManager>();
		manager.mainUnitItems = new Soubi.UnitItem[4];
		manager.dialogItemList = UnitDialogs(root).dialogItemList;
		Blank(manager);
		foreach (var item in manager.mainUnitItems)
		{
			item.isMainUnit = true;
			SoubiUnit(item, 3);
		}
		SoubiUnit(manager.unitItemPrefab, 1);
		manager.dialogItemList.onChangeEquips.AddListener(manager.OnChangeEquips);
		OnTop(manager.dialogItemList, manager.dialogItemList.dialogUnit);
	}

	/// <summary>
	/// the unit detail and the item list dialogs, each opening the other: gear slots (weapon, armor,
	/// accessory), skill rows for the longest learn table, two skill pages with their dots, skill
	/// rows for the highest equip rank.
	/// </summary>
	static Party.DialogUnit UnitDialogs(GameObject root)
	{
		var unit = Child<Party.DialogUnit>(root, "dialogUnit");
		var list = Child<Soubi.DialogItemList>(root, "dialogItemList");
		unit.dialogItemList = list;
		list.dialogUnit = unit;
		unit.equipSlots = new Soubi.EquipItem[3];
		unit.skillItems = new Party.SkillItem[4];
		unit.tabAreaPointImages = new Image[2];
		Blank(unit);
		for (int i = 0; i < 2; i++) Child<RectTransform>(unit.tabArea.content.gameObject, "page" + i);
		list.equipSlots = new Soubi.EquipItem[3];
		Blank(list);
		for (int i = 0; i < 3; i++)
		{
			list.equipSlots[i].isSlot = true;
			list.equipSlots[i].category = unit.equipSlots[i].category = (EQUIP_CATEGORY)(i + 1);
		}
		SoubiUnit(list.selectUnit, 1);
		list.dialogItemDetail.equipSkillItems = new Soubi.EquipSkillItem[3];
		Blank(list.dialogItemDetail);
		return unit;
	}

	/// <summary>the dialogs over the screen's cells, the one opened from the other on top (drawn last,
	/// and found after the cells by press).</summary>
	static void OnTop(params Dialog[] dialogs)
	{
		foreach (var dialog in dialogs) dialog.transform.SetAsLastSibling();
	}

	/// <summary>a unit cell's level digits and gear flags: a party cell flags each of its three slots,
	/// a list cell only whether it wears any gear.</summary>
	static void SoubiUnit(Soubi.UnitItem item, int flags)
	{
		item.equipFlagImages = new Image[flags];
		Number(Blank(item).lv, 3);
	}

	static void Scene_12_Kantei(GameObject root)
	{
		Base(root, false);
		var kantei = Add<Kantei.KanteiManager>(root).dialogKantei;
		kantei.dialogItemGet.equipSkillItems = new Soubi.EquipSkillItem[3];
		Blank(kantei.dialogItemGet);
		// the box animation's end closes the effect, whose closing opens the item dialog
		var boxAnimation = kantei.treasureBoxAnimator.gameObject.AddComponent<AnimationEvent>();
		boxAnimation.onAnimationEndEvent.AddListener(kantei.treasureBoxEffect.Close);
		kantei.treasureBoxAnimator.clipEndEvents = new[] { "OnAnimationEnd" };
	}
}
