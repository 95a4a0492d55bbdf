// Stand-in for the Unity engine: the legacy networking's frame hooks in the driver and the networkView shortcut.
namespace UnityEngine
{
	public static partial class Engine
	{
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
