/*
 * Animates a pooled screen drop. Each spawn resets colour and transparency, picks a random size,
 * texture quadrant and fall speed, and starts DropUpdate. That coroutine slides the drop, fades
 * it, grows it toward a target scale, and despawns it into the "screenDrops" pool once
 * transparency reaches zero.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class bleedUvSelection : MonoBehaviour {
	
	private Renderer _myRenderer;
	private Transform _mytransform;
	
	public Material highQualityDropMat;
	public Material lowQualityDropMat;

	public float uvOffsetX = 0.25f;
	public float uvOffsetY = 0.25f;
	private bool randomUV = true;
	private int uvId = 1;
	
	public float dropLifeTime = 3;
	private float transLevel = 1;
	private float dropFallSpeed = 0.001f;
	public float calcTimeStep = 3;
	public float minScale = 0.003f;
	Vector3 scale;
	Vector3 localScaleTarget;
	public bool positionAnimate = true;
	private bool scaleAnimate = true;
	public float scaleAnimMultiplier = 1.5f;
	private bool alphaAnimate = true;
	private bool highQuality = true; 
	Color dropColorMod = Color.white;
	
	Camera mainCam;
	

	void Awake () {
		_myRenderer   =    renderer;
		_mytransform  =    transform;
		// All animation switches are forced on here, overriding any Inspector value of
		// positionAnimate.
		highQuality = positionAnimate = alphaAnimate = randomUV = scaleAnimate = true;
	}
	
	public void OnSpawned () {
		dropColorMod    = Color.white;
		_myRenderer.material.SetColor("_Color" , dropColorMod);
		_myRenderer.material.SetFloat("_Transparency" , 1);
		
		transLevel = 0.7f;
		
		float rndScale = Random.Range(0.9f , 3f);
		// Example: minScale 0.003 times a random 2 gives 0.006, and localScaleTarget becomes 0.009
		// with the default multiplier of 1.5.
		scale = new Vector3(minScale , minScale , minScale) * rndScale;
		if (scaleAnimate) {
			_mytransform.localScale = scale;
		}
		
		
		if (randomUV) {
			UvSetup();
		}
		
		localScaleTarget = scale * scaleAnimMultiplier;
		
		dropFallSpeed = Random.Range(0.001f,0.02f);
		StartCoroutine("DropUpdate");
	}
	
	public IEnumerator DropUpdate () {
		while (true) {
			
			// position animation
			if (positionAnimate) {
				_mytransform.localPosition = Vector3.MoveTowards(_mytransform.localPosition , -transform.up*40f , Time.deltaTime*dropFallSpeed);
			}
			
			
			
			if (highQuality) {
				// Starting from 0.7 with dropLifeTime 3, transparency reaches zero after about 2.1
				// seconds.
				transLevel -= Time.deltaTime /dropLifeTime;
				
				if (alphaAnimate) {
						_myRenderer.material.SetFloat("_Transparency" , transLevel);
				}
				if (scaleAnimate) {
					_mytransform.localScale = Vector3.Lerp(_mytransform.localScale , localScaleTarget , Time.deltaTime * dropLifeTime * 2);
				}
			
			
				if (transLevel <= 0) {
					PoolManager.Pools["screenDrops"].Despawn(transform , 1f);
					yield break;
					
				}
			}
			yield return null;
		}
	}
	
	private void UvSetup() {
				
		// The integer overload excludes the upper bound, so uvId is 1 to 4, and each value picks
		// one pair of half-step offsets.
		uvId = Random.Range(1 , 5);
		
		if (uvId == 1) {
			uvOffsetX = 0;
			uvOffsetY = 0.5f;
		} else if (uvId == 2 ) {
			uvOffsetX = 0.5f;
			uvOffsetY = 0;
		} else if (uvId == 3) {
			uvOffsetX = 0.5f;
			uvOffsetY = 0.5f;
		} else if (uvId == 4) {
			uvOffsetX = 0;
			uvOffsetY = 0;
		}

		Vector2 uvOffset = new Vector2(uvOffsetX , uvOffsetY);
		
		// The normal map gets the same offset so it stays aligned with the colour texture.
		_myRenderer.material.SetTextureOffset("_Texture" , uvOffset);
		_myRenderer.material.SetTextureOffset("_Normals" , uvOffset);
	}
	
	private void DestroySelf() {
	}
	
	private void OnDespawned () {
		// Stopping by name matches the string-based start in OnSpawned.
		StopCoroutine("DropUpdate");
	}
}
