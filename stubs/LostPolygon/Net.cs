// Stand-in for Lost Polygon's System.Net for Unity: addresses and end points handed on to .NET's System.Net.
namespace LostPolygon.System.Net
{
	public class IPAddress
	{
		internal readonly global::System.Net.IPAddress address;

		internal IPAddress(global::System.Net.IPAddress address) { this.address = address; }

		public static readonly IPAddress Any = new IPAddress(global::System.Net.IPAddress.Any);

		/// <summary>The broadcast address from the setting Engine.BroadcastAddress (by default 127.255.255.255, this machine's loopback).</summary>
		public static IPAddress Broadcast
		{
			get { return new IPAddress(global::System.Net.IPAddress.Parse(UnityEngine.Engine.BroadcastAddress)); }
		}

		public override string ToString() { return address.ToString(); }
	}

	public class IPEndPoint
	{
		internal readonly global::System.Net.IPEndPoint endPoint;

		internal IPEndPoint(global::System.Net.IPEndPoint endPoint) { this.endPoint = endPoint; }

		public IPEndPoint(IPAddress address, int port) { endPoint = new global::System.Net.IPEndPoint(address.address, port); }

		public override string ToString() { return endPoint.ToString(); }
	}
}
