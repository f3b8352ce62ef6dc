// Runs the game through the host as a player would, from a new save folder.
using System.IO;
using System.Linq;
using System.Text;
using Dungeon;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());

	/// <summary>a new game; played: the tutorial is already finished; prefs: more saved values as JSON members.</summary>
	public static Play Start(bool played = false, string prefs = "")
	{
		var play = new Play();
		Directory.CreateDirectory(play.SaveFolder);
		if (played) File.WriteAllText(Path.Combine(play.SaveFolder, "PlayerPrefs.json"), "{\"PLAYED_TUTORIAL\":\"1\"" + prefs + "}");
		Host.Start(play.SaveFolder);
		return play;
	}

	/// <summary>carries out the commands and gives what they showed.</summary>
	public string Do(params string[] commands)
	{
		return string.Concat(commands.Select(Host.Execute));
	}

	/// <summary>from the title through the download to my page.</summary>
	public Play ToMyPage()
	{
		Do("press GameTitleManager OnPressStart", "wait 3");
		return this;
	}

	/// <summary>
	/// plays the battle through as a player: reads the tutorial's messages, opens the boxes and
	/// taps the enemies, until another scene loads; gives what the looks showed.
	/// </summary>
	public string Fight()
	{
		var shown = new StringBuilder();
		for (int i = 0; i < 300 && Engine.LoadedScenes.Contains("02_Dungeon"); i++)
		{
			var tutorial = Object.FindObjectOfType<DungeonTutorial>();
			if (tutorial != null && tutorial.IsOverlay)
			{
				shown.Append(Do("look", "wait 2", "press DungeonTutorial OnPress", "wait 0.1"));
				continue;
			}
			var box = Engine.AllObjects().Select(g => g.GetComponent<TreasureBox>()).FirstOrDefault(b => b != null && b.collider.enabled);
			var enemy = Engine.AllObjects().Select(g => g.GetComponent<Enemy>()).FirstOrDefault(e => e != null && e.gameObject.activeInHierarchy);
			if (box == null && enemy == null || !DungeonManager.instance.mainCharacter.IsWait())
			{
				shown.Append(Do("wait 0.5"));
				continue;
			}
			var p = DungeonManager.instance.dungeonCamera.WorldToScreenPoint((box != null ? box.transform : enemy.transform).position);
			shown.Append(Do("tap " + (int)p.x + " " + (int)p.y, "look", "wait 0.5"));
		}
		return shown.Append(Do("look")).ToString();
	}
}
