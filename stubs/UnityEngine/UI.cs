// Part of the Unity engine stand-in, written from what the game's scripts call: the uGUI
// components (Graphic, Image, Text, Selectable, Button, Toggle, ScrollRect, LayoutElement,
// CanvasScaler) and the text measuring that Text hands out (TextGenerator,
// TextGenerationSettings). They hold what the scripts set and read, and do what Unity does on a
// click, a toggle or a drag; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }

		public virtual void SetNativeSize() { }
	}

	public class Image : Graphic
	{
		Sprite m_Sprite;
		float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		/// <summary>the part shown, kept from 0 to 1.</summary>
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		/// <summary>sizes the rect to the sprite's pixels (one pixel a unit, as with the default canvas).</summary>
		public override void SetNativeSize()
		{
			if (m_Sprite == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = m_Sprite.rect.size;
		}
	}

	public class Text : Graphic
	{
		string m_Text = string.Empty;
		int m_FontSize = 14;

		/// <summary>never null: null is kept as the empty string.</summary>
		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		/// <summary>the scale factor of the canvas above, else 1.</summary>
		public float pixelsPerUnit { get { var canvas = GetComponentInParent<Canvas>(); return canvas != null ? canvas.scaleFactor : 1f; } }

		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			return new TextGenerationSettings { generationExtents = extents, fontSize = m_FontSize, scaleFactor = pixelsPerUnit };
		}
	}

	[Serializable]
	public struct SpriteState
	{
		public Sprite pressedSprite { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		bool m_Interactable = true;
		Graphic m_TargetGraphic;
		SpriteState m_SpriteState;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
		/// <summary>the sprites swapped in while pressed (there is no drawing, so they are only kept).</summary>
		public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }

		/// <summary>as in Unity, an unset target graphic is the Graphic on the same object.</summary>
		protected override void Awake()
		{
			if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();

		bool m_IsOn;

		/// <summary>setting a different value calls onValueChanged with it, active or not, as in Unity.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}

	/// <summary>
	/// Dragging moves the content by the pointer's movement on the allowed axes. There is no
	/// inertia, elasticity or clamping to the viewport, and the canvas scale is taken to be 1.
	/// </summary>
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[SerializeField] RectTransform m_Content;
		bool m_Horizontal = true;
		bool m_Vertical = true;
		bool m_Dragging;
		Vector2 m_PointerStartPosition;
		Vector2 m_ContentStartPosition;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

		/// <summary>stops the content gliding on; nothing glides here, so there is nothing to stop.</summary>
		public virtual void StopMovement() { }

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			StopMovement();
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			m_PointerStartPosition = eventData.position;
			m_ContentStartPosition = m_Content.anchoredPosition;
			m_Dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			var position = m_ContentStartPosition + (eventData.position - m_PointerStartPosition);
			var current = m_Content.anchoredPosition;
			if (!m_Horizontal) position.x = current.x;
			if (!m_Vertical) position.y = current.y;
			m_Content.anchoredPosition = position;
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			m_Dragging = false;
		}
	}

	public class LayoutElement : UIBehaviour
	{
		float m_PreferredHeight = -1f;

		/// <summary>-1 when unset.</summary>
		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
	}

	/// <summary>the settings only; nothing is laid out.</summary>
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

		ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
		ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
		Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		float m_MatchWidthOrHeight;

		public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
		public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
		public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
	}
}

namespace UnityEngine
{
	/// <summary>what a TextGenerator lays text out with (Text.GetGenerationSettings).</summary>
	public struct TextGenerationSettings
	{
		/// <summary>the box the text is wrapped in.</summary>
		public Vector2 generationExtents;
		public int fontSize;
		/// <summary>the canvas scale: the generator lays out and measures in scaled pixels.</summary>
		public float scaleFactor;
	}

	/// <summary>
	/// Measures text without a font, in pixels at the settings' scale: a full-width character is
	/// fontSize wide, any other half that, a line is fontSize high, and lines wrap at the box's
	/// width and at line breaks.
	/// </summary>
	public class TextGenerator
	{
		public float GetPreferredHeight(string str, TextGenerationSettings settings)
		{
			if (string.IsNullOrEmpty(str)) return 0f;
			float size = settings.fontSize * settings.scaleFactor;
			float maxWidth = settings.generationExtents.x * settings.scaleFactor;
			int lines = 1;
			float width = 0f;
			foreach (char c in str)
			{
				if (c == '\n')
				{
					lines++;
					width = 0f;
					continue;
				}
				float w = c < 0x2000 || (c >= 0xFF61 && c <= 0xFFDC) ? size * 0.5f : size;
				if (maxWidth > 0f && width > 0f && width + w > maxWidth)
				{
					lines++;
					width = 0f;
				}
				width += w;
			}
			return lines * size;
		}
	}
}
