/*
 * Prefab component for one help page: holds its Text and exposes its RectTransform for adding to
 * the scroll area.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Help
{
	[RequireComponent(typeof(RectTransform))]
    public class DialogHelpText : MonoBehaviour
    {
		public Text text;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
}
