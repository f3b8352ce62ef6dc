// The host's part: a text-mode stand-in for the Unity player. It builds the root scene (the
// managers, with the settings from data/settings.json), builds each scene by name when the game
// loads it (Scenes.cs), runs frames and carries out a player's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
	public static readonly string DataFolder = JsonAssets.FindDataFolder("");

	/// <summary>starts the game as the player does, with its save data in that folder.</summary>
	public static void Start(string saveFolder)
	{
		// The engine is reset and the trace and log lines are cleared first, so the first look
		// after a restart reports only this run.
		Engine.Reset();
		ServiceTrace.Lines.Clear();
		Debug.Lines.Clear();
		AssetBundles.AssetBundleManager.RemoveManifestAssetBundle();
		// The save folder is set before any scene is built, so anything the root's components read
		// from persistentDataPath while building points at saveFolder.
		Application.persistentDataPath = saveFolder;
		// The builder is assigned before the root scene is built, so every scene the game loads
		// later is built by name through Scenes.Build.
		Engine.SceneBuilder = Scenes.Build;
		Engine.BuildScene("Root", BuildRoot);
		// Advances one second of game time, as the wait command does, so the start-up scenes have
		// run frames before the first command.
		Engine.Run(1f);
	}

	/// <summary>
	/// All the managers share one root object. The two objects added after them each get one of
	/// their own.
	/// </summary>
	static void BuildRoot()
	{
		var root = new GameObject("Root");
		foreach (var type in new[] { typeof(SceneManager), typeof(ABManager), typeof(SaveDataManager), typeof(UnitManager),
			typeof(EquipManager), typeof(SkillManager), typeof(APManager), typeof(APADManager), typeof(CoinManager),
			typeof(AchievementManager), typeof(DungeonHeaderManager), typeof(ShopItemManager), typeof(ParameterManager),
			typeof(HelpDataManager), typeof(SoundManager), typeof(LocalNotificationManager), typeof(ADManager), typeof(PurchaseManagerAndroid) })
			root.AddComponent(type);
		// The SoundManager's audio sources are created here as children of the root: one for BGM
		// and two for sound effects.
		var sound = root.GetComponent<SoundManager>();
		sound.bgmSource = Scenes.Child<AudioSource>(root, "BGM");
		sound.seSources = new[] { Scenes.Child<AudioSource>(root, "SE1"), Scenes.Child<AudioSource>(root, "SE2") };
		new GameObject("TutorialManager").AddComponent<TutorialManager>();
		new GameObject("PurchaseManagerIOS").AddComponent<PurchaseManagerIOS>();
		// Settings come last because ApplySettings finds each section's component with
		// FindObjectOfType, so those components must already exist.
		ApplySettings();
	}

	/// <summary>fills the root managers' inspector values from data/settings.json.</summary>
	public static void ApplySettings()
	{
		// Each top-level key names a type in the game's assembly, the one holding SceneManager.
		// For example, a "SoundManager" section fills the root's SoundManager with that section's
		// value.
		using (var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(DataFolder, "settings.json"))))
			foreach (var section in doc.RootElement.EnumerateObject())
				JsonAssets.Fill(Object.FindObjectOfType(typeof(SceneManager).Assembly.GetType(section.Name)), section.Value, DataFolder);
	}

	/// <summary>carries out one command line and gives what it shows.</summary>
	public static string Execute(string line)
	{
		// Empty entries are dropped, so "  tap 100 200 " becomes ["tap", "100", "200"].
		var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		switch (words[0])
		{
			case "look": return Look();
			case "press": return Press(words);
			// A press frame followed by a release frame, each 1/30 s, so code that polls for a
			// button-down in Update sees exactly one new press.
			case "tap":
				// Invariant culture makes "1.5" read the same under any locale.
				var point = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
				Input.SetMouse(point, true);
				Engine.Step(1f / 30f);
				Input.SetMouse(point, false);
				Engine.Step(1f / 30f);
				return "";
			case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
			case "pause": Engine.SendToAll("OnApplicationPause", true); return "";
			case "resume": Engine.SendToAll("OnApplicationPause", false); return "";
			// Quit handlers run before PlayerPrefs.Save, so anything they store is written before
			// Program exits.
			case "quit":
				Engine.SendToAll("OnApplicationQuit", null);
				PlayerPrefs.Save();
				return "";
		}
		return "unknown command: " + words[0];
	}

	/// <summary>
	/// The command has the form "press Type#n Method args…". It picks the n-th active component
	/// (zero-based, default 0) whose short or full type name matches, then calls the method named
	/// there.
	/// </summary>
	static string Press(string[] words)
	{
		var spec = words[1].Split('#');
		int index = spec.Length > 1 ? int.Parse(spec[1]) : 0;
		// The order follows Engine.AllObjects, so a dialog moved to last sibling is found after
		// the cells. ElementAtOrDefault gives null when there are fewer matches than n+1.
		var target = Active<MonoBehaviour>().Where(c => c.GetType().Name == spec[0] || c.GetType().FullName == spec[0]).ElementAtOrDefault(index);
		if (target == null) return "no active " + words[1];
		// the footer's fade covers the screen while a scene changes, so no other button takes a tap
		if (SceneBase.FooterSceneBase != null && SceneBase.FooterSceneBase.fadeCanvas.blocksRaycasts && target.transform.root.name != "13_Footer")
			return "blocked by the fade\n";
		var args = words.Skip(3).ToArray();
		// Public and non-public methods are both searched. Among overloads with the same argument
		// count, the first one returned wins.
		var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == words[2] && m.GetParameters().Length == args.Length);
		if (method == null) return "no method " + words[2] + " with " + args.Length + " arguments on " + spec[0];
		// Enum parameters are parsed by member name; every other type goes through
		// Convert.ChangeType. For example, "3" becomes the int 3.
		var values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
			? Enum.Parse(p.ParameterType, args[i])
			: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		// An exception from the called method is handed to Engine.ReportError instead of escaping
		// Execute.
		try { method.Invoke(target, values); }
		catch (TargetInvocationException e) { Engine.ReportError(e.InnerException); }
		// One frame runs after the call, so its effects show in the next look.
		Engine.Step(1f / 30f);
		return "";
	}

	static IEnumerable<T> Active<T>()
	{
		return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());
	}

	/// <summary>hidden by a CanvasGroup at alpha 0 (a closed dialog, a faded overlay).</summary>
	static bool Hidden(Component c)
	{
		// Walks from the component up through every parent: a CanvasGroup at alpha 0 anywhere
		// above it hides it.
		for (var t = c.transform; t != null; t = t.parent)
		{
			var group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0f) return true;
		}
		return false;
	}

	static string Look()
	{
		var sb = new StringBuilder();
		sb.AppendLine("scenes: " + string.Join(", ", Engine.LoadedScenes));
		// Blank sets every dialog's alpha to 0, so only dialogs that have been opened are listed.
		var dialogs = Active<Dialog>().Where(d => !Hidden(d)).Select(d => d.name).ToList();
		if (dialogs.Count > 0) sb.AppendLine("dialogs: " + string.Join(", ", dialogs));
		foreach (var text in Active<Text>().Where(t => t.text != "" && !Hidden(t)))
			sb.AppendLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
		// digits[0] is the lowest digit, so the active digits are reversed and each prints the
		// index of its sprite in numberSprites. For example, digits[0] at index 5 and digits[1] at
		// index 2 give "25".
		foreach (var number in Active<NumberUI>().Where(n => !Hidden(n)))
			sb.AppendLine("  " + number.name + ": " + string.Concat(number.digits.Where(d => d.gameObject.activeSelf).Reverse()
				.Select(d => Array.IndexOf(number.numberSprites, d.sprite))));
		foreach (var gauge in Active<Gauge>().Where(g => !Hidden(g)))
			sb.AppendLine("  " + gauge.name + ": " + gauge.targetImage.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		// The dungeon camera maps each sprite to screen pixels, so a printed position can be
		// passed straight to tap.
		var camera = Engine.AllObjects().Where(g => g.activeInHierarchy && g.transform.root.name == "02_Dungeon")
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
		if (camera != null)
			foreach (var sprite in Active<SpriteRenderer>().Where(s => s.sprite != null && s.transform.root.name == "02_Dungeon"))
			{
				var p = camera.WorldToScreenPoint(sprite.transform.position);
				sb.AppendLine("  sprite " + sprite.transform.parent.name + "/" + sprite.name + " (" + sprite.sprite.name + ") at " + (int)p.x + " " + (int)p.y);
			}
		foreach (var l in ServiceTrace.Lines) sb.AppendLine("> " + l);
		foreach (var l in Debug.Lines) sb.AppendLine("log: " + l);
		foreach (var e in Engine.Errors) sb.AppendLine("error: " + e.GetType().Name + ": " + e.Message);
		// These lists are emptied after printing, so each look shows only what happened since the
		// previous one.
		ServiceTrace.Lines.Clear();
		Debug.Lines.Clear();
		Engine.Errors.Clear();
		return sb.ToString();
	}
}
