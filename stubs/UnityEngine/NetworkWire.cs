// Stand-in for the Unity engine: the legacy networking's transport (length-prefixed frames over TCP, read on background threads).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
	/// <summary>One TCP connection to the other side.</summary>
	internal sealed class NetworkLink
	{
		public int index;
		public string ip;
		public int port;
		public object source;
		public volatile bool closed;
		TcpClient tcp;
		BinaryWriter writer;

		/// <summary>Takes the connected socket; false (and the socket closed) if this link was closed meanwhile.</summary>
		public bool Attach(TcpClient t)
		{
			lock (this)
			{
				if (closed) { t.Close(); return false; }
				tcp = t;
				writer = new BinaryWriter(t.GetStream());
				return true;
			}
		}

		public int LocalPort() { return ((IPEndPoint)tcp.Client.LocalEndPoint).Port; }

		public void Send(byte[] frame)
		{
			lock (this)
			{
				if (closed || writer == null) return;
				try { writer.Write(frame.Length); writer.Write(frame); writer.Flush(); }
				catch (Exception) { } // the reading thread reports the lost connection
			}
		}

		public void Close()
		{
			lock (this)
			{
				closed = true;
				if (tcp == null) return;
				try { tcp.Client.Shutdown(SocketShutdown.Send); } catch (Exception) { }
				tcp.Close();
			}
		}

		/// <summary>Background thread: queues every frame received, then the loss of the connection.</summary>
		public void ReadLoop()
		{
			try
			{
				BinaryReader r = new BinaryReader(tcp.GetStream());
				while (true)
				{
					int length = r.ReadInt32();
					byte[] frame = r.ReadBytes(length);
					if (frame.Length < length) break;
					Network.inbox.Enqueue(NetworkEvent.Frame(this, frame));
				}
			}
			catch (Exception) { }
			Network.inbox.Enqueue(NetworkEvent.Lost(this));
		}
	}

	/// <summary>Something for the main thread to handle during the frame tick.</summary>
	internal sealed class NetworkEvent
	{
		public enum Kind { Message, Accepted, Frame, Lost }
		public Kind kind;
		public NetworkLink link;
		public byte[] data;
		public string message;
		public object arg;

		public static NetworkEvent Message(string message, object arg) { return new NetworkEvent { kind = Kind.Message, message = message, arg = arg }; }
		public static NetworkEvent Accepted(NetworkLink k) { return new NetworkEvent { kind = Kind.Accepted, link = k }; }
		public static NetworkEvent Frame(NetworkLink k, byte[] data) { return new NetworkEvent { kind = Kind.Frame, link = k, data = data }; }
		public static NetworkEvent Lost(NetworkLink k) { return new NetworkEvent { kind = Kind.Lost, link = k }; }
	}

	/// <summary>Builds or reads one frame; RPC arguments are tagged by type.</summary>
	internal sealed class NetworkWire
	{
		const byte ArgNull = 0, ArgInt = 1, ArgFloat = 2, ArgBool = 3, ArgString = 4, ArgBytes = 5;

		readonly MemoryStream data;
		public readonly BinaryWriter writer;
		public readonly BinaryReader reader;

		public NetworkWire(byte kind) { data = new MemoryStream(); writer = new BinaryWriter(data); writer.Write(kind); }
		public NetworkWire(byte[] frame) { data = new MemoryStream(frame); reader = new BinaryReader(data); }

		public byte[] ToArray() { writer.Flush(); return data.ToArray(); }

		public void WriteArg(object a)
		{
			if (a == null) writer.Write(ArgNull);
			else if (a is int) { writer.Write(ArgInt); writer.Write((int)a); }
			else if (a is float) { writer.Write(ArgFloat); writer.Write((float)a); }
			else if (a is bool) { writer.Write(ArgBool); writer.Write((bool)a); }
			else if (a is string) { writer.Write(ArgString); writer.Write((string)a); }
			else if (a is byte[]) { writer.Write(ArgBytes); writer.Write(((byte[])a).Length); writer.Write((byte[])a); }
			else throw new ArgumentException("RPC argument of type " + a.GetType().Name + " cannot be sent");
		}

		public object ReadArg()
		{
			byte tag = reader.ReadByte();
			switch (tag)
			{
				case ArgNull: return null;
				case ArgInt: return reader.ReadInt32();
				case ArgFloat: return reader.ReadSingle();
				case ArgBool: return reader.ReadBoolean();
				case ArgString: return reader.ReadString();
				case ArgBytes: return reader.ReadBytes(reader.ReadInt32());
			}
			throw new InvalidDataException("unknown RPC argument tag " + tag);
		}
	}
}
