// The host's scene of the battle: the party, the wave with its spawn points, the treasure box and
// damage prefabs, the menu area, the HP and AP gauges and the AP potion button, laid out in world
// units around a camera at the origin (a tap at pixel x, y is world (x - 360, y - 640) / 128).
using System.Linq;
using Dungeon;
using UnityEngine;

public static partial class Scenes
{
	static void Scene_02_Dungeon(GameObject root)
	{
		Base(root);
		var camera = Child<Camera>(root, "camera");
		var manager = root.AddComponent<DungeonManager>();
		manager.dungeonCamera = camera;
		manager.mainCharacter = Character<MainCharacter>(root, "leader", 0f);
		manager.mainCharacter.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		manager.subCharacters = new[] { 1, 2, 3 }.Select(i => Character<SubCharacter>(root, "member" + i, i * 0.5f)).ToArray();
		for (int i = 0; i < 3; i++) manager.subCharacters[i].prevFrame = i + 1;

		var wave = Child<Wave>(root, "wave");
		wave.enemySpawnPoints = new[] { Point(root, -1.5f, 1.5f), Point(root, 0f, 2f), Point(root, 1.5f, 1.5f) };
		wave.enemySpawnPointsWithBoss = new[] { Point(root, -1.8f, 1f), Point(root, 0f, 1f), Point(root, 1.8f, 1f) };
		wave.bossSpawnPoint = Point(root, 0f, 2.5f);
		wave.enemyPrefab = Prefab<Enemy>("enemy");
		wave.enemyPrefab.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		manager.wave = Blank(wave);

		manager.treasureBoxPrefab = Prefab<TreasureBox>("treasureBox");
		manager.treasureBoxPrefab.collider.size = new Vector2(0.6f, 0.6f);
		manager.treasureBoxPrefab.noCollectTime = 0.5f;

		// the menu along the bottom of the screen (world y -5 to -4)
		var menu = Blank(Child<MenuArea>(root, "menuArea"));
		menu.targetCamera = camera;
		var rect = (RectTransform)menu.transform;
		rect.sizeDelta = new Vector2(6f, 1f);
		rect.pivot = new Vector2(0.5f, -5f);
		manager.menuArea = menu;
		Blank(manager);
		var tutorial = manager.tutorialPrefab;
		tutorial.tutorialMessageText.transform.SetParent(tutorial.tutorialMessageWindow.transform, false);

		Blank(Child<APGauge>(root, "APGauge"));
		Add<DamageEffectManager>(root).typeColors = Enumerable.Repeat(Color.white, 7).ToArray();
	}

	static T Character<T>(GameObject root, string name, float x) where T : Character
	{
		var character = Blank(Child<T>(root, name));
		character.transform.localPosition = new Vector3(x, -2f, 0f);
		return character;
	}

	static Transform Point(GameObject root, float x, float y)
	{
		var point = new GameObject("spawn").transform;
		point.SetParent(root.transform, false);
		point.localPosition = new Vector3(x, y, 0f);
		return point;
	}
}
