/*
 * Exposes an Inspector-assignable array of eye textures on a scene object.
 */
using UnityEngine;

public class EyeTextureHolderTemporary : MonoBehaviour {

	public Texture2D[] bountyEyes;

}
