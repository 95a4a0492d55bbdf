/*
 * Smashes a bottle. It plays a sound, spawns the shard particle tinted with glassColor, and
 * destroys the bottle after two seconds and the shards after three. With no shard prefab set,
 * explodeBottle does nothing.
 */
using UnityEngine;

public class explodeGlassShards : MonoBehaviour {
	public GameObject glassShardsParticle;
	public Color glassColor;

	public void explodeBottle()
	{
		if(glassShardsParticle != null)
		{
			MasterAudio.PlaySoundAndForget("BottleSmash");
			GameObject shards = Instantiate(glassShardsParticle,transform.position,Quaternion.identity) as GameObject;

			shards.renderer.material.SetColor ("_EmisColor", glassColor); 
			
			Destroy(gameObject,2);
			Destroy(shards,3);
			
		}
	}
	
}
