using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The typed commands, one a line: "&lt;object&gt; &lt;method&gt; [argument]" sends the message as an NGUI button does;
	/// tap, touch, drag, release, key, type, answer, wait, load, screen and quit drive the rest.
	/// </summary>
	public static class Commands
	{
		public const float Frame = 1f / 30f;

		public static void Run(TextReader input, TextWriter output)
		{
			string line;
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				try { Execute(line, output); }
				catch (Exception e) { output.WriteLine("command failed: " + e.Message); }
			}
			if (!Engine.QuitRequested) Application.Quit();
		}

		public static void Execute(string line, TextWriter output)
		{
			string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (p[0])
			{
				case "wait": Engine.Run(F(p[1]), Frame); return;
				case "quit": Application.Quit(); return;
				case "screen": foreach (string s in Game.ScreenText()) output.WriteLine(s); return;
				case "load": Application.LoadLevel(int.Parse(p[1])); break;
				case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); break;
				case "touch": Engine.TouchDown(0, F(p[1]), F(p[2])); break;
				case "drag": Engine.TouchMove(0, F(p[1]), F(p[2])); break;
				case "release": Engine.TouchUp(0); break;
				case "answer": UnionAssets.FLE.MobileNativeDialogs.NextAnswer = (UnionAssets.FLE.MNDialogResult)Enum.Parse(typeof(UnionAssets.FLE.MNDialogResult), p[1], true); return;
				case "tap": Tap(Rest(p, 1), output); break;
				case "type": Engine.Type(Rest(p, 1)); break;
				default:
					object arg = p.Length > 2 ? Arg(string.Join(" ", p.Skip(2))) : null;
					Send(Find(p[0]), p[1], arg);
					break;
			}
			Engine.Tick(Frame);
		}

		static string Rest(string[] p, int from) { return string.Join(" ", p.Skip(from)); }
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		static object Arg(string s)
		{
			int i; float f; bool b;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			if (bool.TryParse(s, out b)) return b;
			return s;
		}

		/// <summary>The object of that name, an active one first (the last one made, as a fresh popup lies over older ones).</summary>
		public static GameObject Find(string name)
		{
			GameObject[] all = Engine.AllObjects().Where(g => g.name == name).ToArray();
			GameObject go = all.LastOrDefault(g => g.activeInHierarchy) ?? all.LastOrDefault();
			if (go == null) throw new ArgumentException("no object named " + name);
			return go;
		}

		/// <summary>A tap reaches, as NGUI's UICamera does, only an active object whose collider is enabled.</summary>
		static void Tap(string name, TextWriter output)
		{
			GameObject go = Engine.AllObjects().LastOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponents<Collider>().Any(c => c.enabled));
			if (go == null) output.WriteLine("nothing there can be tapped: " + name);
			else Send(go, "OnClick", null);
		}

		static void Send(GameObject go, string method, object arg)
		{
			if (!go.activeInHierarchy) throw new ArgumentException("no active object named " + go.name);
			Engine.StartPending(); // a press reaches a new scene's objects only after their Start, as in a frame
			if (arg == null) go.SendMessage(method, SendMessageOptions.RequireReceiver);
			else go.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
		}
	}
}
