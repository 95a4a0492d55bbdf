using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LanTests : GameTest
	{
		/// <summary>A running copy of the game (the host program) fed commands on its standard input.</summary>
		sealed class Copy : IDisposable
		{
			readonly Process p;
			readonly List<string> lines = new List<string>();
			int mark, stepsDone, steps;
			public readonly string Dir;

			public Copy(string dir, string playerName, byte[] portrait, int portOffset)
			{
				Dir = dir;
				Directory.CreateDirectory(dir);
				File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), "s\t" + B64("playerNName") + "\t" + B64(playerName) + "\n");
				if (portrait != null)
				{
					Directory.CreateDirectory(Path.Combine(dir, "Portrait"));
					File.WriteAllBytes(Path.Combine(dir, "Portrait", "playerPortrait.jpg"), portrait);
				}
				ProcessStartInfo si = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
				si.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
				si.Environment["GAME_DATA_DIR"] = dir;
				si.Environment["GAME_LAN_PORT_OFFSET"] = portOffset.ToString();
				p = Process.Start(si);
				p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) { if (e.Data.EndsWith("no object named step-end")) stepsDone++; lines.Add(e.Data); } };
				p.BeginOutputReadLine();
			}

			static string B64(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }

			public void Do(params string[] commands) { foreach (string c in commands) p.StandardInput.WriteLine(c); p.StandardInput.Flush(); }
			public void Mark() { lock (lines) mark = lines.Count; }
			/// <summary>
			/// Plays a quarter second and shows the screen, once the last step is done (a message to no object marks its end in
			/// the output): a slow copy falls no further behind.
			/// </summary>
			public void Step() { lock (lines) { if (stepsDone < steps) return; steps++; } Do("wait 0.25", "screen", "step-end mark"); }
			/// <summary>Whether a line since the last mark holds the text.</summary>
			public bool Saw(string text) { lock (lines) return lines.FindIndex(mark, l => l.Contains(text)) >= 0; }
			public string Output { get { lock (lines) return string.Join("\n", lines); } }
			public bool Quit() { Do("quit"); p.StandardInput.Close(); return p.WaitForExit(15000); }
			public void Dispose() { if (!p.HasExited) p.Kill(); p.Dispose(); }
		}

		/// <summary>Lets both copies play on (a quarter second a step, showing their screens) until done, at most for the given seconds.</summary>
		static void Until(Func<bool> done, double seconds, params Copy[] copies)
		{
			Stopwatch w = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(w.Elapsed.TotalSeconds < seconds, "timed out waiting\n" + string.Join("\n=====\n", Array.ConvertAll(copies, c => c.Output)));
				foreach (Copy c in copies) c.Step();
				Thread.Sleep(50);
			}
		}

		static string Id(Copy c) { return File.ReadAllText(Path.Combine(c.Dir, "deviceUniqueIdentifier.txt")).Trim(); }

		[Fact]
		public void TwoCopiesFindEachOtherDuelAndBothSaveTheResult()
		{
			Texture2D face = new Texture2D(8, 8);
			int ports = 100 * new System.Random().Next(1, 250);
			using (Copy a = new Copy(Path.Combine(DataDir, "a"), "Anna", null, ports))
			using (Copy b = new Copy(Path.Combine(DataDir, "b"), "Bob", face.EncodeToJPG(), ports))
			using (Copy c = new Copy(Path.Combine(DataDir, "c"), "The Dude", null, ports))
			{
				a.Do("wait 3", "LanLobby LoadNetworkControls", "LanLobby StartNetworkServerOTC");
				b.Do("wait 3", "LanLobby LoadNetworkControls", "LanLobby SearchServerOTC");
				c.Do("wait 3");
				Until(() => b.Saw("127.0.0.1  @ ") && b.Saw("  Anna"), 30, a, b);
				b.Do("tap 127.0.0.1");
				Until(() => a.Saw("ClientName: Bob") && b.Saw("ServerName: Anna"), 30, a, b);
				a.Do("mainController CountStartActual");
				Until(() => a.Saw("FIRE!"), 40, a, b);
				// Bob misses; Anna's head shot comes after his figure's fake bullet went back to the pool (4 s), before the end (7 s)
				b.Do("wait 0.25", "touch 1100 100", "drag 100 650", "release");
				a.Do("wait 5.25", "touch 1100 100", "drag 640 362", "release");
				a.Mark(); b.Mark();
				Until(() => a.Saw("Money:") && b.Saw("Money:"), 30, a, b);
				Assert.True(a.Saw("Hit: Head hit") && !a.Saw("Money: 0") && a.Saw("Prestige: +"), a.Output);
				Assert.True(b.Saw("Money: 0") && b.Saw("FlickTime: 0.000"), b.Output);
				foreach (Copy x in new[] { a, b }) Assert.Contains("\\u00221,0\\u0022", File.ReadAllText(Path.Combine(x.Dir, "mpIdList.save")));
				Assert.True(File.Exists(Path.Combine(a.Dir, "Portrait", "enemyPortrait.jpg")));

				b.Do("networkRoot(Clone) CloseTheServerAndBroadcast");
				a.Mark(); b.Mark();
				Until(() => a.Saw("Label: Anna") && b.Saw("Label: Bob"), 30, a, b);
				Assert.True(b.Quit());

				// Anna takes a photo and hosts again; The Dude, who has none, joins and loses to her head shot
				a.Do("LanLobby OpenPhotoMenu", "wait 0.5", "PlayerCustomization(Clone) TakePhotoFromCamera", "wait 0.5", "PlayerCustomization(Clone) UsePhotoAsPortrait",
					"LanLobby LoadNetworkControls", "LanLobby StartNetworkServerOTC");
				c.Do("LanLobby LoadNetworkControls", "LanLobby SearchServerOTC");
				Until(() => c.Saw("  Anna"), 30, a, c);
				c.Do("tap 127.0.0.1");
				Until(() => a.Saw("ClientName: The Dude") && c.Saw("ServerName: Anna"), 30, a, c);
				a.Do("mainController CountStartActual");
				Until(() => a.Saw("FIRE!"), 40, a, c);
				a.Do("touch 1100 100", "drag 640 362", "release");
				a.Mark(); c.Mark();
				Until(() => a.Saw("Money:") && c.Saw("Money:"), 30, a, c);
				Assert.Contains(Id(a) + "," + Id(c), File.ReadAllText(Path.Combine(a.Dir, "mpIdList.save")));
				Assert.True(File.Exists(Path.Combine(c.Dir, "Portrait", "enemyPortrait.jpg")));
				Assert.True(a.Quit() && c.Quit());
				Assert.DoesNotContain("Exception", a.Output + b.Output + c.Output);
			}
		}

		/// <summary>A game's advertisement as the other copy's broadcaster sends it, to every listener port.</summary>
		static void Advertise(string message)
		{
			byte[] data = Encoding.ASCII.GetBytes(message);
			UDP_BroadcastService listener = Find<UDP_BroadcastService>();
			using (System.Net.Sockets.UdpClient u = new System.Net.Sockets.UdpClient())
			{
				u.EnableBroadcast = true;
				for (int port = listener.listenerPortMin; port < listener.listenerPortMax; port++) u.Send(data, data.Length, new IPEndPoint(IPAddress.Parse(Engine.BroadcastAddress), port));
			}
		}

		[Fact]
		public void AFoundGameIsListedUntilItsClosingMessage()
		{
			Boot();
			Do("LanLobby LoadNetworkControls");
			Do("LanLobby SearchServerOTC");
			Run(0.5f);
			Advertise("broken@message");
			Advertise("Anna@127.0.0.5@1320@1");
			Advertise("Bob@127.0.0.6@1321@1");
			Run(1f);
			Assert.Equal("127.0.0.5  @ 1320  Anna", Named("127.0.0.5").GetComponent<UDP_ServiceEntry>().buttonLabel.text);
			Assert.Equal("127.0.0.6  @ 1321  Bob", Named("127.0.0.6").GetComponent<UDP_ServiceEntry>().buttonLabel.text);
			Advertise("Anna@127.0.0.5@1320@0");
			Run(1f);
			Assert.Throws<ArgumentException>(() => Named("127.0.0.5"));
			Assert.NotNull(Named("127.0.0.6"));
			// hosting ends the search while a receive is pending
			Do("LanLobby StartNetworkServerOTC");
			Run(0.5f);
			NoScriptErrors();
		}

		[Fact]
		public void AManualJoinWhereNoGameIsShowsTheManualJoinFailure()
		{
			Boot();
			Do("LanLobby LoadNetworkControls");
			System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			int port = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();
			Do("tap Port");
			Do("type " + port);
			Do("ManualJoin EnterGame");
			Run(1f);
			Assert.Contains("Description: Could not connect to the address you entered.", Host.Game.ScreenText());
			Assert.False(Network.isClient);
			NoScriptErrors();
		}

		/// <summary>Sees the result the server sends to both sides, as the other side's LAN_Messages does.</summary>
		class ResultSpy : MonoBehaviour
		{
			public int wonLevel = -1;
			public bool draw;
			[RPC] void DuelResultWinner(bool isServerWon, int level, float serverFF, float clientFF, int serverHB, int clientHB) { wonLevel = level; }
			[RPC] void DuelResultDraw() { draw = true; }
		}

		/// <summary>
		/// This copy hosts alone (what it sends to all runs here too): the opponent "peer" named Bob has joined with a saved
		/// tally and is ready, and the duel scene is in.
		/// </summary>
		void HostAlone(string savedTally)
		{
			Boot();
			Engine.NetworkRealTime = false;
			Do("LanLobby LoadNetworkControls");
			Do("LanLobby StartNetworkServerOTC");
			if (savedTally != null) PlayerDataSave.SetString(PlayerDataSave.saveFileType.mpIdList, SystemInfo.deviceUniqueIdentifier + ",peer", savedTally);
			Find<LAN_Messages>().GetPlayerInfo("peer", "Bob", 3, false);
			Find<networkStartAndFindController>().StartMultiplayerDuel();
			Run(3f);
			Find<LAN_Messages>().ReadySignal(false);
		}

		/// <summary>As HostAlone, with the shots that landed and the deaths as given. Then the server decides.</summary>
		ResultSpy DecideAlone(string savedTally, float serverFlick, float clientFlick, bool serverDead, bool clientDead)
		{
			HostAlone(savedTally);
			LAN_GameManager game = Find<LAN_GameManager>();
			if (serverFlick < 10f) game.mpBulletsList_Server.Add(new bulletShotData { flickTimeOfBullet = serverFlick, shotHBType = 4 });
			if (clientFlick < 10f) game.mpBulletsList_Client.Add(new bulletShotData { flickTimeOfBullet = clientFlick, shotHBType = 5 });
			game.isServerDead = serverDead;
			game.isClientDead = clientDead;
			ResultSpy spy = game.gameObject.AddComponent<ResultSpy>();
			Find<LevelScoreManager>().MultiplayerDuelFinished();
			Run(3.5f);
			return spy;
		}

		[Theory]
		[InlineData(4)]
		[InlineData(5)]
		public void APunchedHeadOrBodyShotReportsTheDeathOnce(int fatality)
		{
			HostAlone(null);
			Do("mainController CountStartActual");
			Run(13f);
			Assert.Equal(4, GeneralTools.countDownClockMode);
			StringWriter log = new StringWriter();
			TextWriter console = Console.Out;
			Engine.DebugBuild = true;
			Console.SetOut(log);
			try { Find<LAN_GameManager>().ReceiveShotData(fatality, true, true, 0.3f); Run(3f); }
			finally { Console.SetOut(console); Engine.DebugBuild = false; }
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "A dead player received"));
		}

		static string Tally() { return PlayerDataSave.GetString(PlayerDataSave.saveFileType.mpIdList, SystemInfo.deviceUniqueIdentifier + ",peer", "none"); }
		static string Text(string name) { return Named(name).GetComponent<UILabel>().text; }

		[Theory]
		[InlineData(0.3f, 0.8f, 3)]
		[InlineData(0.25f, 0.2f, 1)]
		[InlineData(0.4f, 10f, 5)]
		public void TheWinLevelGrowsWithTheFlickMargin(float serverFlick, float clientFlick, int level)
		{
			ResultSpy spy = DecideAlone(null, serverFlick, clientFlick, false, true);
			Assert.Equal(level, spy.wonLevel);
			Assert.True(Named("Won").activeSelf);
			Assert.Equal(serverFlick.ToString("0.000"), Text("FlickTime"));
			Assert.Equal("1,0", Tally());
			NoScriptErrors();
		}

		[Fact]
		public void BothDeadIsADrawWithoutRewardOrTally()
		{
			ResultSpy spy = DecideAlone(null, 0.3f, 0.4f, true, true);
			Assert.True(spy.draw);
			Assert.True(Named("Draw").activeSelf);
			Assert.Equal("0", Text("Money"));
			Assert.Equal("0,0", Tally());
			NoScriptErrors();
		}

		[Fact]
		public void TheSavedTallyIsShownAndCountedOn()
		{
			DecideAlone("2,5", 0.5f, 0.3f, true, false);
			Assert.Equal("2", Text("ServerScore"));
			Assert.Equal("5", Text("ClientScore"));
			Assert.True(Named("Lost").activeSelf);
			Assert.Equal("2,6", Tally());
			// the server's closing call takes this side back to the main menu
			Find<LAN_Messages>().CloseConnectionAndExitMainMenu();
			Run(2f);
			Assert.Equal("UI_MainMenu_3", Application.loadedLevelName);
			NoScriptErrors();
		}
	}
}
