// Stand-in for the Unity player itself, for the host program and the tests: the live objects,
// frames (Starts, Updates, coroutines, OnGUI, destroys, scene load), scenes, prefabs and taps
// (UnityStandIn.Engine). Also UnityEngine's Time, Application and SceneManagement.SceneManager,
// which read its state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityStandIn {

	public static class Engine {
		internal const float deltaTime = 1f / 30f;
		internal static double time;
		static int frame;
		static int templateDepth;
		static string nextScene;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
		const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Destroys every live object (kept ones too) at once and drops coroutines, pending loads and
		// destroys; game time 0; prefs reloaded from NAPOLEON_SAVE_DIR; records cleared. The scene and
		// prefab registries stay.
		public static void Reset(){
			foreach(GameObject root in Roots()){
				DestroyNow(root);
			}
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			doomed.Clear();
			templates.Clear();
			nextScene = null;
			templateDepth = 0;
			frame = 0;
			time = 0;
			Application.loadedLevelName = "";
			Application.ReadSettings();
			PlayerPrefs.Load();
			Analytics.Events.Clear();
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.Events.Clear();
			AdfurikunMovieRewardUtility.PlayCount = 0;
			AudioSource.Played.Clear();
		}

		public static void RegisterScene(string name, Action build){
			scenes[name] = build;
		}

		public static void RegisterPrefab(string resourcePath, Func<GameObject> build){
			prefabs[resourcePath] = build;
			templates.Remove(resourcePath);
		}

		// Loads the scene at once; no frame runs.
		public static void Start(string scene){
			LoadNow(scene);
		}

		public static void Frame(){
			frame++;
			time = frame * (double)deltaTime;
			foreach(MonoBehaviour b in behaviours.ToArray()){
				if(!b.started && b.awoken && Runs(b)){
					b.started = true;
					IEnumerator routine = Send(b, "Start") as IEnumerator;
					if(routine != null){
						StartRoutine(b, routine, null);
					}
				}
			}
			foreach(MonoBehaviour b in behaviours.ToArray()){
				if(b.started && Runs(b)){
					Send(b, "Update");
				}
			}
			foreach(Coroutine c in routines.ToArray()){
				if(!c.done && c.lastStep < frame){
					if(!Active(c.owner)){
						Drop(c);
					}
					else if(Ready(c)){
						Advance(c);
					}
				}
			}
			foreach(MonoBehaviour b in behaviours.ToArray()){
				if(b.started && Runs(b)){
					Send(b, "OnGUI");
				}
			}
			FlushDestroys();
			if(nextScene != null){
				string scene = nextScene;
				nextScene = null;
				LoadNow(scene);
			}
		}

		public static void RunSeconds(float seconds){
			double end = time + seconds;
			while(time + 1e-6 < end){
				Frame();
			}
		}

		// Frames until the condition holds (checked before each frame) or the time is up.
		public static bool RunUntil(Func<bool> condition, float maxSeconds){
			double end = time + maxSeconds;
			while(true){
				if(condition()){
					return true;
				}
				if(time + 1e-6 >= end){
					return false;
				}
				Frame();
			}
		}

		// A finger on go: an interactable, enabled Button is clicked; otherwise the EventTrigger
		// entries for PointerDown, PointerUp and PointerClick run in that order.
		public static bool Tap(GameObject go){
			if(go == null || go.template || !go.activeInHierarchy){
				return false;
			}
			try{
				Button button = go.GetComponent<Button>();
				if(button != null && button.interactable && button.enabled){
					button.onClick.Invoke();
					return true;
				}
				bool took = false;
				EventTriggerType[] order = { EventTriggerType.PointerDown, EventTriggerType.PointerUp, EventTriggerType.PointerClick };
				foreach(EventTriggerType type in order){
					foreach(EventTrigger trigger in go.GetComponents<EventTrigger>()){
						if(!trigger.enabled){
							continue;
						}
						foreach(EventTrigger.Entry entry in trigger.triggers.ToArray()){
							if(entry.eventID == type){
								took = true;
								entry.callback.Invoke(new BaseEventData());
							}
						}
					}
				}
				return took;
			}
			catch(Exception e){
				Report(e);
				return true;
			}
		}

		public static void Pause(bool paused){
			foreach(MonoBehaviour b in behaviours.ToArray()){
				if(Active(b)){
					Send(b, "OnApplicationPause", paused);
				}
			}
		}

		public static void Quit(){
			foreach(MonoBehaviour b in behaviours.ToArray()){
				if(Alive(b)){
					Send(b, "OnApplicationQuit");
				}
			}
		}

		// Live root objects in creation order.
		public static List<GameObject> Roots(){
			List<GameObject> roots = new List<GameObject>();
			foreach(GameObject go in objects){
				if(ReferenceEquals(go.transform.parentTransform, null)){
					roots.Add(go);
				}
			}
			return roots;
		}

		static void LoadNow(string scene){
			Action build;
			if(!scenes.TryGetValue(scene, out build)){
				Debug.LogError("Scene '" + scene + "' couldn't be loaded: no scene of that name is registered");
				return;
			}
			foreach(GameObject root in Roots()){
				if(!root.kept){
					DestroyNow(root);
				}
			}
			Application.loadedLevelName = scene;
			build();
			// Copies that destroy themselves in Awake are gone before any Start.
			FlushDestroys();
		}

		internal static void RequestScene(string scene){
			if(!scenes.ContainsKey(scene)){
				Debug.LogError("Scene '" + scene + "' couldn't be loaded: no scene of that name is registered");
				return;
			}
			nextScene = scene;
		}

		// Objects made while a prefab template is built are not live: no messages, not found.
		internal static void Created(GameObject go){
			if(templateDepth > 0){
				go.template = true;
			}
			else{
				objects.Add(go);
			}
		}

		internal static void Added(Component c){
			MonoBehaviour b = c as MonoBehaviour;
			if(ReferenceEquals(b, null) || c.owner.template){
				return;
			}
			behaviours.Add(b);
			if(c.owner.activeInHierarchy){
				b.awoken = true;
				Send(b, "Awake");
			}
		}

		// Applies a change of activity or parent; objects that leave the active hierarchy lose their
		// coroutines, objects that join it are woken.
		internal static void ChangeHierarchy(GameObject go, Action change){
			List<GameObject> tree = new List<GameObject>();
			Collect(go.transform, tree);
			bool[] was = new bool[tree.Count];
			for(int i = 0; i < tree.Count; i++){
				was[i] = tree[i].activeInHierarchy;
			}
			change();
			for(int i = 0; i < tree.Count; i++){
				bool now = tree[i].activeInHierarchy;
				if(was[i] && !now){
					foreach(Coroutine r in routines.ToArray()){
						if(ReferenceEquals(r.owner.owner, tree[i])){
							Drop(r);
						}
					}
				}
				else if(!was[i] && now){
					Wake(tree[i]);
				}
			}
		}

		static void Collect(Transform t, List<GameObject> tree){
			tree.Add(t.owner);
			foreach(Transform child in t.children){
				Collect(child, tree);
			}
		}

		static void Wake(GameObject go){
			if(go.template || go.destroyed){
				return;
			}
			foreach(Component c in go.components.ToArray()){
				MonoBehaviour b = c as MonoBehaviour;
				if(!ReferenceEquals(b, null) && !b.awoken && !b.destroyed && go.activeInHierarchy){
					b.awoken = true;
					Send(b, "Awake");
				}
			}
		}

		static bool Alive(Component c){
			return !c.destroyed && !c.owner.destroyed && !c.owner.template;
		}

		static bool Active(MonoBehaviour b){
			return Alive(b) && b.owner.activeInHierarchy;
		}

		static bool Runs(MonoBehaviour b){
			return Active(b) && b.enabled;
		}

		static object Send(MonoBehaviour b, string message, params object[] args){
			Tuple<Type, string> key = Tuple.Create(b.GetType(), message);
			MethodInfo method;
			if(!messages.TryGetValue(key, out method)){
				Type[] types = args.Length == 1 ? new Type[]{ typeof(bool) } : Type.EmptyTypes;
				for(Type t = b.GetType(); method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType){
					method = t.GetMethod(message, declared, null, types, null);
				}
				messages[key] = method;
			}
			if(method == null){
				return null;
			}
			try{
				return method.Invoke(b, args);
			}
			catch(Exception e){
				Report(e);
				return null;
			}
		}

		// As Unity does, a script's exception is logged and the game goes on.
		static void Report(Exception e){
			while(e is TargetInvocationException && e.InnerException != null){
				e = e.InnerException;
			}
			string at = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + at);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName){
			if(routine == null){
				throw new ArgumentNullException("routine");
			}
			if(!Active(owner)){
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			routines.Add(c);
			Step(c);
			return c;
		}

		// The IEnumerator method of that name on the runtime type or a base type, private included,
		// most derived declaration first.
		internal static Coroutine StartRoutine(MonoBehaviour owner, string methodName, object value, bool hasValue){
			int count = hasValue ? 1 : 0;
			for(Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType){
				foreach(MethodInfo m in t.GetMethods(declared)){
					if(m.Name == methodName && typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && m.GetParameters().Length == count){
						IEnumerator routine = (IEnumerator)m.Invoke(owner, hasValue ? new object[]{ value } : null);
						return StartRoutine(owner, routine, methodName);
					}
				}
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		// Both null: all of owner's coroutines.
		internal static void StopRoutines(MonoBehaviour owner, string methodName, IEnumerator routine){
			foreach(Coroutine c in routines.ToArray()){
				if(ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName) && (routine == null || ReferenceEquals(c.routine, routine))){
					Finish(c);
				}
			}
		}

		static void Finish(Coroutine c){
			c.done = true;
			routines.Remove(c);
		}

		// A coroutine whose object is gone or hidden ends for good: its finally blocks run.
		static void Drop(Coroutine c){
			Finish(c);
			IDisposable d = c.routine as IDisposable;
			if(d != null){
				d.Dispose();
			}
		}

		static void Step(Coroutine c){
			c.lastStep = frame;
			c.waitFor = null;
			c.resumeAt = -1;
			bool more;
			try{
				more = c.routine.MoveNext();
			}
			catch(Exception e){
				Report(e);
				more = false;
			}
			if(c.done){
				return;
			}
			if(!more){
				Finish(c);
				return;
			}
			object yielded = c.routine.Current;
			if(yielded is WaitForSeconds){
				c.resumeAt = time + ((WaitForSeconds)yielded).seconds;
			}
			else if(yielded is Coroutine){
				c.waitFor = (Coroutine)yielded;
			}
			else if(yielded is IEnumerator){
				c.waitFor = StartRoutine(c.owner, (IEnumerator)yielded, null);
			}
		}

		// A coroutine that ends lets the ones waiting for it go on in the same frame.
		static void Advance(Coroutine c){
			Step(c);
			if(c.done){
				foreach(Coroutine waiter in routines.ToArray()){
					if(ReferenceEquals(waiter.waitFor, c) && !waiter.done && waiter.lastStep < frame && Active(waiter.owner)){
						Advance(waiter);
					}
				}
			}
		}

		static bool Ready(Coroutine c){
			if(!ReferenceEquals(c.waitFor, null)){
				return c.waitFor.done;
			}
			return c.resumeAt < 0 || time + 1e-6 >= c.resumeAt;
		}

		internal static void DestroyLater(Object obj){
			if(obj != null && !doomed.Contains(obj)){
				doomed.Add(obj);
			}
		}

		static void FlushDestroys(){
			while(doomed.Count > 0){
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach(Object o in list){
					DestroyNow(o);
				}
			}
		}

		// A destroyed object leaves its parent and takes its children and components with it.
		static void DestroyNow(Object obj){
			if(obj.destroyed){
				return;
			}
			GameObject go = obj as GameObject;
			if(!ReferenceEquals(go, null)){
				Transform p = go.transform.parentTransform;
				if(!ReferenceEquals(p, null)){
					p.children.Remove(go.transform);
					go.transform.parentTransform = null;
				}
				DestroyTree(go);
				return;
			}
			Component c = obj as Component;
			if(c is Transform){
				Debug.LogError("Can't destroy the Transform of '" + c.name + "'; destroy the game object instead");
			}
			else if(!ReferenceEquals(c, null)){
				c.owner.components.Remove(c);
				Unmake(c);
			}
			else{
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go){
			go.destroyed = true;
			objects.Remove(go);
			foreach(Component c in go.components){
				Unmake(c);
			}
			foreach(Transform child in go.transform.children){
				DestroyTree(child.owner);
			}
		}

		static void Unmake(Component c){
			c.destroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if(!ReferenceEquals(b, null)){
				behaviours.Remove(b);
				foreach(Coroutine r in routines.ToArray()){
					if(ReferenceEquals(r.owner, b)){
						Drop(r);
					}
				}
			}
		}

		internal static GameObject OwnerOf(Object obj){
			GameObject go = obj as GameObject;
			if(!ReferenceEquals(go, null)){
				return go;
			}
			Component c = obj as Component;
			return ReferenceEquals(c, null) ? null : c.owner;
		}

		// The prefab template for Resources.Load, built once and kept out of the live objects.
		internal static GameObject LoadPrefab(string path){
			Func<GameObject> build;
			if(!prefabs.TryGetValue(path, out build)){
				return null;
			}
			GameObject template;
			if(templates.TryGetValue(path, out template) && template){
				return template;
			}
			templateDepth++;
			try{
				template = build();
			}
			finally{
				templateDepth--;
			}
			template.build = build;
			templates[path] = template;
			return template;
		}

		// Instantiate: the registered builder makes a fresh live copy.
		internal static Object Copy(Object original){
			if(original == null){
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = OwnerOf(original);
			if(ReferenceEquals(source, null) || source.build == null){
				throw new ArgumentException("Instantiate: '" + original.name + "' is not a prefab registered with Engine.RegisterPrefab");
			}
			GameObject copy = source.build();
			copy.build = source.build;
			copy.name = source.name + "(Clone)";
			if(original is GameObject){
				return copy;
			}
			return copy.ComponentOf(original.GetType());
		}

		// The first component of that type (or a subclass) on an active live object.
		internal static Object FindComponent(Type type){
			foreach(GameObject go in objects){
				if(go.activeInHierarchy){
					Component c = go.ComponentOf(type);
					if(!ReferenceEquals(c, null)){
						return c;
					}
				}
			}
			return null;
		}
	}
}

namespace UnityEngine {

	// A fixed 1/30 s frame; time is the game time of the current (or last) frame, 0 before the first.
	public static class Time {
		public static float deltaTime {
			get{ return UnityStandIn.Engine.deltaTime; }
		}

		public static float time {
			get{ return (float)UnityStandIn.Engine.time; }
		}
	}

	public static class Application {
		static string saveDir;
		static string levelName = "";

		// The folder in NAPOLEON_SAVE_DIR, else "save" in the working directory; made if missing.
		public static string persistentDataPath {
			get{
				if(saveDir == null){
					ReadSettings();
				}
				return saveDir;
			}
		}

		public static string temporaryCachePath {
			get{ return persistentDataPath + "/cache"; }
		}

		public static bool isShowingSplashScreen {
			get{ return false; }
		}

		public static string loadedLevelName {
			get{ return levelName; }
			internal set{ levelName = value; }
		}

		internal static void ReadSettings(){
			string dir = Environment.GetEnvironmentVariable("NAPOLEON_SAVE_DIR");
			if(string.IsNullOrEmpty(dir)){
				dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
			}
			dir = Path.GetFullPath(dir);
			Directory.CreateDirectory(dir);
			saveDir = dir;
		}
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		// Takes effect at the end of the frame; an unknown name logs an error.
		public static void LoadScene(string sceneName){
			UnityStandIn.Engine.RequestScene(sceneName);
		}
	}
}
