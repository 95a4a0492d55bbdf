// Stand-in for the Unity engine: NetworkView (RPCs and observed state of a game object) and BitStream.
using System;
using System.IO;

namespace UnityEngine
{
	public class NetworkView : Behaviour
	{
		public int group;
		public Component observed;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;

		string assignedKey;
		internal byte[] sentState;
		internal int sentEpoch;

		/// <summary>Views with the same id match across the two sides; unset, it is the game object's path in the hierarchy.</summary>
		public NetworkViewID viewID
		{
			get { return new NetworkViewID(Key); }
			set { assignedKey = value.key; }
		}

		internal string Key
		{
			get
			{
				if (assignedKey != null) return assignedKey;
				string path = gameObject.name;
				for (Transform t = transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
				int i = Array.IndexOf(gameObject.GetComponents<NetworkView>(), this);
				return i > 0 ? path + "#" + i : path;
			}
		}

		public void RPC(string name, RPCMode mode, params object[] args) { Network.SendRpc(this, name, mode, args); }

		public void RPC(string name, NetworkPlayer target, params object[] args) { Network.SendRpc(this, name, target, args); }
	}

	public class BitStream
	{
		readonly MemoryStream data;
		readonly BinaryWriter writer;
		readonly BinaryReader reader;

		/// <summary>null: a stream to write into; bytes: a stream reading them.</summary>
		internal BitStream(byte[] bytes)
		{
			if (bytes == null) { data = new MemoryStream(); writer = new BinaryWriter(data); }
			else { data = new MemoryStream(bytes); reader = new BinaryReader(data); }
		}

		public bool isWriting { get { return writer != null; } }
		public bool isReading { get { return reader != null; } }

		public void Serialize(ref int value)
		{
			if (writer != null) writer.Write(value);
			else value = reader.ReadInt32();
		}

		internal byte[] ToArray() { writer.Flush(); return data.ToArray(); }
	}
}
