/*
 * Drives the game from a fresh start through the title, the bundle download and a failed download
 * with retry, checking which scenes are loaded and what the managers hold afterwards.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact] // job 1
	public void The_title_shows_over_the_footer_and_a_change_keeps_the_footer()
	{
		var play = Play.Start(true);
		// The footer scene is loaded under the title here, and the next check shows it still
		// loaded after the change to my page.
		Assert.Contains("scenes: Root, 13_Footer, 15_GameTitle", play.Do("look"));
		var look = play.ToMyPage().Do("look");
		Assert.Contains("scenes: Root, 13_Footer, 01_MyPage", look);
		Assert.DoesNotContain("error:", look);
	}

	[Fact] // job 3
	public void The_download_hands_every_list_to_its_manager_and_opens_my_page()
	{
		var play = Play.Start(true);
		play.Do("press GameTitleManager OnPressStart", "wait 0.2");
		// At 0.2 seconds the download must still be under way, so Progress has to be below 1; a
		// download that finished at once would fail here.
		Assert.True(ABManager.Progress < 1f);
		var look = play.Do("wait 3", "look");
		Assert.Equal(1f, ABManager.Progress);
		Assert.NotNull(HelpDataManager.Instance.helpList);
		Assert.Contains("hpNumber: ", look);
		Assert.Contains("01_MyPage", look);
	}

	[Fact]
	public void A_missing_bundle_opens_the_retry_dialog_and_retry_loads_once_it_is_there()
	{
		var play = Play.Start(true);
		// The bundle folder in the save folder gets only the manifest, and the bundle path is
		// pointed at it, so the lists the download asks for cannot be found.
		var bundles = Path.Combine(play.SaveFolder, "bundles");
		Directory.CreateDirectory(bundles);
		File.Copy(Path.Combine(Host.DataFolder, "bundles", "manifest.json"), Path.Combine(bundles, "manifest.json"));
		ABManager.Instance.absolutePathPrd = "file://" + bundles + "/";
		var look = play.Do("press GameTitleManager OnPressStart", "wait 3", "look");
		Assert.Contains("dialogs: dialogRetry", look);
		Assert.Contains("00_DataDownload", look);
		// Copies every file under the lists folder, keeping its path relative to that folder, so
		// the retry finds the whole set.
		foreach (var file in Directory.GetFiles(Path.Combine(Host.DataFolder, "bundles", "lists"), "*", SearchOption.AllDirectories))
		{
			var target = Path.Combine(bundles, "lists", Path.GetRelativePath(Path.Combine(Host.DataFolder, "bundles", "lists"), file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		Assert.Contains("01_MyPage", play.Do("press DataDownloadManager OnPressRetry", "wait 3", "look"));
	}
}
