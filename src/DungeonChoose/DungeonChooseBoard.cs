/*
 * Sizes a text panel so that it fits a given string. SetText measures the wrapped height of the
 * string at the text's current width, adds a fixed padding and sets that as the layout's preferred
 * height.
 */
namespace DungeonChoose
{
    using UnityEngine;
    using UnityEngine.UI;

    public class DungeonChooseBoard : MonoBehaviour
	{
        public Text text;
        public LayoutElement layout;
        public float offsetHeight;

        public void SetText(string str)
		{
			var gensettings = text.GetGenerationSettings(new Vector2(text.rectTransform.rect.width, text.fontSize));
			var generator = new TextGenerator();
			// The generator measures in pixels, so dividing by pixelsPerUnit converts the height
			// into layout units.
			float height = generator.GetPreferredHeight(str, gensettings) / text.pixelsPerUnit;

			this.layout.preferredHeight = height + this.offsetHeight;
			this.text.text = str;
		}
	}
}
