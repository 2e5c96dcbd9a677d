using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Builds scene objects as the Unity editor would have laid them out: a named object under a
	/// parent, with the components the scripts look up.
	/// </summary>
	public static class Ui
	{
		// A plain object under parent (null: a root), at a local position.
		public static GameObject Node(Transform parent, string name, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		// An object with an Image.
		public static GameObject Img(Transform parent, string name, float x = 0, float y = 0)
		{
			GameObject go = Node(parent, name, x, y);
			go.AddComponent<Image>();
			return go;
		}

		// An object with a Text, and its Text.
		public static Text Label(Transform parent, string name, string text = "", float x = 0, float y = 0)
		{
			Text t = Node(parent, name, x, y).AddComponent<Text>();
			t.text = text;
			return t;
		}

		// An Image with a Button whose onClick calls the handler, as the inspector wires it.
		public static GameObject Btn(Transform parent, string name, UnityAction onClick, float x = 0, float y = 0)
		{
			GameObject go = Img(parent, name, x, y);
			Button b = go.AddComponent<Button>();
			if (onClick != null)
			{
				b.onClick.AddListener(onClick);
			}
			return go;
		}

		// An Image with an EventTrigger whose PointerUp entry calls the handler.
		public static GameObject Trigger(Transform parent, string name, UnityAction onUp, float x = 0, float y = 0)
		{
			GameObject go = Img(parent, name, x, y);
			EventTrigger trigger = go.AddComponent<EventTrigger>();
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerUp;
			entry.callback.AddListener(delegate (BaseEventData data) { onUp(); });
			trigger.triggers.Add(entry);
			return go;
		}

		// The same component as a scene script would find it, on a scene object.
		public static T Find<T>(string path) where T : Component
		{
			return GameObject.Find(path).GetComponent<T>();
		}
	}
}
