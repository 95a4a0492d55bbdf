using UnityEngine;

/// <summary>
/// This script allows to enable camera's depth texture when the associated camera is set to forward rendering.
/// </summary>
[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
    void Start() { Set();}
    void Set()
    {
        // Only None is raised to Depth. A mode already set, such as DepthNormals, is kept.
        if (camera.depthTextureMode == DepthTextureMode.None)
            camera.depthTextureMode = DepthTextureMode.Depth;
    }
}
