/*
 * Animates a pooled screen drop. Awake reads the "PlatformQualityLevel" preference once: a value
 * above zero selects the high-quality material and turns on fading, growing and random atlas
 * tiles, and any other value puts the shared low-quality material on the renderer. Each OnSpawned
 * resets colour, transparency and scale, picks a fall speed and starts DropUpdate, and OnDespawned
 * stops it by name. In high quality the coroutine ends once the drop has faded out. In low quality
 * it only moves the drop, and it runs until it is stopped.
 */
using UnityEngine;
using System.Collections;

public class camDropUvSelection : MonoBehaviour {

	private Renderer _myRenderer;
	private Transform _mytransform;
	private Vector3 localScaleTarget;
	public Material highQualityDropMat;
	public Material lowQualityDropMat;

	private Vector3 scale;
	bool highQuality;

	public float uvOffsetX = 0.25f;
	public float uvOffsetY = 0.25f;
	private bool randomUV = true;

	private int uvId = 1;

	public float dropLifeTime = 3;


	private float transLevel = 1;
	private float dropFallSpeed = 0.001f;
	public float calcTimeStep = 3f;

	public float minScale = 0.003f;

	public bool positionAnimate = true;
	bool scaleAnimate = true;
	bool alphaAnimate=true;

	public float scaleAnimMultiplier = 1.5f;

	Color dropColorMod = Color.white;
	void Awake(){
		_myRenderer = GetComponent<Renderer>();
		_mytransform = transform;



		// Using .material gives each high-quality drop its own material copy, so per-drop colour
		// and UV offsets don't leak to other drops. The low path assigns sharedMaterial, so those
		// drops share one material.
		if(PlayerPrefs.GetInt("PlatformQualityLevel") > 0){
			highQuality = alphaAnimate = randomUV = scaleAnimate = true;
			_myRenderer.material = highQualityDropMat;
		}
		else{
			highQuality = false;
			highQuality = alphaAnimate = randomUV = scaleAnimate= false;
			_myRenderer.sharedMaterial = lowQualityDropMat;
		}

	}
	
	public void OnSpawned() {

		dropColorMod = Color.white;

		if(highQuality){
			_myRenderer.material.SetColor("_Color",dropColorMod);
			_myRenderer.material.SetFloat("_Transparency",1);
			
			transLevel = 1;
			scale = new Vector3(minScale,minScale,minScale);
			if(scaleAnimate){
				_mytransform.localScale = scale;
			}
			if(randomUV)
				UvSetup();
			// With the default minScale of 0.003 and multiplier of 1.5, the drop grows toward
			// 0.0045.
			localScaleTarget = scale * scaleAnimMultiplier;
		}
		

		// This runs in both quality modes, so every spawn gets a new speed, even when the scale
		// and alpha resets above are skipped.
		dropFallSpeed = Random.Range(0.001f,0.01f);
		StartCoroutine("DropUpdate");
	}
	
	public IEnumerator DropUpdate(){
		while(true){
			if(positionAnimate){
				// The drop moves at most Time.deltaTime*dropFallSpeed per frame. At 60 fps and
				// speed 0.006 that is 0.0001 units a frame.
				_mytransform.localPosition = Vector3.MoveTowards(_mytransform.localPosition, -_mytransform.up*10, Time.deltaTime*dropFallSpeed);
			}

			if(highQuality){
				// With dropLifeTime 3, transLevel falls from 1 to 0 in about three seconds. All
				// four colour channels take that value, so the drop darkens as it fades.
				transLevel -= Time.deltaTime/dropLifeTime;
				dropColorMod = new Color(transLevel,transLevel,transLevel,transLevel);
				if(alphaAnimate){
					_myRenderer.material.SetColor("_Color", dropColorMod);
				}

				if(scaleAnimate){
					// The Lerp factor is deltaTime*dropLifeTime*2. At 60 fps with dropLifeTime 3
					// this is 0.1, so each frame covers a tenth of the remaining gap to the
					// target.
					_mytransform.localScale = Vector3.Lerp(_mytransform.localScale,localScaleTarget,Time.deltaTime*dropLifeTime*2);
				}

				if(transLevel <= 0)
				{
					yield break;
				}

			}

			yield return null;
		}
	}
	
	private void UvSetup(){
		
		// The integer overload excludes the upper bound, so uvId is 1 to 16.
		uvId = UnityEngine.Random.Range(1,17);
			
		// The ids fill a 4x4 grid in quarter steps, row by row from the top row (Y 0.75) to the
		// bottom row (Y 0). For example, id 6 gives (0.25, 0.5).
		if(uvId == 1){
			uvOffsetX = 0f;
			uvOffsetY = 0.75f;
		}else if(uvId == 2){
			uvOffsetX = 0.25f;
			uvOffsetY = 0.75f;
		}else if(uvId == 3){
			uvOffsetX = 0.5f;
			uvOffsetY = 0.75f;
		}else if(uvId == 4){
			uvOffsetX = 0.75f;
			uvOffsetY = 0.75f;
		}else if(uvId == 5){
			uvOffsetX = 0f;
			uvOffsetY = 0.5f;
		}else if(uvId == 6){
			uvOffsetX = 0.25f;
			uvOffsetY = 0.5f;
		}else if(uvId == 7){
			uvOffsetX = 0.5f;
			uvOffsetY = 0.5f;
		}else if(uvId == 8){
			uvOffsetX = 0.75f;
			uvOffsetY = 0.5f;
		}else if(uvId == 9){
			uvOffsetX = 0f;
			uvOffsetY = 0.25f;
		}else if(uvId == 10){
			uvOffsetX = 0.25f;
			uvOffsetY = 0.25f;
		}else if(uvId == 11){
			uvOffsetX = 0.5f;
			uvOffsetY = 0.25f;
		}else if(uvId == 12){
			uvOffsetX = 0.75f;
			uvOffsetY = 0.25f;
		}else if(uvId == 13){
			uvOffsetX = 0f;
			uvOffsetY = 0f;
		}else if(uvId == 14){
			uvOffsetX = 0.25f;
			uvOffsetY = 0f;
		}else if(uvId == 15){
			uvOffsetX = 0.5f;
			uvOffsetY = 0f;
		}else if(uvId == 16){
			uvOffsetX = 0.75f;
			uvOffsetY = 0f;
		}					
		
		Vector2 uvOffset = new Vector2(uvOffsetX,uvOffsetY);
		
		// The same offset goes to both the colour and normal textures so the two stay on the same
		// tile.
		_myRenderer.material.SetTextureOffset("_Texture",uvOffset);
		_myRenderer.material.SetTextureOffset("_Normals",uvOffset);
	}
	
	private void OnDespawned(){
		// Stopping by name works because DropUpdate was started with the string overload.
		StopCoroutine("DropUpdate");
	}
}
