using System;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

namespace Example
{
	/// <summary>
	/// The scenes and prefabs of the game, as Unity would load them. Each scene has a static
	/// method Build&lt;Scene&gt; and each prefab a static method Prefab&lt;Name&gt; returning its root,
	/// in the files of this folder; RegisterAll hands them all to the engine.
	/// </summary>
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				MethodInfo method = m;
				if (method.Name.StartsWith("Build"))
				{
					Engine.RegisterScene(method.Name.Substring(5), delegate { method.Invoke(null, null); });
				}
				else if (method.Name.StartsWith("Prefab"))
				{
					Engine.RegisterPrefab("Prefabs/" + method.Name.Substring(6), delegate { return (GameObject)method.Invoke(null, null); });
				}
			}
		}

		// Every scene holds these first, so the kept ones start before the scene's own scripts;
		// later copies remove themselves in Awake.
		static void Common()
		{
			Ui.Node(null, "DataManager").AddComponent<DataManager>();
			Ui.Node(null, "AudioManager").AddComponent<AudioManager>();
			Ui.Node(null, "SceneJump").AddComponent<SceneJump>();
		}

		// A button that changes scene through the kept SceneJump, as the scenes' buttons do.
		static GameObject Jump(Transform parent, string name, string scene)
		{
			return Ui.Btn(parent, name, delegate { SingletonMonoBehaviour<SceneJump>.Instance.LoadScene(scene); });
		}
	}
}
