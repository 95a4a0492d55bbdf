/*
 * Spawns rain drops from the screenDrops pool at random spots just in front of the main camera, in
 * an endless loop, and despawns each one after three seconds. Low quality (PlatformQualityLevel 0
 * or unset) picks one of the numbered preset drops. Higher quality uses the single auto-offset
 * drop.
 */
using UnityEngine;
using System.Collections;

public class OnCamDropGenerator : MonoBehaviour 
{
    public GameObject dropPrefab;

    public float dropMultiplier = 1f;
    public float dropRandomSecMax = 3;
    public float dropRandomSecMin = 1;
    public bool isPresetRain = false;

    float waitForSec;
    Vector3 dropPosition = Vector3.zero;
    Camera mainCam = null;
    Vector3[] pointList;
    float randomX;
    float randomY;
    string rainDropPoolName = "rainDrop";
    Transform instancedDrop;

    void Start()
    {
        mainCam = Camera.main;
        dropPrefab.SetActive(false);

        if (PlayerPrefs.GetInt("PlatformQualityLevel") > 0)
        {
            isPresetRain = false;
        }
        else
        {
            isPresetRain = true;
        }

        StartCoroutine("GenerateDrop");
    }
    IEnumerator GenerateDrop()
    {
        while(true)
        {
            if(isPresetRain)
            {
                // Int Random.Range excludes 17, so names run from rainDropUvPreset001 to
                // rainDropUvPreset016.
                int randomNumber = Random.Range(1,17);
                rainDropPoolName = "rainDropUvPreset"+randomNumber.ToString("D3");
            }
            else
            {
                rainDropPoolName = "rainDropAutoUvOffset";
            }
            randomX = Random.Range(0f,1f);
            randomY = Random.Range(0f,1f);

            // Viewport x and y in 0..1 cover the whole screen; depth is 0.32 past the near clip
            // plane.
            dropPosition = mainCam.ViewportToWorldPoint(new Vector3(randomX,randomY,mainCam.nearClipPlane+0.32f));

            instancedDrop = PathologicalGames.PoolManager.Pools["screenDrops"].Spawn(rainDropPoolName
                                                                                       , dropPosition
                                                                                        , Quaternion.LookRotation(-mainCam.transform.forward)
                                                                                    , transform);

            PathologicalGames.PoolManager.Pools["screenDrops"].Despawn(instancedDrop,3.0f);
            yield return new WaitForSeconds(waitForSec);
            // The first wait is zero. Later waits are random between min and max divided by
            // dropMultiplier, e.g. 1–3 s at multiplier 2 gives 0.5–1.5 s.
            waitForSec = Random.Range(dropRandomSecMin,dropRandomSecMax)/dropMultiplier;
            yield return null;
        }


    }
}
