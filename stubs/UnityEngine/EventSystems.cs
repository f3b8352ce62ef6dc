// Part of the Unity engine stand-in, written from what the game's scripts call: UIBehaviour, the
// pointer and drag handler interfaces and PointerEventData. Nothing raycasts here; whoever plays
// the pointer (the host, a test) calls the handlers with a PointerEventData it fills in.
namespace UnityEngine.EventSystems
{
	/// <summary>the base of the UI components; the messages are virtual so subclasses override them.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void Start() { }

		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler { }

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IInitializePotentialDragHandler : IEventSystemHandler
	{
		void OnInitializePotentialDrag(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	/// <summary>one pointer's state, in screen pixels.</summary>
	public class PointerEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		/// <summary>where the pointer is now.</summary>
		public Vector2 position { get; set; }
		/// <summary>where the pointer went down.</summary>
		/// <summary>how far the pointer moved since the last event.</summary>
		public Vector2 delta { get; set; }
		public InputButton button { get; set; }
	}
}
