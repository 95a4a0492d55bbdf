// Stand-in for the Unity engine: the legacy `camera` shortcut on Component and GameObject.
namespace UnityEngine
{
    public partial class Component
    {
        public Camera camera { get { return GetComponent<Camera>(); } }
    }

    public partial class GameObject
    {
        public Camera camera { get { return GetComponent<Camera>(); } }
    }
}
