// Stand-in for UnityEngine's assets and stored data: Resources (the folder Resources beside the
// binaries, and the prefabs the host registers), TextAsset, Sprite, AudioClip, AudioSource (keeps
// what plays), PlayerPrefs (one file in Application.persistentDataPath) and Analytics.CustomEvent
// (records the events).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityStandIn;

namespace UnityEngine {

	public static class Resources {
		static readonly Dictionary<string, Object[]> sheets = new Dictionary<string, Object[]>();
		static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		public static Object Load(string path){
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object {
			return Load(path, typeof(T)) as T;
		}

		// Prefabs come from the host; a sprite is path.png, a text path.* and a clip path.wav.
		public static Object Load(string path, Type systemTypeInstance){
			if(systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)){
				return Engine.LoadPrefab(path);
			}
			if(systemTypeInstance == typeof(Sprite)){
				Object[] sheet = Sheet(path, false);
				return sheet == null ? null : sheet[0];
			}
			if(systemTypeInstance == typeof(TextAsset)){
				string file = FindFile(path, null);
				return file == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file, Encoding.UTF8));
			}
			if(systemTypeInstance == typeof(AudioClip)){
				return Clip(path);
			}
			// Any other type gives null here, while Unity's Resources.Load can return any asset
			// type stored under a Resources folder.
			return null;
		}

		// Sprites only: the PNG cut into square cells left to right (side = its height), named path_0...
		public static T[] LoadAll<T>(string path) where T : Object {
			// Unity's LoadAll returns every asset at the path, a whole folder included; here only
			// a sprite sheet is found, and a type that cannot hold a Sprite gives an empty array.
			Object[] sheet = typeof(T).IsAssignableFrom(typeof(Sprite)) ? Sheet(path, true) : null;
			T[] result = new T[sheet == null ? 0 : sheet.Length];
			for(int i = 0; i < result.Length; i++){
				result[i] = (T)sheet[i];
			}
			return result;
		}

		public static AsyncOperation UnloadUnusedAssets(){
			// Unloads nothing, unlike Unity, which frees the assets that nothing references.
			return new AsyncOperation();
		}

		static Object[] Sheet(string path, bool sliced){
			string file = FindFile(path, ".png");
			if(file == null){
				return null;
			}
			string key = (sliced ? "all:" : "one:") + file;
			Object[] sheet;
			if(!sheets.TryGetValue(key, out sheet)){
				if(sliced){
					int width;
					int height;
					PngSize(file, out width, out height);
					int cells = height > 0 ? Math.Max(1, width / height) : 1;
					sheet = new Object[cells];
					for(int i = 0; i < cells; i++){
						sheet[i] = new Sprite(path + "_" + i);
					}
				}
				else{
					sheet = new Object[]{ new Sprite(Path.GetFileNameWithoutExtension(file)) };
				}
				sheets[key] = sheet;
			}
			return sheet;
		}

		// Width and height from the IHDR chunk at the head of a PNG.
		static void PngSize(string file, out int width, out int height){
			byte[] head = new byte[24];
			int read;
			using(FileStream stream = File.OpenRead(file)){
				read = stream.Read(head, 0, head.Length);
			}
			width = 0;
			height = 0;
			if(read == head.Length && Encoding.ASCII.GetString(head, 12, 4) == "IHDR"){
				width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
				height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
			}
		}

		// The clip's length comes from the WAV header (data size / bytes per second).
		static AudioClip Clip(string path){
			string file = FindFile(path, ".wav");
			if(file == null){
				return null;
			}
			AudioClip clip;
			if(!clips.TryGetValue(file, out clip)){
				clip = new AudioClip(Path.GetFileNameWithoutExtension(file));
				byte[] wav = File.ReadAllBytes(file);
				int byteRate = 0;
				for(int at = 12; at + 8 <= wav.Length; ){
					string id = Encoding.ASCII.GetString(wav, at, 4);
					int size = BitConverter.ToInt32(wav, at + 4);
					if(id == "fmt " && at + 16 <= wav.Length){
						byteRate = BitConverter.ToInt32(wav, at + 16);
					}
					else if(id == "data" && byteRate > 0){
						clip.seconds = (float)size / byteRate;
					}
					if(size < 0){
						break;
					}
					at += 8 + size + (size & 1);
				}
				clips[file] = clip;
			}
			return clip;
		}

		// Each folder of path and the file name (extension aside) match case aside, as in Unity. A null
		// extension takes any text file.
		static string FindFile(string path, string extension){
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] parts = path.Split('/');
			for(int i = 0; i < parts.Length - 1 && dir != null; i++){
				dir = Directory.Exists(dir) ? Match(Directory.GetDirectories(dir), parts[i], false, null) : null;
			}
			if(dir == null || !Directory.Exists(dir)){
				return null;
			}
			return Match(Directory.GetFiles(dir), parts[parts.Length - 1], true, extension);
		}

		static string Match(string[] entries, string name, bool isFile, string extension){
			Array.Sort(entries, StringComparer.Ordinal);
			StringComparison[] passes = { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase };
			foreach(StringComparison pass in passes){
				foreach(string entry in entries){
					string ext = isFile ? Path.GetExtension(entry).ToLowerInvariant() : "";
					string entryName = isFile ? Path.GetFileNameWithoutExtension(entry) : Path.GetFileName(entry);
					bool fits = !isFile || (extension != null ? ext == extension : ext != "" && ext != ".png" && ext != ".wav" && ext != ".meta");
					if(fits && string.Equals(entryName, name, pass)){
						return entry;
					}
				}
			}
			return null;
		}
	}

	public class TextAsset : Object {
		readonly string content;

		internal TextAsset(string name, string text){
			this.name = name;
			content = text;
		}

		public string text {
			get{ return content; }
		}
	}

	public sealed class Sprite : Object {
		internal Sprite(string name){
			this.name = name;
		}
	}

	public sealed class AudioClip : Object {
		internal float seconds;

		internal AudioClip(string name){
			this.name = name;
		}
	}

	// Plays nothing: keeps its state, and every clip played (Play or PlayOneShot) goes to Played.
	public class AudioSource : Behaviour {
		public static readonly List<string> Played = new List<string>();
		public AudioClip clip;
		public bool loop;
		bool playing;
		double startTime;

		// A looped clip plays until Stop; another one for its length.
		public bool isPlaying {
			get{ return playing && clip != null && (loop || Engine.time < startTime + clip.seconds); }
		}

		public void Play(){
			if(clip == null){
				return;
			}
			playing = true;
			startTime = Engine.time;
			Played.Add(clip.name);
		}

		public void Stop(){
			playing = false;
		}

		public void PlayOneShot(AudioClip clip){
			if(clip != null){
				Played.Add(clip.name);
			}
		}
	}

	// One file, prefs.txt in Application.persistentDataPath, written at every change: a line per key,
	// key=t:value (t: i int, s string), with \\, \n, \r and = escaped.
	public static class PlayerPrefs {
		static Dictionary<string, string> entries;

		static string PrefsFile(){
			return Path.Combine(Application.persistentDataPath, "prefs.txt");
		}

		internal static void Load(){
			entries = new Dictionary<string, string>();
			string file = PrefsFile();
			if(!File.Exists(file)){
				return;
			}
			foreach(string line in File.ReadAllLines(file, Encoding.UTF8)){
				int eq = line.IndexOf('=');
				if(eq > 0){
					entries[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
				}
			}
		}

		static string Get(string key, char type){
			if(entries == null){
				Load();
			}
			string value;
			if(entries.TryGetValue(key, out value) && value.Length >= 2 && value[0] == type && value[1] == ':'){
				return value.Substring(2);
			}
			return null;
		}

		static void Set(string key, char type, string value){
			if(entries == null){
				Load();
			}
			entries[key] = type + ":" + value;
			// Unity writes prefs to disk only on Save or when the application quits; here each Set
			// rewrites the whole file.
			Save();
		}

		public static int GetInt(string key, int defaultValue){
			string value = Get(key, 'i');
			int n;
			return value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : defaultValue;
		}

		public static void SetInt(string key, int value){
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static string GetString(string key, string defaultValue){
			string value = Get(key, 's');
			return value ?? defaultValue;
		}

		public static void SetString(string key, string value){
			Set(key, 's', value ?? "");
		}

		public static void Save(){
			if(entries == null){
				Load();
			}
			StringBuilder text = new StringBuilder();
			foreach(KeyValuePair<string, string> entry in entries){
				text.Append(Escape(entry.Key)).Append('=').Append(Escape(entry.Value)).Append('\n');
			}
			string file = PrefsFile();
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file + ".tmp", text.ToString(), new UTF8Encoding(false));
			File.Move(file + ".tmp", file, true);
		}

		static string Escape(string s){
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
		}

		static string Unescape(string s){
			StringBuilder text = new StringBuilder();
			for(int i = 0; i < s.Length; i++){
				char c = s[i];
				if(c == '\\' && i + 1 < s.Length){
					i++;
					c = s[i] == 'n' ? '\n' : (s[i] == 'r' ? '\r' : (s[i] == 'e' ? '=' : s[i]));
				}
				text.Append(c);
			}
			return text.ToString();
		}
	}
}

namespace UnityEngine.Analytics {

	public enum AnalyticsResult {
		Ok
	}

	// Sends nothing: each event (name, copy of its data) goes to Events.
	public static class Analytics {
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData){
			IDictionary<string, object> data = eventData == null ? null : new Dictionary<string, object>(eventData);
			Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, data));
			// Always Ok here; Unity's CustomEvent can report other AnalyticsResult values, for
			// example when analytics is disabled.
			return AnalyticsResult.Ok;
		}
	}
}
