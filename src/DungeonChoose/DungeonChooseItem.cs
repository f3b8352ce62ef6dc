/*
 * List entry for one dungeon set. Initialize stores the set and its category, fills in the name
 * and icon, and shows the new marker. A press hands the entry and its set to the manager.
 */
namespace DungeonChoose
{
	using UnityEngine;
	using UnityEngine.UI;

	public class DungeonChooseItem : MonoBehaviour
	{
		public Image image;
		public Text text;
		public GameObject newObject;

		/// <summary>
		/// The manager passes 1 for story, 2 for character or 3 for challenge. It uses this value
		/// to find the entry's selection slot and its description board.
		/// </summary>
		private int category;
		public int Category
		{
			get { return category; }
		}

		private DungeonSet dungeonSet;
		public DungeonSet DungeonSet
		{
			get { return dungeonSet;}
		}

		public void Initialize(int category, DungeonSet dungeonSet)
		{
			this.category = category;
			this.dungeonSet = dungeonSet;
			this.text.text = dungeonSet.dungeon_set_name;
            this.image.sprite = dungeonSet.main_header.dungeon_icon_img;
            this.newObject.SetActive(DungeonHeaderManager.IsDungeonSetNew(dungeonSet));
        }

		public void OnPress()
		{
			DungeonChooseManager.Instance.OnPressItem(this, this.dungeonSet);
		}
	}
}
