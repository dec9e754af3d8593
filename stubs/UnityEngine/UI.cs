// Stand-in for Unity's UI, events and event system: written for this project from the scripts'
// calls, not Unity's code. Nothing is drawn; the host presses, clicks and reads text.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }

		// An instance of a prefab keeps the listeners its file set.
		internal UnityEvent Copy()
		{
			var copy = (UnityEvent)MemberwiseClone();
			copy.listeners = new List<UnityAction>(listeners);
			return copy;
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { }

	public class Text : Graphic
	{
		public string text = "";
		public TextAnchor alignment;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
	}
}
