// Stand-in for Unity's UI, events and scene loading (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, UnityEngine.SceneManagement): components that hold what the game sets,
// handlers that the host's clicks call, and scene loads at the end of the frame.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _Listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _Listeners.Add(call); }
		public void Invoke()
		{
			foreach (var l in _Listeners.ToArray()) l();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData ped); }
	public interface IDragHandler { void OnDrag(PointerEventData ped); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData ped); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData ped); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData ped); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData ped); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData ped); }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadScene(string name) { Engine.LoadScene(name); }
	}
}

namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 sizeDelta;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text;
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : MonoBehaviour
	{
		/// <summary>
		/// A plain field with no range, so nothing clamps it; Unity's Slider keeps value between
		/// minValue and maxValue.
		/// </summary>
		public float value;
	}

	public class RectOffset
	{
		public int top, bottom;
	}

	public class VerticalLayoutGroup : MonoBehaviour
	{
		public RectOffset padding = new RectOffset();
		public float spacing;
	}

	public class ScrollRect : MonoBehaviour { }
}
