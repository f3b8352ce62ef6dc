/*
 * Tests whether the mouse pointer lies over this UI element. The screen position is converted to
 * world space through targetCamera and divided by the canvas scale. The result is then compared
 * with the element's rect, whose y was negated in Awake.
 */
using UnityEngine;

namespace Dungeon
{
	[RequireComponent(typeof(RectTransform))]
	public class MenuArea : MonoBehaviour
	{
		RectTransform rectTransform;
		Rect rect;

		public Canvas targetCanvas;
		public Camera targetCamera;

		void Awake()
		{
			rectTransform = (RectTransform)transform;
			rect = rectTransform.rect;
			rect.y *= -1;
		}

		public bool Contains()
		{
			var pos = (Vector2)targetCamera.ScreenToWorldPoint(Input.mousePosition);
			pos.x /= targetCanvas.transform.lossyScale.x;
			pos.y /= targetCanvas.transform.lossyScale.y;

			return rect.Contains(pos);
		}
	}
}
