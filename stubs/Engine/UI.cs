// Stands in for the Unity engine's UI and event-system components.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
	public class EventSystem : UIBehaviour { }

	public class PointerEventData
	{
		public bool dragging;
		public Vector2 delta;
		public PointerEventData(EventSystem eventSystem) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : UIBehaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Scrollbar : UIBehaviour
	{
		public float size, value;
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;

		public virtual void OnBeginDrag(PointerEventData eventData) { }

		public virtual void OnDrag(PointerEventData eventData)
		{
			// Adds the raw delta with no bounds or elasticity, which Unity's ScrollRect applies.
			if (eventData.dragging) content.anchoredPosition += eventData.delta;
		}

		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
