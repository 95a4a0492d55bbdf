// Stand-in for the Unity engine: the legacy networking's frame hooks in the driver and the networkView shortcut.
namespace UnityEngine
{
	public static partial class Engine
	{
		/// <summary>Setting: once the network is in use, frames keep to the wall clock (true, as two running copies need); a test alone may turn it off.</summary>
		public static bool NetworkRealTime = true;

		static partial void NetworkTick(float dt) { Network.Tick(dt); }
		static partial void ResetNetwork() { Network.ResetAll(); }
		static partial void NetworkShutdown() { Network.Shutdown(); }
	}

	public partial class Component
	{
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	}

	public partial class GameObject
	{
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	}
}
