// Stand-in for the Unity engine: the legacy networking (Network, NetworkPlayer, NetworkViewID, NetworkMessageInfo, [RPC], its enums), carried over TCP.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public class RPCAttribute : Attribute { }

	/// <summary>
	/// Only three modes exist here. Unity's RPCMode also has the buffered modes OthersBuffered and
	/// AllBuffered, which this stub lacks.
	/// </summary>
	public enum RPCMode { Server, Others, All }

	/// <summary>
	/// This stub has only the errors its own code returns. Unity's NetworkConnectionError has many
	/// more members, such as password and NAT failures.
	/// </summary>
	public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, AlreadyConnectedToAnotherServer, ConnectionFailed, TooManyConnectedPlayers }

	public enum NetworkDisconnection { LostConnection, Disconnected }

	public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed, Unreliable }

	/// <summary>A peer of the session by its index: 0 is the server, clients count up from 1.</summary>
	public struct NetworkPlayer
	{
		internal int index;
		internal NetworkPlayer(int index) { this.index = index; }

		public string ipAddress { get { return Network.AddressOf(index); } }
		public int port { get { return Network.PortOf(index); } }

		public override string ToString() { return index.ToString(); }
		public override bool Equals(object o) { return o is NetworkPlayer && ((NetworkPlayer)o).index == index; }
		public override int GetHashCode() { return index; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
	}

	/// <summary>Names a NetworkView the same way on both sides (by default the view's place in the hierarchy).</summary>
	public struct NetworkViewID
	{
		internal string key;
		internal NetworkViewID(string key) { this.key = key; }

		public override string ToString() { return "ViewID " + key; }
		public override bool Equals(object o) { return o is NetworkViewID && ((NetworkViewID)o).key == key; }
		public override int GetHashCode() { return key == null ? 0 : key.GetHashCode(); }
		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.key == b.key; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.key != b.key; }
	}

	public struct NetworkMessageInfo
	{
		NetworkPlayer from;
		double time;
		NetworkView view;
		internal NetworkMessageInfo(NetworkPlayer from, double time, NetworkView view) { this.from = from; this.time = time; this.view = view; }

		public NetworkPlayer sender { get { return from; } }
		public double timestamp { get { return time; } }
		public NetworkView networkView { get { return view; } }
	}

	public static class Network
	{
		enum Peer { Disconnected, Server, Connecting, Client }

		// frame kinds of the wire format
		internal const byte FrameWelcome = 1, FrameFull = 2, FrameBye = 3, FrameRpc = 4, FrameState = 5;
		// how a client asks the server to route an RPC
		internal const byte RouteOthers = 0, RouteServer = 1, RoutePlayer = 2;

		static Peer peer;
		static int myIndex;
		static int myPort;
		static TcpListener listener;
		static NetworkLink serverLink;
		static readonly List<NetworkLink> clients = new List<NetworkLink>();
		static int nextIndex = 1;
		static int levelPrefix;
		static bool queueRunning = true;
		static readonly HashSet<int> sendingDisabled = new HashSet<int>();
		static readonly List<KeyValuePair<int, Action>> held = new List<KeyValuePair<int, Action>>();
		static float syncTimer;
		static bool realTime;
		static System.Diagnostics.Stopwatch wallClock;
		static double wallBase;
		internal static int syncEpoch;
		internal static readonly ConcurrentQueue<NetworkEvent> inbox = new ConcurrentQueue<NetworkEvent>();

		/// <summary>
		/// The flag is only stored. No NAT punchthrough is ever attempted here, unlike Unity, which
		/// uses it when the flag is true.
		/// </summary>
		public static bool useNat;
		public static int maxConnections;
		public static float sendRate = 15f;

		public static bool isServer { get { return peer == Peer.Server; } }
		public static bool isClient { get { return peer == Peer.Client; } }

		/// <summary>While false, received messages are held and delivered once it is true again.</summary>
		public static bool isMessageQueueRunning { get { return queueRunning; } set { queueRunning = value; } }

		/// <summary>This side; asking for it is the game's first use of the network, from which on frames keep to the wall clock.</summary>
		public static NetworkPlayer player { get { realTime = true; return new NetworkPlayer(myIndex); } }

		public static NetworkPlayer[] connections
		{
			get
			{
				if (peer == Peer.Server) return clients.ConvertAll(k => new NetworkPlayer(k.index)).ToArray();
				if (peer == Peer.Client) return new NetworkPlayer[] { new NetworkPlayer(0) };
				return new NetworkPlayer[0];
			}
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			realTime = true;
			if (peer != Peer.Disconnected)
			{
				Debug.LogError("Network.InitializeServer: the network is already running");
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			TcpListener l = new TcpListener(IPAddress.Parse(Engine.LocalAddress), listenPort);
			try { l.Start(); }
			catch (SocketException e)
			{
				Debug.LogError("Network.InitializeServer: cannot listen on " + Engine.LocalAddress + ":" + listenPort + " (" + e.Message + ")");
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			listener = l;
			peer = Peer.Server;
			myIndex = 0;
			myPort = ((IPEndPoint)l.LocalEndpoint).Port;
			nextIndex = 1;
			maxConnections = connections;
			Network.useNat = useNat;
			Thread t = new Thread(() => AcceptLoop(l));
			t.IsBackground = true;
			t.Start();
			inbox.Enqueue(NetworkEvent.Message("OnServerInitialized", null));
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			realTime = true;
			if (peer != Peer.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			NetworkLink k = new NetworkLink();
			k.ip = IP;
			k.port = remotePort;
			serverLink = k;
			peer = Peer.Connecting;
			Thread t = new Thread(() =>
			{
				TcpClient tcp = new TcpClient();
				try { tcp.NoDelay = true; tcp.Connect(IP, remotePort); }
				catch (Exception) { tcp.Close(); inbox.Enqueue(NetworkEvent.Lost(k)); return; }
				if (k.Attach(tcp)) k.ReadLoop();
			});
			t.IsBackground = true;
			t.Start();
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect() { Disconnect(200); }

		/// <summary>
		/// The timeout argument is never used in this stub. Unity waits up to that many
		/// milliseconds for the disconnection notice to be sent.
		/// </summary>
		public static void Disconnect(int timeout)
		{
			if (peer == Peer.Disconnected) return;
			bool wasRunning = peer == Peer.Server || peer == Peer.Client;
			CloseAll(true);
			if (wasRunning) inbox.Enqueue(NetworkEvent.Message("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
		}

		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			if (peer == Peer.Server)
			{
				NetworkLink k = clients.Find(c => c.index == target.index);
				if (k == null) return;
				if (sendDisconnectionNotification) k.Send(new byte[] { FrameBye });
				k.Close();
				clients.Remove(k);
				inbox.Enqueue(NetworkEvent.Message("OnPlayerDisconnected", target));
			}
			else if (peer == Peer.Client && target.index == 0)
			{
				CloseAll(sendDisconnectionNotification);
				inbox.Enqueue(NetworkEvent.Message("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
			}
		}

		/// <summary>Nothing is ever buffered here (no buffered RPC modes are used), so there is nothing to remove.</summary>
		public static void RemoveRPCsInGroup(int group) { }

		public static void SetSendingEnabled(int group, bool enabled)
		{
			if (enabled) sendingDisabled.Remove(group); else sendingDisabled.Add(group);
		}

		/// <summary>Messages sent under an older prefix than this side's are dropped on arrival, those under a newer one held (see Deliver); the prefix goes back to 0 when this side's network shuts down.</summary>
		public static void SetLevelPrefix(int prefix) { levelPrefix = prefix; }

		// ---- stand-in internals ----

		internal static string AddressOf(int index)
		{
			if (index == myIndex) return Engine.LocalAddress;
			if (peer == Peer.Client && index == 0) return serverLink.ip;
			NetworkLink k = clients.Find(c => c.index == index);
			return k != null ? k.ip : "";
		}

		internal static int PortOf(int index)
		{
			if (index == myIndex) return myPort;
			if (peer == Peer.Client && index == 0) return serverLink.port;
			NetworkLink k = clients.Find(c => c.index == index);
			return k != null ? k.port : 0;
		}

		static double Now() { return Time.realtimeSinceStartup; }

		static void AcceptLoop(TcpListener l)
		{
			try
			{
				while (true)
				{
					TcpClient tcp = l.AcceptTcpClient();
					NetworkLink k = new NetworkLink();
					k.source = l;
					try
					{
						tcp.NoDelay = true;
						IPEndPoint ep = (IPEndPoint)tcp.Client.RemoteEndPoint;
						k.ip = ep.Address.ToString();
						k.port = ep.Port;
						k.Attach(tcp);
					}
					catch (Exception) { tcp.Close(); continue; }
					inbox.Enqueue(NetworkEvent.Accepted(k));
					Thread t = new Thread(k.ReadLoop);
					t.IsBackground = true;
					t.Start();
				}
			}
			catch (Exception) { }
		}

		static void CloseAll(bool notify)
		{
			foreach (NetworkLink k in clients)
			{
				if (notify) k.Send(new byte[] { FrameBye });
				k.Close();
			}
			clients.Clear();
			if (serverLink != null)
			{
				if (notify && peer == Peer.Client) serverLink.Send(new byte[] { FrameBye });
				serverLink.Close();
				serverLink = null;
			}
			if (listener != null) { listener.Stop(); listener = null; }
			peer = Peer.Disconnected;
			levelPrefix = 0;
			held.Clear();
			myIndex = 0;
			myPort = 0;
		}

		/// <summary>Each frame, before Update: delivers what arrived (unless the queue is paused), then sends observed state.</summary>
		internal static void Tick(float dt)
		{
			KeepToWallClock();
			KeyValuePair<int, Action> h;
			while (queueRunning && held.Count > 0 && (h = held[0]).Key <= levelPrefix) { held.RemoveAt(0); Deliver(h.Key, h.Value); }
			NetworkEvent e;
			while (queueRunning && inbox.TryDequeue(out e)) Handle(e);
			SyncState(dt);
		}

		/// <summary>
		/// Once the network is in use, a frame waits until the wall clock has caught up with the game's clock: the other
		/// copy of the game runs on the wall clock, so its messages arrive at the game times they would in play.
		/// A copy that falls behind does not hurry to catch up.
		/// </summary>
		static void KeepToWallClock()
		{
			if (!realTime || !Engine.NetworkRealTime) return;
			if (wallClock == null) { wallClock = System.Diagnostics.Stopwatch.StartNew(); wallBase = Time.realtimeSinceStartup; return; }
			double ahead = Time.realtimeSinceStartup - wallBase - wallClock.Elapsed.TotalSeconds;
			if (ahead > 0.001) Thread.Sleep((int)(ahead * 1000));
			else if (ahead < -0.5) wallBase += ahead;
		}

		internal static void Shutdown()
		{
			CloseAll(true);
		}

		internal static void ResetAll()
		{
			CloseAll(false);
			inbox.Clear();
			useNat = false;
			maxConnections = 0;
			sendRate = 15f;
			queueRunning = true;
			sendingDisabled.Clear();
			syncTimer = 0f;
			nextIndex = 1;
			realTime = false;
			wallClock = null;
			Engine.NetworkRealTime = true;
		}

		static void Handle(NetworkEvent e)
		{
			switch (e.kind)
			{
				case NetworkEvent.Kind.Message:
					Broadcast(e.message, e.arg);
					break;
				case NetworkEvent.Kind.Accepted:
					OnAccepted(e.link);
					break;
				case NetworkEvent.Kind.Lost:
					if (e.link.closed) break;
					e.link.Close();
					LinkDropped(e.link, NetworkDisconnection.LostConnection);
					break;
				case NetworkEvent.Kind.Frame:
					if (!e.link.closed) OnFrame(e.link, e.data);
					break;
			}
		}

		static void OnAccepted(NetworkLink k)
		{
			if (peer != Peer.Server || k.source != listener) { k.Close(); return; }
			if (clients.Count >= maxConnections)
			{
				k.Send(new byte[] { FrameFull });
				k.Close();
				return;
			}
			k.index = nextIndex++;
			clients.Add(k);
			syncEpoch++;
			NetworkWire w = new NetworkWire(FrameWelcome);
			w.writer.Write(k.index);
			k.Send(w.ToArray());
			Broadcast("OnPlayerConnected", new NetworkPlayer(k.index));
		}

		static void LinkDropped(NetworkLink k, NetworkDisconnection reason)
		{
			if (peer == Peer.Server && clients.Remove(k))
			{
				Broadcast("OnPlayerDisconnected", new NetworkPlayer(k.index));
			}
			else if (k == serverLink)
			{
				bool wasClient = peer == Peer.Client;
				CloseAll(false);
				if (wasClient) Broadcast("OnDisconnectedFromServer", reason);
				else Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
			}
		}

		static void OnFrame(NetworkLink k, byte[] data)
		{
			NetworkWire r = new NetworkWire(data);
			byte kind = r.reader.ReadByte();
			if (kind == FrameWelcome)
			{
				if (k != serverLink || peer != Peer.Connecting) return;
				peer = Peer.Client;
				myIndex = r.reader.ReadInt32();
				myPort = k.LocalPort();
				Broadcast("OnConnectedToServer", null);
			}
			else if (kind == FrameFull)
			{
				if (k != serverLink || peer != Peer.Connecting) return;
				CloseAll(false);
				Broadcast("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers);
			}
			else if (kind == FrameBye)
			{
				k.Close();
				LinkDropped(k, NetworkDisconnection.Disconnected);
			}
			else if (kind == FrameRpc) ReceiveRpc(k, data, r);
			else if (kind == FrameState) ReceiveState(r);
		}

		// ---- RPCs ----

		static bool Running { get { return peer == Peer.Server || peer == Peer.Client; } }

		internal static void SendRpc(NetworkView view, string name, RPCMode mode, object[] args)
		{
			if (!Running) { Debug.LogError("Can't send RPC function " + name + " since no connection was started"); return; }
			if (mode == RPCMode.Server && peer == Peer.Server)
			{
				InvokeRpc(view, name, args, new NetworkMessageInfo(player, Now(), view));
				return;
			}
			if (!sendingDisabled.Contains(view.group))
			{
				byte[] frame = RpcFrame(mode == RPCMode.Server ? RouteServer : RouteOthers, -1, view, name, args);
				if (peer == Peer.Server) foreach (NetworkLink k in clients) k.Send(frame);
				else serverLink.Send(frame);
			}
			if (mode == RPCMode.All) InvokeRpc(view, name, args, new NetworkMessageInfo(player, Now(), view));
		}

		internal static void SendRpc(NetworkView view, string name, NetworkPlayer target, object[] args)
		{
			if (!Running) { Debug.LogError("Can't send RPC function " + name + " since no connection was started"); return; }
			if (target.index == myIndex)
			{
				InvokeRpc(view, name, args, new NetworkMessageInfo(player, Now(), view));
				return;
			}
			if (sendingDisabled.Contains(view.group)) return;
			byte[] frame = RpcFrame(RoutePlayer, target.index, view, name, args);
			if (peer == Peer.Client) { serverLink.Send(frame); return; }
			NetworkLink k = clients.Find(c => c.index == target.index);
			if (k != null) k.Send(frame);
		}

		static byte[] RpcFrame(byte route, int target, NetworkView view, string name, object[] args)
		{
			NetworkWire w = new NetworkWire(FrameRpc);
			w.writer.Write(route);
			w.writer.Write(target);
			w.writer.Write(myIndex);
			w.writer.Write(levelPrefix);
			w.writer.Write(Now());
			w.writer.Write(view.Key);
			w.writer.Write(name);
			w.writer.Write(args.Length);
			foreach (object a in args) w.WriteArg(a);
			return w.ToArray();
		}

		static void ReceiveRpc(NetworkLink from, byte[] data, NetworkWire r)
		{
			byte route = r.reader.ReadByte();
			int target = r.reader.ReadInt32();
			int sender = r.reader.ReadInt32();
			int prefix = r.reader.ReadInt32();
			double time = r.reader.ReadDouble();
			string key = r.reader.ReadString();
			string name = r.reader.ReadString();
			object[] args = new object[r.reader.ReadInt32()];
			for (int i = 0; i < args.Length; i++) args[i] = r.ReadArg();

			bool runHere = true;
			if (peer == Peer.Server)
			{
				// the server relays what a client sends to the other clients
				if (route == RouteOthers)
				{
					foreach (NetworkLink k in clients.ToArray()) if (k != from) k.Send(data);
				}
				else if (route == RoutePlayer && target != 0)
				{
					runHere = false;
					NetworkLink k = clients.Find(c => c.index == target);
					if (k != null) k.Send(data);
				}
			}
			if (!runHere) return;
			Deliver(prefix, () =>
			{
				NetworkView view = FindView(key);
				if (view == null) { Debug.LogWarning("RPC " + name + " received for a network view that does not exist here: " + key); return; }
				InvokeRpc(view, name, args, new NetworkMessageInfo(new NetworkPlayer(sender), time, view));
			});
		}

		/// <summary>
		/// Runs a message sent under this side's level prefix and drops one of an older prefix. One of a newer prefix is meant
		/// for a level this side has not loaded yet: it is held until this side has set that prefix and its queue runs again.
		/// </summary>
		static void Deliver(int prefix, Action run)
		{
			if (prefix > levelPrefix) held.Add(new KeyValuePair<int, Action>(prefix, run));
			else if (prefix == levelPrefix) run();
		}

		/// <summary>Runs the [RPC] method of that name on every script of the view's game object.</summary>
		static void InvokeRpc(NetworkView view, string name, object[] args, NetworkMessageInfo info)
		{
			bool found = false;
			foreach (MonoBehaviour mb in view.gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = FindMethod(mb.GetType(), name, true);
				if (m == null) continue;
				found = true;
				ParameterInfo[] ps = m.GetParameters();
				object[] callArgs = args;
				if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo))
				{
					callArgs = new object[ps.Length];
					Array.Copy(args, callArgs, args.Length);
					callArgs[args.Length] = info;
				}
				if (ps.Length != callArgs.Length)
				{
					Debug.LogError("RPC " + name + " on " + mb.GetType().Name + " takes " + ps.Length + " arguments, " + args.Length + " were sent");
					continue;
				}
				try { m.Invoke(mb, callArgs); }
				catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
				catch (ArgumentException e) { Debug.LogError("RPC " + name + " on " + mb.GetType().Name + ": wrong argument types (" + e.Message + ")"); }
			}
			if (!found) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + view.gameObject.name + "'");
		}

		static MethodInfo FindMethod(Type t, string name, bool rpcOnly)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					if (rpcOnly && !m.IsDefined(typeof(RPCAttribute), false)) continue;
					return m;
				}
			}
			return null;
		}

		static NetworkView FindView(string key)
		{
			foreach (NetworkView v in Object.FindObjectsOfType<NetworkView>())
				if (v.Key == key) return v;
			return null;
		}

		// ---- connection messages ----

		/// <summary>Sends a connection message to every script on an active object, as Unity does.</summary>
		static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (mb == null || !mb.gameObject.activeInHierarchy || !Engine.HasMethod(mb, message)) continue;
				object r = Engine.CallMethod(mb, message, arg, arg != null);
				if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
			}
		}

		// ---- observed state ----

		static void SyncState(float dt)
		{
			// Only the server sends observed state here, and it sends it for every view. In Unity
			// the side that owns a view sends its state, and that can be a client.
			if (peer != Peer.Server || clients.Count == 0) return;
			syncTimer += dt;
			if (syncTimer < 1f / sendRate) return;
			syncTimer = 0f;
			foreach (NetworkView v in Object.FindObjectsOfType<NetworkView>())
			{
				if (v.observed == null || v.stateSynchronization == NetworkStateSynchronization.Off || !v.enabled || sendingDisabled.Contains(v.group)) continue;
				BitStream s = new BitStream(null);
				if (!CallSerialize(v.observed, s, new NetworkMessageInfo(player, Now(), v))) continue;
				byte[] state = s.ToArray();
				if (v.stateSynchronization == NetworkStateSynchronization.ReliableDeltaCompressed && v.sentEpoch == syncEpoch
					&& v.sentState != null && ((IStructuralEquatable)state).Equals(v.sentState, StructuralComparisons.StructuralEqualityComparer)) continue;
				v.sentState = state;
				v.sentEpoch = syncEpoch;
				NetworkWire w = new NetworkWire(FrameState);
				w.writer.Write(myIndex);
				w.writer.Write(levelPrefix);
				w.writer.Write(Now());
				w.writer.Write(v.Key);
				w.writer.Write(state.Length);
				w.writer.Write(state);
				byte[] frame = w.ToArray();
				foreach (NetworkLink k in clients) k.Send(frame);
			}
		}

		static void ReceiveState(NetworkWire r)
		{
			int sender = r.reader.ReadInt32();
			int prefix = r.reader.ReadInt32();
			double time = r.reader.ReadDouble();
			string key = r.reader.ReadString();
			byte[] state = r.reader.ReadBytes(r.reader.ReadInt32());
			Deliver(prefix, () =>
			{
				NetworkView view = FindView(key);
				if (view != null && view.observed != null) CallSerialize(view.observed, new BitStream(state), new NetworkMessageInfo(new NetworkPlayer(sender), time, view));
			});
		}

		static bool CallSerialize(Component c, BitStream s, NetworkMessageInfo info)
		{
			MethodInfo m = null;
			for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
				m = t.GetMethod("OnSerializeNetworkView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
					null, new Type[] { typeof(BitStream), typeof(NetworkMessageInfo) }, null);
			if (m == null) return false;
			try { m.Invoke(c, new object[] { s, info }); }
			catch (TargetInvocationException e) { Engine.Report(e.InnerException); return false; }
			return true;
		}
	}
}
