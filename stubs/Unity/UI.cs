// Stand-in for Unity's UI, events and event system: UnityEngine.Events (UnityAction, UnityEvent),
// UnityEngine.EventSystems (EventTrigger, EventTriggerType, BaseEventData) and UnityEngine.UI
// (Graphic, Image, RawImage, Text, Button, Scrollbar). Nothing is drawn; a tap comes from
// UnityStandIn.Engine.Tap.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {

	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call){
			listeners.Add(call);
		}

		/// <summary>
		/// Only listeners added with AddListener are called; Unity's UnityEvent also calls the
		/// persistent listeners set in the Inspector.
		/// </summary>
		public void Invoke(){
			foreach(UnityAction call in listeners.ToArray()){
				call();
			}
		}
	}

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call){
			listeners.Add(call);
		}

		public void Invoke(T0 arg0){
			foreach(UnityAction<T0> call in listeners.ToArray()){
				call(arg0);
			}
		}
	}
}

namespace UnityEngine.EventSystems {

	public enum EventTriggerType {
		PointerEnter = 0,
		PointerExit = 1,
		PointerDown = 2,
		PointerUp = 3,
		PointerClick = 4
	}

	public class BaseEventData {
	}

	public class EventTrigger : MonoBehaviour {
		List<Entry> entries = new List<Entry>();

		public List<Entry> triggers {
			get{ return entries; }
			set{ entries = value; }
		}

		public class TriggerEvent : UnityEvent<BaseEventData> {
		}

		public class Entry {
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
	}
}

namespace UnityEngine.UI {

	public class Graphic : MonoBehaviour {
		Color tint = Color.white;

		public virtual Color color {
			get{ return tint; }
			set{ tint = value; }
		}
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class RawImage : Graphic {
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent : UnityEvent {
		}
	}

	public class Scrollbar : MonoBehaviour {
		public float value;
	}
}
