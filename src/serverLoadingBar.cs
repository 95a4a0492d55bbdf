/*
 * Shows a server startup progress bar driven by legacy networking messages. When the server
 * initializes, it shows the IP and port and runs FakeServerLoad, which steps the slider from 0.1
 * to 0.9 at half-second intervals. The first player connection stops that sequence and jumps the
 * bar to 1, which plays the done tween. UpdateLoadingState turns each step into a slider value
 * and, at some steps, a localized label.
 */
using I2.Loc;
using UnityEngine;

public class serverLoadingBar : MonoBehaviour
{
    public UISlider _mySlider;
    public UILabel loadingLabel;
    public UIPlayTween loadingDoneTweener;
    public UIButton cancelButton;
    public UILabel serverInformationLabel;

    public void GameLoadingEnabled()
    {
        this.gameObject.SetActive(true);
        GetComponent<UIPlayTween>().Play(true);
    }

    public void GameLoadingDisable()
    {
        // Plays the tween in reverse, then deactivates the object in the same call.
        GetComponent<UIPlayTween>().Play(false);
        this.gameObject.SetActive(false);
    }

    void OnServerInitialized()
    {
        serverInformationLabel.text = "Ip " + Network.player.ipAddress + "\n" + "Port " + Network.player.port;
        // Cancel stays disabled until FakeServerLoad reaches 0.3.
        cancelButton.isEnabled = false;
        StartCoroutine("FakeServerLoad");
    }

    System.Collections.IEnumerator FakeServerLoad()
    {
        UpdateLoadingState(0.1f);
        yield return new WaitForSeconds(0.5f);
        UpdateLoadingState(0.2f);
        yield return new WaitForSeconds(0.5f);
        UpdateLoadingState(0.3f);      
        cancelButton.isEnabled = true;
        yield return new WaitForSeconds(0.5f);
        UpdateLoadingState(0.4f);
        yield return new WaitForSeconds(0.5f);
        UpdateLoadingState(0.5f);
        yield return new WaitForSeconds(0.5f);
        UpdateLoadingState(0.6f);
        yield return new WaitForSeconds(0.5f);
        UpdateLoadingState(0.7f);
        yield return new WaitForSeconds(0.5f);
        UpdateLoadingState(0.8f);
        yield return new WaitForSeconds(0.5f);
        UpdateLoadingState(0.9f);
        yield break;
    }

    void OnPlayerConnected(NetworkPlayer networkPlayerClient)
    {
        cancelButton.isEnabled = false;
        // Stops FakeServerLoad wherever it is, so a later step cannot pull the slider back below
        // 1.
        StopAllCoroutines();
        UpdateLoadingState(1f);
    }

    /// <summary>
    /// Only exact matches of the step literals have any effect; a value such as 0.25 changes
    /// nothing. The label text changes only at 0.1, 0.4, 0.6, 0.9 and 1.
    /// </summary>
    public void UpdateLoadingState(float value)
    {
        if (value == 0.1f)
        { 
            _mySlider.value = 0.1f;
            loadingLabel.text = ScriptLocalization.Get("loadingBar_001");
        }
        if (value == 0.2f)
            _mySlider.value = 0.2f;
        if (value == 0.3f)
            _mySlider.value = 0.3f;         

        if (value == 0.4f)
        {
            _mySlider.value = 0.4f;
            loadingLabel.text = ScriptLocalization.Get("loadingBar_002");
        }
        if (value == 0.5f)
            _mySlider.value = 0.5f;

        if (value == 0.6f)
        {   _mySlider.value = 0.6f;
            loadingLabel.text = ScriptLocalization.Get("loadingBar_003");
        }
        if (value == 0.7f)
            _mySlider.value = 0.7f;
        if (value == 0.8f)
            _mySlider.value = 0.8f;
     
        if (value == 0.9f)
        {
            _mySlider.value = 0.9f;
            loadingLabel.text = ScriptLocalization.Get("loadingBar_004");
        }  
                  
        if (value == 1f)
        {
            _mySlider.value = 1f;
            loadingLabel.text = ScriptLocalization.Get("loadingBar_005");
            loadingDoneTweener.Play(true);
        }
    }
}
