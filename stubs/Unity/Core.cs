// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, and the coroutine handles (YieldInstruction, WaitForSeconds,
// Coroutine). The live objects, the frames and the coroutine runs are kept by UnityStandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine {

	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get{ return objectName; }
			set{ objectName = value; }
		}

		// A destroyed object counts as null, as in Unity.
		static bool IsNull(Object o){
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b){
			if(IsNull(a) || IsNull(b)){
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b){
			return !(a == b);
		}

		public static implicit operator bool(Object o){
			return !IsNull(o);
		}

		public override bool Equals(object other){
			Object o = other as Object;
			if(other != null && ReferenceEquals(o, null)){
				return false;
			}
			return this == o;
		}

		public override int GetHashCode(){
			return base.GetHashCode();
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj){
			Engine.DestroyLater(obj);
		}

		// A fresh copy of a prefab, made by the builder the host registered for it.
		public static Object Instantiate(Object original){
			return Engine.Copy(original);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Engine.Copy(original);
		}

		public static Object FindObjectOfType(Type type){
			return Engine.FindComponent(type);
		}

		public static void DontDestroyOnLoad(Object target){
			GameObject go = Engine.OwnerOf(target);
			if(!ReferenceEquals(go, null)){
				go.kept = true;
			}
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool template;
		internal bool kept;
		internal Func<GameObject> build;
		readonly RectTransform rectTransform;

		public GameObject(string name){
			this.name = name;
			rectTransform = new RectTransform();
			rectTransform.owner = this;
			components.Add(rectTransform);
			Engine.Created(this);
		}

		public GameObject gameObject {
			get{ return this; }
		}

		public Transform transform {
			get{ return rectTransform; }
		}

		public bool activeSelf {
			get{ return activeSelfValue; }
		}

		public bool activeInHierarchy {
			get{
				Transform p = rectTransform.parentTransform;
				return activeSelfValue && (ReferenceEquals(p, null) || p.owner.activeInHierarchy);
			}
		}

		public void SetActive(bool value){
			if(value != activeSelfValue){
				Engine.ChangeHierarchy(this, delegate { activeSelfValue = value; });
			}
		}

		// Awake runs at once when the object is active in the hierarchy, else on its first activation.
		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.owner = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>(){
			foreach(Component c in components){
				if(c is T){
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>(){
			List<T> found = new List<T>();
			foreach(Component c in components){
				if(c is T){
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		internal Component ComponentOf(Type type){
			foreach(Component c in components){
				if(type.IsInstanceOfType(c)){
					return c;
				}
			}
			return null;
		}

		// Without '/': an active object of that name anywhere. With '/': an active root named like the
		// first part, then the rest as Transform.Find walks it (inactive children included).
		public static GameObject Find(string name){
			string path = name.TrimEnd('/');
			if(path.IndexOf('/') < 0){
				foreach(GameObject root in Engine.Roots()){
					GameObject found = FindActive(root.transform, path);
					if(!ReferenceEquals(found, null)){
						return found;
					}
				}
				return null;
			}
			path = path.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? "" : path.Substring(slash + 1);
			foreach(GameObject root in Engine.Roots()){
				if(root.activeSelfValue && root.name == first){
					Transform t = rest.Length == 0 ? root.transform : root.transform.Find(rest);
					if(!ReferenceEquals(t, null)){
						return t.owner;
					}
				}
			}
			return null;
		}

		static GameObject FindActive(Transform t, string name){
			if(!t.owner.activeSelfValue){
				return null;
			}
			if(t.owner.name == name){
				return t.owner;
			}
			foreach(Transform child in t.children){
				GameObject found = FindActive(child, name);
				if(!ReferenceEquals(found, null)){
					return found;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject {
			get{ return owner; }
		}

		public Transform transform {
			get{ return owner.transform; }
		}

		public override string name {
			get{ return owner.name; }
			set{ owner.name = value; }
		}

		public T GetComponent<T>(){
			return owner.GetComponent<T>();
		}

		public T[] GetComponents<T>(){
			return owner.GetComponents<T>();
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get{ return isEnabled; }
			set{ isEnabled = value; }
		}
	}

	// Messages (Awake, Start, Update, OnGUI, OnApplicationPause, OnApplicationQuit) are found by
	// reflection, most derived declaration first, private included.
	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		// Runs to the first yield at once.
		public Coroutine StartCoroutine(IEnumerator routine){
			return Engine.StartRoutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName){
			return Engine.StartRoutine(this, methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value){
			return Engine.StartRoutine(this, methodName, value, true);
		}

		public void StopCoroutine(string methodName){
			Engine.StopRoutines(this, methodName, null);
		}

		// The enumerator is not disposed: starting it again resumes after its last yield.
		public void StopCoroutine(IEnumerator routine){
			Engine.StopRoutines(this, null, routine);
		}
	}

	// position = parent position + localPosition; scale and rotation are kept but do not enter it.
	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local;
		Vector3 scale = Vector3.one;
		Quaternion rotation = Quaternion.identity;

		internal Transform(){
		}

		public Transform parent {
			get{ return parentTransform; }
			set{ SetParent(value, true); }
		}

		public void SetParent(Transform p){
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays){
			if(ReferenceEquals(p, parentTransform)){
				return;
			}
			for(Transform t = p; !ReferenceEquals(t, null); t = t.parentTransform){
				if(ReferenceEquals(t, this)){
					Debug.LogError("SetParent: '" + name + "' cannot become a child of itself or of its own child");
					return;
				}
			}
			Vector3 world = position;
			Engine.ChangeHierarchy(owner, delegate {
				if(!ReferenceEquals(parentTransform, null)){
					parentTransform.children.Remove(this);
				}
				parentTransform = p;
				if(!ReferenceEquals(p, null)){
					p.children.Add(this);
				}
			});
			if(worldPositionStays){
				position = world;
			}
		}

		public Vector3 localPosition {
			get{ return local; }
			set{ local = value; }
		}

		public Vector3 position {
			get{ return ReferenceEquals(parentTransform, null) ? local : parentTransform.position + local; }
			set{ local = ReferenceEquals(parentTransform, null) ? value : value - parentTransform.position; }
		}

		public Vector3 localScale {
			get{ return scale; }
			set{ scale = value; }
		}

		public Quaternion localRotation {
			get{ return rotation; }
			set{ rotation = value; }
		}

		// A path of child names split by '/', inactive children included; the first match.
		public Transform Find(string n){
			return Walk(this, n.TrimEnd('/').Split('/'), 0);
		}

		public Transform FindChild(string n){
			return Find(n);
		}

		static Transform Walk(Transform t, string[] parts, int i){
			if(i == parts.Length){
				return t;
			}
			foreach(Transform child in t.children){
				if(child.owner.name == parts[i]){
					Transform found = Walk(child, parts, i + 1);
					if(!ReferenceEquals(found, null)){
						return found;
					}
				}
			}
			return null;
		}

		public Transform GetChild(int index){
			return children[index];
		}

		public int childCount {
			get{ return children.Count; }
		}

		public void SetSiblingIndex(int index){
			if(ReferenceEquals(parentTransform, null)){
				return;
			}
			List<Transform> list = parentTransform.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		// A snapshot: loops may destroy or move children while walking.
		public IEnumerator GetEnumerator(){
			return new List<Transform>(children).GetEnumerator();
		}
	}

	public sealed class RectTransform : Transform {
		Vector2 size = new Vector2(100, 100);

		internal RectTransform(){
		}

		public Vector2 sizeDelta {
			get{ return size; }
			set{ size = value; }
		}

		public Vector2 anchoredPosition {
			get{ return localPosition; }
			set{ localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public class YieldInstruction {
	}

	// Resumes once that much game time has passed.
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	// A running coroutine; yielding it waits until it ends.
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		internal int lastStep;
		internal double resumeAt = -1;
		internal Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName){
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}
	}
}
