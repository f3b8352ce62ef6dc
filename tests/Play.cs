// Runs the game through the host as a player would, from a new save folder.
using System.IO;
using System.Linq;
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
}
