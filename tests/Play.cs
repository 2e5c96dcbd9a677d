using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Plays the game through the host as a person would: a fresh save folder, a scene, taps and
	/// waits. A test fails when a script logged an error.
	/// </summary>
	public abstract class Play : IDisposable
	{
		readonly StringWriter log = new StringWriter();
		readonly TextWriter console;
		protected readonly string saveDir;

		protected Play()
		{
			saveDir = Path.Combine(Path.GetTempPath(), "napoleon-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(saveDir);
			Environment.SetEnvironmentVariable("NAPOLEON_SAVE_DIR", saveDir);
			console = Console.Out;
			Console.SetOut(log);
			UnityEngine.Random.InitState(7);
		}

		public void Dispose()
		{
			Engine.Reset();
			Console.SetOut(console);
			Directory.Delete(saveDir, true);
			Assert.DoesNotContain("Error:", log.ToString());
		}

		// Starts at a scene; prefs are set first, as an earlier run of the game would have left them.
		protected void Boot(string scene, Action prefs = null)
		{
			if (prefs != null)
			{
				Scenes.RegisterAll();
				Engine.Reset();
				prefs();
			}
			Host.Boot(scene);
		}

		// From Title to Menu, the way a player goes.
		protected void ToMenu(Action prefs = null)
		{
			Boot("Title", prefs);
			Wait(5);
			Go("Canvas/Panel/Start", "Menu");
		}

		protected void Tap(string path, int n = 0)
		{
			string said = Host.Execute("tap " + path + (n > 0 ? " " + n : ""));
			Assert.StartsWith("tapped", said);
		}

		// A tap that leads to another scene, and the wait for it.
		protected void Go(string path, string scene)
		{
			Tap(path);
			Assert.True(Until(delegate { return Application.loadedLevelName == scene; }, 5), "no " + scene);
			Wait(0.5f);
		}

		protected void Wait(float seconds)
		{
			Engine.RunSeconds(seconds);
		}

		protected bool Until(Func<bool> condition, float seconds = 30)
		{
			return Engine.RunUntil(condition, seconds);
		}

		protected bool Shown(string path)
		{
			GameObject go = Host.Find(path);
			return go != null && go.activeInHierarchy;
		}

		protected string Text(string path)
		{
			return Host.Find(path).GetComponent<Text>().text;
		}

		protected static DataManager Data
		{
			get { return SingletonMonoBehaviour<DataManager>.Instance; }
		}

		protected string Log
		{
			get { return log.ToString(); }
		}
	}
}
