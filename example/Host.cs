using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;

namespace Example
{
	/// <summary>
	/// Unity's part for a player at a console: loads the first scene, delivers taps, lets game
	/// time pass and describes what the screen shows.
	/// </summary>
	public static class Host
	{
		const string Usage = "commands: tap PATH [N] | wait SECONDS | show [PATH] | pause | resume | quit";

		public static void Boot(string scene)
		{
			Scenes.RegisterAll();
			Engine.Reset();
			Engine.Start(scene);
			Engine.Frame();
		}

		// One command line; returns what it prints.
		public static string Execute(string line)
		{
			line = line.Trim();
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command)
			{
				case "tap":
					if (rest.Length == 0)
					{
						return Usage;
					}
					// A last word that is a number picks among same-named siblings; paths may hold spaces.
					int n = 0;
					int last = rest.LastIndexOf(' ');
					if (last > 0 && int.TryParse(rest.Substring(last + 1), out n))
					{
						rest = rest.Substring(0, last).TrimEnd();
					}
					else
					{
						n = 0;
					}
					GameObject go = Find(rest, n);
					if (go == null || !Engine.Tap(go))
					{
						return "nothing to tap at " + rest + (n > 0 ? " " + n : "");
					}
					Engine.Frame();
					return "tapped " + rest + (n > 0 ? " " + n : "");
				case "wait":
					float seconds;
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
					{
						return Usage;
					}
					Engine.RunSeconds(seconds);
					return "";
				case "show":
					string shown = Show(rest.Length == 0 ? null : rest);
					return shown.Length > 0 ? shown : "nothing shown at " + rest;
				case "pause":
					Engine.Pause(true);
					return "paused";
				case "resume":
					Engine.Pause(false);
					return "resumed";
				case "quit":
					Engine.Quit();
					return "";
			}
			return Usage;
		}

		// The object at PATH as GameObject.Find finds it (an active root, then the path, inactive
		// children included; a name without '/' is any active object); n picks among same-named
		// siblings at the last segment, in child order.
		public static GameObject Find(string path, int n = 0)
		{
			string[] parts = path.Trim().TrimEnd('/').Split('/');
			if (parts.Length == 1)
			{
				List<GameObject> found = new List<GameObject>();
				foreach (GameObject root in Engine.Roots())
				{
					Collect(root.transform, parts[0], found);
				}
				return n < found.Count ? found[n] : null;
			}
			Transform t = null;
			foreach (GameObject root in Engine.Roots())
			{
				if (root.activeSelf && root.name == parts[0])
				{
					t = root.transform;
					break;
				}
			}
			for (int i = 1; t != null && i < parts.Length; i++)
			{
				t = Child(t, parts[i], i == parts.Length - 1 ? n : 0);
			}
			return t == null ? null : t.gameObject;
		}

		// The screen, or the part under PATH: a line per active object that shows a text or a
		// sprite or takes a tap, in hierarchy order; for the whole screen, the music last.
		public static string Show(string path = null)
		{
			StringBuilder sb = new StringBuilder();
			if (path == null)
			{
				foreach (GameObject root in Engine.Roots())
				{
					Describe(root.transform, root.name, sb);
				}
				sb.Append("BGM: " + Bgm());
			}
			else
			{
				path = path.Trim().TrimEnd('/');
				GameObject go = Find(path);
				if (go == null)
				{
					return "nothing at " + path;
				}
				if (go.activeInHierarchy)
				{
					Describe(go.transform, path, sb);
				}
			}
			return sb.ToString().TrimEnd('\n');
		}

		static void Collect(Transform t, string name, List<GameObject> found)
		{
			if (!t.gameObject.activeSelf)
			{
				return;
			}
			if (t.gameObject.name == name)
			{
				found.Add(t.gameObject);
			}
			for (int i = 0; i < t.childCount; i++)
			{
				Collect(t.GetChild(i), name, found);
			}
		}

		static Transform Child(Transform t, string name, int n)
		{
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				if (child.gameObject.name == name && n-- == 0)
				{
					return child;
				}
			}
			return null;
		}

		static void Describe(Transform t, string path, StringBuilder sb)
		{
			GameObject go = t.gameObject;
			if (!go.activeSelf)
			{
				return;
			}
			string line = "";
			Image image = go.GetComponent<Image>();
			if (image != null && image.enabled && image.sprite != null)
			{
				line += " [" + image.sprite.name + "]";
			}
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
			{
				line += " \"" + text.text.Replace("\r", "").Replace("\n", "\\n") + "\"";
			}
			if (Tappable(go))
			{
				line += " (tap)";
			}
			if (line.Length > 0)
			{
				sb.Append(path).Append(line).Append('\n');
			}
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				Describe(child, path + "/" + child.gameObject.name, sb);
			}
		}

		// As Engine.Tap decides: an interactable Button, else an EventTrigger with a pointer entry.
		static bool Tappable(GameObject go)
		{
			Button button = go.GetComponent<Button>();
			if (button != null && button.interactable)
			{
				return true;
			}
			EventTrigger trigger = go.GetComponent<EventTrigger>();
			if (trigger != null)
			{
				foreach (EventTrigger.Entry entry in trigger.triggers)
				{
					if (entry.eventID == EventTriggerType.PointerDown || entry.eventID == EventTriggerType.PointerUp || entry.eventID == EventTriggerType.PointerClick)
					{
						return true;
					}
				}
			}
			return false;
		}

		// The looping clip the AudioManager plays, or none.
		static string Bgm()
		{
			AudioManager manager = (AudioManager)UnityEngine.Object.FindObjectOfType(typeof(AudioManager));
			if (manager != null)
			{
				foreach (AudioSource source in manager.GetComponents<AudioSource>())
				{
					if (source.loop && source.isPlaying && source.clip != null)
					{
						return source.clip.name;
					}
				}
			}
			return "none";
		}
	}
}
