using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Tests
{
	/// <summary>
	/// Every test starts from an empty world with a fresh data folder, and the game's static fields back at the
	/// values they had before any test ran, as a new run of the game would have them.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		static List<KeyValuePair<FieldInfo, object>> statics;
		protected readonly string DataDir;

		protected GameTest()
		{
			RestoreStatics();
			DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Engine.RandomSeed = Seed;
			Host.Game.Configure(DataDir);
		}

		/// <summary>The seed Random starts from, where a test needs the same draws every run (null: a new run's draws).</summary>
		protected virtual int? Seed { get { return null; } }

		public void Dispose()
		{
			Engine.Reset();
			try { Directory.Delete(DataDir, true); } catch (IOException) { }
		}

		static IEnumerable<FieldInfo> StaticFields()
		{
			Assembly[] mine = { typeof(menuFlowController).Assembly, typeof(Engine).Assembly };
			return mine.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition && t.Namespace != "UnityEngine")
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && (!f.IsInitOnly || f.GetValue(null) is IList || f.GetValue(null) is IDictionary));
		}

		static object Copy(object v)
		{
			if (v is Array) return ((Array)v).Clone();
			if (v is IDictionary && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
			if (v is IList && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
			return v;
		}

		static void RestoreStatics()
		{
			if (statics == null)
			{
				statics = StaticFields().Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();
				return;
			}
			foreach (var kv in statics)
			{
				if (!kv.Key.IsInitOnly) { kv.Key.SetValue(null, Copy(kv.Value)); continue; }
				IList list = kv.Key.GetValue(null) as IList;
				if (list != null) { list.Clear(); foreach (object o in (IList)kv.Value) list.Add(o); continue; }
				IDictionary dict = (IDictionary)kv.Key.GetValue(null);
				dict.Clear();
				foreach (DictionaryEntry e in (IDictionary)kv.Value) dict.Add(e.Key, e.Value);
			}
		}

		/// <summary>Builds the host's boot scene and runs until the main menu has faded in.</summary>
		protected void Boot(float seconds = 3f)
		{
			Host.Game.Boot();
			Run(seconds);
		}

		/// <summary>Quits as the player does and starts the game again on the same data folder.</summary>
		protected void Relaunch(float seconds = 3f)
		{
			Application.Quit();
			RestoreStatics();
			Host.Game.Configure(DataDir);
			Boot(seconds);
		}

		protected static void Run(float seconds) { Engine.Run(seconds, Host.Commands.Frame); }
		protected static void Do(string command) { Host.Commands.Execute(command, Console.Out); }
		protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
		protected static GameObject Named(string name) { return Host.Commands.Find(name); }
		protected static void NoScriptErrors() { Xunit.Assert.Empty(Engine.Exceptions.Select(e => e.ToString())); }
	}
}
