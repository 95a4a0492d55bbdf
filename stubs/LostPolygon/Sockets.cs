// Stand-in for Lost Polygon's System.Net for Unity: UdpClient handed on to .NET's System.Net.Sockets.UdpClient (real UDP).
using System;
using System.Threading.Tasks;
using LostPolygon.System.Net;

namespace LostPolygon.System.Net.Sockets
{
	public class UdpClient
	{
		readonly global::System.Net.Sockets.UdpClient client;
		readonly object gate = new object();
		Task pendingReceive;
		volatile bool closed;

		/// <summary>Bound to the port on every local address.</summary>
		public UdpClient(int port) { client = new global::System.Net.Sockets.UdpClient(port); }

		public UdpClient(IPEndPoint localEP) { client = new global::System.Net.Sockets.UdpClient(localEP.endPoint); }

		public bool EnableBroadcast
		{
			get { return client.EnableBroadcast; }
			set { client.EnableBroadcast = value; }
		}

		public int Send(byte[] dgram, int bytes, IPEndPoint endPoint)
		{
			return client.Send(dgram, bytes, endPoint.endPoint);
		}

		/// <summary>Waits for the next datagram and gives its sender.</summary>
		public byte[] Receive(ref IPEndPoint remoteEP)
		{
			global::System.Net.IPEndPoint from = null;
			byte[] data = client.Receive(ref from);
			remoteEP = new IPEndPoint(from);
			return data;
		}

		/// <summary>
		/// Calls requestCallback on a worker thread once a datagram is waiting (it is left for Receive to read).
		/// While one such wait is pending, a further call returns the same one. Nothing is called after Close.
		/// </summary>
		public IAsyncResult BeginReceive(AsyncCallback requestCallback, object state)
		{
			lock (gate)
			{
				if (pendingReceive != null && !pendingReceive.IsCompleted) return pendingReceive;
				Task task = null;
				task = new Task(_ => WaitThenCall(requestCallback, task), state);
				pendingReceive = task;
				task.Start();
				return task;
			}
		}

		void WaitThenCall(AsyncCallback requestCallback, IAsyncResult result)
		{
			try
			{
				while (!closed && !client.Client.Poll(100000, global::System.Net.Sockets.SelectMode.SelectRead)) { }
				if (closed || client.Available == 0) return;
				if (requestCallback != null) requestCallback(result);
			}
			catch (Exception e)
			{
				if (!closed) UnityEngine.Debug.LogException(e);
			}
		}

		public void Close()
		{
			closed = true;
			client.Close();
		}
	}
}
