/*
 * An empty MonoBehaviour with no fields or methods.
 */
using UnityEngine.Scripting;
using UnityEngine;

public class levelLoadFader : MonoBehaviour {
}
