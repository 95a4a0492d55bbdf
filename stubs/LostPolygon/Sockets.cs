// Stand-in for Lost Polygon's System.Net for Unity: UdpClient handed on to .NET's System.Net.Sockets.UdpClient (real UDP).
using System;
using LostPolygon.System.Net;

namespace LostPolygon.System.Net.Sockets
{
	public class UdpClient
	{
		readonly global::System.Net.Sockets.UdpClient client;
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
		/// Begins to receive the next datagram; requestCallback runs on a worker thread once it came or the client was
		/// closed, and EndReceive gives it (after Close it throws). An exception the callback lets out is logged, as
		/// Unity logs one thrown on a worker thread, and kept with the scripts' exceptions.
		/// </summary>
		public IAsyncResult BeginReceive(AsyncCallback requestCallback, object state)
		{
			return client.BeginReceive(requestCallback == null ? null : new AsyncCallback(result =>
			{
				try { requestCallback(result); }
				catch (Exception e) { UnityEngine.Engine.Report(e); }
			}), state);
		}

		public byte[] EndReceive(IAsyncResult asyncResult, ref IPEndPoint remoteEP)
		{
			global::System.Net.IPEndPoint from = null;
			byte[] data;
			// A receive that Close cancelled ends as on a disposed client, whatever the socket layer reports.
			try { data = client.EndReceive(asyncResult, ref from); }
			catch (global::System.Net.Sockets.SocketException) when (closed) { throw new ObjectDisposedException(GetType().FullName); }
			remoteEP = new IPEndPoint(from);
			return data;
		}

		public void Close() { closed = true; client.Close(); }
	}
}
