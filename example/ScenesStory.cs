// The host's scenes of a run: the story event, the loading, the result after a battle, the
// achievements and the event gallery.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Scene_14_Event(GameObject root)
	{
		Base(root);
		Add<Event.EventManager>(root);
	}

	static void Scene_08_Loading(GameObject root)
	{
		Base(root);
		Add<Loading.LoadingManager>(root);
	}

	static void Scene_03_DungeonResult(GameObject root)
	{
		Base(root);
		var manager = Add<DungeonResult.DungeonResultManager>(root);
		// the review request's store page and mail (only the Android link is opened)
		manager.reviewUrlAndroid = "market://details?id=jp.example.game";
		manager.reviewMail = "support@example.com";
		// the clear and the game over panel each show the set name, its icon and the exp
		var panels = new[] { manager.clearObject, manager.gameOverObject };
		manager.titleTexts = panels.Select(p => Child<Text>(p, "titleText")).ToArray();
		manager.questIconImages = panels.Select(p => Child<Image>(p, "questIcon")).ToArray();
		manager.questIconObjects = manager.questIconImages.Select(i => i.gameObject).ToArray();
		manager.unitIconImages = panels.Select(p => Child<Image>(p, "unitIcon")).ToArray();
		manager.unitIconObjects = manager.unitIconImages.Select(i => i.gameObject).ToArray();
		manager.expTexts = panels.Select(p => Child<Text>(p, "expText")).ToArray();
		manager.coinNumText.transform.SetParent(manager.coinObject.transform, false);
		// a skill row for each skill an item can have (as many as its rank)
		manager.dialogItemGet.equipSkillItems = new Soubi.EquipSkillItem[3];
		Blank(manager.dialogItemGet);
		var tutorial = manager.tutorialPrefab;
		tutorial.tutorialMessageText.transform.SetParent(tutorial.tutorialMessageWindow.transform, false);
	}

	static void Scene_05_Results(GameObject root)
	{
		Base(root);
		var manager = Add<Result.ResultManager>(root);
		// tab 1 all, 2 cleared, 3 not cleared, each showing its list; ResultManager chooses the first
		var tabs = manager.tab;
		tabs.autoInitialize = false;
		tabs.tabs = new Tab[3];
		Blank(tabs);
		var contents = new[] { manager.contentAll, manager.contentReached, manager.contentNoReached };
		for (int i = 0; i < 3; i++) tabs.tabs[i].id = i + 1;
		tabs.onTabChange.AddListener(id => { for (int i = 0; i < 3; i++) contents[i].gameObject.SetActive(i + 1 == id); });
	}

	static void Scene_16_EventZukan(GameObject root)
	{
		Base(root);
		var manager = Add<EventZukan.EventZukanManager>(root);
		// a unit's events show only while its row is open
		var unitRow = manager.unitEventListPrefab;
		unitRow.eventContent.SetParent(unitRow.eventList.transform, false);
	}
}
