/*
 * Builds the scene's weather for one chosen mode. StartActual picks the mode from a random draw, a
 * preset number or the current field. It then loads that mode's rain, wind, sky and light prefabs
 * from Resources, sets fog and ambient light, saves the mode id to PlayerPrefs and starts looping
 * sounds. SetEnvironment maps an outside number to a mode and then runs StartActual. GetLights has
 * to run after each light prefab is created, because ThunderStrike flashes the two lights it finds
 * and restores the intensities it cached.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
public class mainSceneryEnvironmentController : MonoBehaviour
{
    /// <summary>
    /// Used by StartActual only when randomEnvironment is false and predetermindEnvModeSwitch is 0
    /// or less; SetEnvironment and the random draw overwrite it.
    /// </summary>
    public environmentMode sceneEnvironment;

    public bool randomEnvironment; //[rain,clear]/dust,wind,
    public int randomSwitch;

    OnCamDropGenerator rainDropController;
    Light mainSun;
    Light fillLight;
    Camera mainCam;
    public bool environmentFxActive = true;
    public bool isSkyActive = true;
    float nextFxTime = 1;
    public Color ambientSunny;
    public Color ambientRainy;
    public Color ambientsunnyFlared;
    public Color ambientDustWind;
    public float randomSfxTimeSecondsMax;
    public float randomSfxTimeSecondsMin;

    public soundController mainSoundControl;

    AudioSource audioSourceFx;
    AudioSource audioSourceLoop;
    AudioSource audioSourceLoop2;

    /// <summary>
    /// Base intensities read by GetLights from the light prefab; ThunderStrike sets the lights back
    /// to these after each flash.
    /// </summary>
    float sunLightInt;
    float fillLightInt;

    /// <summary>
    /// Declaration order differs from the stored ids. StartActual writes DustStorm 1, RainHurricane
    /// 2, RainPowerful 3, RainSlow 4, Sunny 5, SunnyFlareEyes 6 and SunnyWindy 7, which is the
    /// numbering SetEnvironment and predetermindEnvModeSwitch read.
    /// </summary>
    public enum environmentMode
    {
        RainSlow, RainPowerful, RainHurricane,
        Sunny, SunnyWindy, SunnyFlareEyes,
        DustStorm
    }

    private GameObject sceneLight;
    public GameObject bountyLightSpecial;
    public GameObject bountyMain;
    void Start()
    {
        mainCam = Camera.main;
    }


    /// <summary>
    /// Numbers 1 to 7 follow the ids StartActual saves, so a saved id can be passed back in; any
    /// other number leaves sceneEnvironment as it was. StartActual checks randomEnvironment and
    /// predetermindEnvModeSwitch first, so this choice holds only when neither is set.
    /// </summary>
    public void SetEnvironment(int envMode)
    {
        if (envMode == 1)
        {
            sceneEnvironment = environmentMode.DustStorm;
        }
        else if (envMode == 2)
        {
            sceneEnvironment = environmentMode.RainHurricane;
        }
        else if (envMode == 3)
        {
            sceneEnvironment = environmentMode.RainPowerful;
        }
        else if (envMode == 4)
        {
            sceneEnvironment = environmentMode.RainSlow;
        }
        else if (envMode == 5)
        {
            sceneEnvironment = environmentMode.Sunny;
        }
        else if (envMode == 6) //Sunny flared excludded , collision with sky type selection
        {
            sceneEnvironment = environmentMode.Sunny;
        }
        else if (envMode == 7)
        {
            sceneEnvironment = environmentMode.SunnyWindy;
        }
        StartActual();
    }


    private GameObject instanceAndParent;

    /// <summary>
    /// Values 1 to 7 pick a mode with SetEnvironment's numbering; 0 or less, or 8 and above, leave
    /// sceneEnvironment in charge.
    /// </summary>
    public int predetermindEnvModeSwitch;//use ingame
    public void StartActual()
    {
        mainCam = Camera.main;
        // Stops loops left on this bus, and an earlier mode's thunder, before the new mode starts
        // its own.
        MasterAudio.StopBus("EnvironmentSfxLoops");
        StopAllCoroutines();
        // Set back to true so the ThunderStrike loop started below keeps running.
        environmentFxActive = true;

        if (randomEnvironment)
        {
            // The int overload of Random.Range leaves out its upper bound, so draws run from 1 to
            // 9. A draw of 1 or 9 gives DustStorm, 5 or 6 gives Sunny, 7 or 8 gives SunnyWindy,
            // and 2, 3 and 4 give one rain mode each.
            randomSwitch = Random.Range(1, 10);
            if (randomSwitch == 1)
            {
                sceneEnvironment = environmentMode.DustStorm;
            }
            else if (randomSwitch == 2)
            {
                sceneEnvironment = environmentMode.RainHurricane;
            }
            else if (randomSwitch == 3)
            {
                sceneEnvironment = environmentMode.RainPowerful;
            }
            else if (randomSwitch == 4)
            {
                sceneEnvironment = environmentMode.RainSlow;
            }
            else if (randomSwitch == 5)
            {
                sceneEnvironment = environmentMode.Sunny;
            }
            else if (randomSwitch == 6)
            {
                sceneEnvironment = environmentMode.Sunny;
            }
            else if (randomSwitch == 7)
            {
                sceneEnvironment = environmentMode.SunnyWindy;
            }
            else if (randomSwitch == 8)
            {
                sceneEnvironment = environmentMode.SunnyWindy;
            }
            else if (randomSwitch == 9)
            {
                sceneEnvironment = environmentMode.DustStorm;
            }
            else if (randomSwitch == 10)
            {
                sceneEnvironment = environmentMode.DustStorm;
            }
            // The switch below writes the mode's own id over this value; a draw of 9, for example,
            // becomes DustStorm and is stored as 1.
            PlayerPrefs.SetInt("CurrentEnvironmentModeId", randomSwitch);
        }
        else if (predetermindEnvModeSwitch > 0)
        {
            if (predetermindEnvModeSwitch == 1)
            {
                sceneEnvironment = environmentMode.DustStorm;
            }
            else if (predetermindEnvModeSwitch == 2)
            {
                sceneEnvironment = environmentMode.RainHurricane;
            }
            else if (predetermindEnvModeSwitch == 3)
            {
                sceneEnvironment = environmentMode.RainPowerful;
            }
            else if (predetermindEnvModeSwitch == 4)
            {
                sceneEnvironment = environmentMode.RainSlow;
            }
            else if (predetermindEnvModeSwitch == 5)
            {
                sceneEnvironment = environmentMode.Sunny;
            }
            else if (predetermindEnvModeSwitch == 6)
            {
                sceneEnvironment = environmentMode.Sunny;
            }
            else if (predetermindEnvModeSwitch == 7)
            {
                sceneEnvironment = environmentMode.SunnyWindy;
            }
        }

        // RainSlow and Sunny leave the fog colour untouched. Only SunnyWindy and DustStorm set the
        // fog start and end distances, so these values carry over from whichever mode ran before.
        switch (sceneEnvironment)
        {
            case environmentMode.RainHurricane:
                PlayerPrefs.SetInt("CurrentEnvironmentModeId", 2);
                // Can leave rainDropController null (see CreateRainDropCam), hence the null check.
                // Drop rates are 1000 here, 50 for RainPowerful and 1 for RainSlow.
                CreateRainDropCam();
                if (rainDropController != null)
                {
                    rainDropController.dropMultiplier = 1000;
                }
                Instantiate(Resources.Load("rainHurricane") as GameObject);
                if (isSkyActive)
                {
                    Instantiate(Resources.Load("hurricaneSky") as GameObject);
                }
                sceneLight = Instantiate(Resources.Load("rainySun")) as GameObject;
                sceneLight.transform.parent = gameObject.transform;
                // Must follow the light's creation, because the ThunderStrike started below uses
                // the lights and base intensities stored by GetLights.
                GetLights();
                Instantiate(Resources.Load("windNormal") as GameObject);
                fogColor = new Color32(40, 43, 45, 255);
                RenderSettings.fogColor = fogColor;
                RenderSettings.ambientLight = ambientRainy;
                MasterAudio.PlaySoundAndForget("RainLoop");
                MasterAudio.PlaySoundAndForget("Tornado");
                // Flashes every 2 to 10 seconds; RainPowerful uses 4 to 10, and the other modes
                // start no thunder.
                StartCoroutine(ThunderStrike(2, 10));
                break;

            case environmentMode.RainPowerful:
                PlayerPrefs.SetInt("CurrentEnvironmentModeId", 3);
                CreateRainDropCam();
                if (rainDropController != null)
                {
                    rainDropController.dropMultiplier = 50;
                }
                Instantiate(Resources.Load("rainPowerful") as GameObject);
                if (isSkyActive)
                {
                    Instantiate(Resources.Load("rainySky") as GameObject);
                }
                sceneLight = Instantiate(Resources.Load("rainySun")) as GameObject;
                GetLights();
                fogColor = new Color32(75, 75, 77, 255);
                RenderSettings.fogColor = fogColor;
                RenderSettings.ambientLight = ambientRainy;
                StartCoroutine(ThunderStrike(4, 10));
                MasterAudio.PlaySoundAndForget("RainLoop");
                break;

            case environmentMode.RainSlow:
                PlayerPrefs.SetInt("CurrentEnvironmentModeId", 4);
                CreateRainDropCam();
                if (rainDropController != null)
                {
                    rainDropController.dropMultiplier = 1;
                }
                Instantiate(Resources.Load("rainSlow") as GameObject);
                if (isSkyActive)
                {
                    Instantiate(Resources.Load("rainySky") as GameObject);
                }
                sceneLight = Instantiate(Resources.Load("rainySun")) as GameObject;
                GetLights();
                RenderSettings.ambientLight = ambientRainy;
                MasterAudio.PlaySoundAndForget("RainLoop");
                break;

            case environmentMode.Sunny:
                PlayerPrefs.SetInt("CurrentEnvironmentModeId", 5);

                sceneLight = Instantiate(Resources.Load("sunnySunLight")) as GameObject;
                GetLights();
                if (isSkyActive)
                {
                    Instantiate(Resources.Load("sunnySky") as GameObject);
                }
                RenderSettings.ambientLight = ambientSunny;
                break;

            case environmentMode.SunnyFlareEyes:
                PlayerPrefs.SetInt("CurrentEnvironmentModeId", 6);

                sceneLight = Instantiate(Resources.Load("sunnySunFlared")) as GameObject;
                GetLights();
                if (isSkyActive)
                {
                    Instantiate(Resources.Load("sunnyFlaredSky") as GameObject);
                }
                fogColor = new Color32(109, 99, 68, 255);
                RenderSettings.fogColor = fogColor;
                RenderSettings.ambientLight = ambientsunnyFlared;
                break;

            case environmentMode.SunnyWindy:
                PlayerPrefs.SetInt("CurrentEnvironmentModeId", 7);

                sceneLight = Instantiate(Resources.Load("sunnySunLight")) as GameObject;
                GetLights();
                RenderSettings.ambientLight = ambientSunny;
                Instantiate(Resources.Load("windNormal") as GameObject);
                if (isSkyActive)
                {
                    Instantiate(Resources.Load("windySky") as GameObject);
                }

                fogColor = new Color32(32, 25, 17, 255);
                RenderSettings.fogEndDistance = 40;
                RenderSettings.fogStartDistance = -10;
                RenderSettings.fogColor = fogColor;
                MasterAudio.PlaySoundAndForget("Wind");
                break;

            case environmentMode.DustStorm:
                PlayerPrefs.SetInt("CurrentEnvironmentModeId", 1);

                sceneLight = Instantiate(Resources.Load("rainySunDustStorm")) as GameObject;
                GetLights();
                Instantiate(Resources.Load("windDust") as GameObject);
                if (isSkyActive)
                {
                    Instantiate(Resources.Load("dustStormSky") as GameObject);
                }
                fogColor = new Color32(51, 37, 27, 255);
                RenderSettings.fogEndDistance = 20;
                RenderSettings.fogStartDistance = -25;
                RenderSettings.fogColor = fogColor;
                RenderSettings.ambientLight = ambientDustWind;
                MasterAudio.PlaySoundAndForget("Tornado");
                break;
        }
        // Lets assets loaded through Resources.Load that nothing references any more be released
        // after each mode switch.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Leaves rainDropController null when either stored accessory id is 3001. Otherwise it creates
    /// the generator and parents it to mainCam, which StartActual sets first.
    /// </summary>
    void CreateRainDropCam()
    {
        if (PlayerPrefs.GetInt("Acc_head") == 3001 || PlayerPrefs.GetInt("Acc_Eyes") == 3001) //ski mask or goggle usage :3001
        {
            rainDropController = null;
        }
        else
        {
            GameObject thisRainObject = Instantiate(Resources.Load("rainGenerator"), Vector3.zero, Quaternion.identity) as GameObject;
            thisRainObject.transform.parent = mainCam.transform;
            rainDropController = thisRainObject.GetComponent<OnCamDropGenerator>();
        }
    }

    /// <summary>
    /// Loops while environmentFxActive is true or until coroutines are stopped. Each pass waits a
    /// random tMin to tMax seconds. It then gives two flashes, first sun 10 with fill 6 and then
    /// sun 8 with fill 4, setting both lights back to their cached levels after each. Each pass
    /// ends with the thunder clip.
    /// </summary>
    IEnumerator ThunderStrike(float tMin, float tMax)
    {
        while (environmentFxActive)
        {
            nextFxTime = Random.Range(tMin, tMax);
            yield return new WaitForSeconds(nextFxTime);
            mainSun.intensity = 10;
            // Flash steps are sized in frames, since Time.deltaTime is read when each wait is
            // made. At 60 frames per second, a two-frame wait lasts about 0.033 seconds.
            yield return new WaitForSeconds(Time.deltaTime * 2);
            fillLight.intensity = 6;
            yield return new WaitForSeconds(Time.deltaTime * 4); mainSun.intensity = sunLightInt;
            yield return new WaitForSeconds(Time.deltaTime * 2);
            fillLight.intensity = fillLightInt;
            yield return new WaitForSeconds(Time.deltaTime * 2);
            mainSun.intensity = 8;
            yield return new WaitForSeconds(Time.deltaTime * 2);
            fillLight.intensity = 4;
            yield return new WaitForSeconds(Time.deltaTime * 2); mainSun.intensity = sunLightInt;
            yield return new WaitForSeconds(Time.deltaTime * 2);
            fillLight.intensity = fillLightInt;
            yield return new WaitForSeconds(Time.deltaTime * 5);
            MasterAudio.PlaySoundAndForget("thunderClap");
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// GetComponentsInChildren lists the root's own Light before those of its children, so index 1
    /// is the first Light below the root. The prefab therefore needs a Light on its root and at
    /// least one more beneath it.
    /// </summary>
    void GetLights()
    {
        Light[] lightItems = sceneLight.GetComponentsInChildren<Light>();
        mainSun = sceneLight.GetComponent<Light>();
        fillLight = lightItems[1];
        sunLightInt = mainSun.intensity;
        fillLightInt = fillLight.intensity;
    }

    private Color fogColor;
}
