// The host's scenes of the footer's menu: the shop, the collection, the help, the settings
// overlay and the notification setting at the end of the tutorial.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Scene_09_Shop(GameObject root)
	{
		Base(root);
		var manager = Add<Shop.ShopManager>(root);
		manager.processingObject.SetActive(false);
		// a price button sprite for each shop_category and price in the shop data
		var item = manager.shopItemPrefab;
		item.priceSprites = new[] { ShopPrice(1, 120), ShopPrice(1, 240), ShopPrice(2, 300), ShopPrice(2, 500) };
		item.unitPriceSprite = ShopPrice(0, 0);
		var unit = manager.dialogUnit;
		unit.priceSprites = new[] { ShopPrice(1, 240), ShopPrice(1, 360), ShopPrice(2, 3000), ShopPrice(2, 5000) };
		unit.skillItems = new Party.SkillItem[4];
		Blank(unit);
	}

	static Shop.PriceButtonSprite ShopPrice(int category, int price)
	{
		return new Shop.PriceButtonSprite { category = category, price = price,
			defaultSprite = new Sprite { name = "price" + category + "_" + price }, pressedSprite = new Sprite { name = "price" + category + "_" + price + "_on" } };
	}

	static void Scene_10_Zukan(GameObject root)
	{
		Base(root);
		var manager = root.AddComponent<Zukan.ZukanManager>();
		manager.completeRateTexts = new Text[2];
		Blank(manager);
		// tab 0 units, tab 1 equipment
		var tabs = Child<TabGroup>(root, "tabGroup");
		tabs.tabs = new Tab[2];
		Blank(tabs).tabs[1].id = 1;
		tabs.onTabChange.AddListener(manager.OnTabChange);
	}

	static void Scene_11_Help(GameObject root)
	{
		Base(root);
		Add<Help.HelpManager>(root);
	}

	static void Scene_07_System(GameObject root)
	{
		Base(root, false);
		SettingsManager(root);
	}

	static void Scene_18_NotificationSetting(GameObject root)
	{
		Base(root);
		// a page of its own, not the overlay's dialog (whose closing unloads "07_System")
		SettingsManager(root).dialogSystem = null;
	}

	static SystemDialog.SystemDialogManager SettingsManager(GameObject root)
	{
		var manager = Add<SystemDialog.SystemDialogManager>(root);
		int size = Object.FindObjectOfType<SoundManager>().volumeMax + 1;
		foreach (var slider in new[] { manager.bgmSlider, manager.seSlider })
		{
			slider.size = size;
			slider.defaultSprites = new Sprite[size];
			slider.selectedSprites = new Sprite[size];
			Blank(slider);
		}
		manager.bgmSlider.onValueChange.AddListener(manager.OnChangeBGMVolume);
		manager.seSlider.onValueChange.AddListener(manager.OnChangeSEVolume);
		manager.bgmEnable.onValueChanged.AddListener(manager.OnChangeBGMEnable);
		manager.seEnable.onValueChanged.AddListener(manager.OnChangeSEEnable);
		manager.notification.onValueChanged.AddListener(manager.OnChangeNotification);
		return manager;
	}
}
