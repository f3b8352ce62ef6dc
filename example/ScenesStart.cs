// The host's scenes of the start: the footer that every screen runs on, the title, the data
// download and my page.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Scene_13_Footer(GameObject root)
	{
		// The footer's Base marks it as the footer and not as a main scene.
		Base(root, false, true);
		var footer = Add<FooterManager>(root);
		Blank(Child<DialogMessage>(root, "DialogMessage"));
		Blank(Child<APGauge>(root, "APGauge"));
		var coins = Blank(Child<CoinNumber>(root, "CoinNumber")).number;
		coins.name = "coins";
		// The coin count gets seven digit images.
		Number(coins, 7);
		var camera = Child<Camera>(root, "camera");
		var tap = Add<TapAnime>(root);
		// The tap animation and the canvas scaler share this scene's one camera.
		tap.animeCamera = camera;
		tap.animeObjects = new[] { new GameObject("tap0"), new GameObject("tap1") };
		foreach (var o in tap.animeObjects) o.transform.SetParent(root.transform, false);
		var scaler = Add<CustomCanvasScaler>(root);
		scaler.targetCameras = new[] { camera };
		// The badge text goes under the badge, so hiding the badge also hides its text.
		footer.badgeText.transform.SetParent(footer.badge.transform, false);
	}

	static void Scene_15_GameTitle(GameObject root)
	{
		Base(root);
		Add<GameTitle.GameTitleManager>(root);
	}

	static void Scene_00_DataDownload(GameObject root)
	{
		Base(root);
		var manager = Add<DataDownload.DataDownloadManager>(root);
		// The download scroll view gets three empty pages under its content.
		for (int i = 0; i < 3; i++) Child<RectTransform>(manager.scrollRect.content.gameObject, "page" + i);
	}

	static void Scene_01_MyPage(GameObject root)
	{
		Base(root);
		var manager = Add<MyPage.MyPageManager>(root);
		// HP and attack each get six digit images.
		Number(manager.hpNumber, 6);
		Number(manager.atkNumber, 6);
		var tutorial = manager.tutorialPrefab;
		// The tutorial message text is placed inside its window object.
		tutorial.tutorialMessageText.transform.SetParent(tutorial.tutorialMessageWindow.transform, false);
	}
}
