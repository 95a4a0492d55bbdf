/*
 * Forwards menu button calls to the object tagged ROOTDATACONTROLLER, found once in Start, by
 * sending it a named message. Prefs are saved when the app quits or pauses.
 */
using UnityEngine;

public class RootStartLoader : MonoBehaviour
{
    public GameObject RootController;
    public GameObject ROOT;
    public menuFlowController menuFlowControl;

    void Start()
    {
        ROOT = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER");
        menuFlowControl = ROOT.GetComponent<menuFlowController>();
    }


    public void LoadMainMenu()
    {
        // Each call relies on Start having found ROOT; SendMessage with the default option reports
        // an error if no component on it has the named method.
        ROOT.SendMessage("LoadMainMenu");
    }

    public void LoadInstantDuel()
    {
        ROOT.SendMessage("LoadInstantDuelGameLevel");
    }

    public void LoadStoryMapMenu()
    {
        ROOT.SendMessage("LoadStoryMapMenu");
    }

    public void LoadPracticeTimed()
    {
        ROOT.SendMessage("LoadPracticeTimedLevel");

    }

    public void LoadPracticeFree()
    {
        ROOT.SendMessage("LoadPracticeOpenLevel");

    }

    public void LoadPracticeDuel()
    {
        ROOT.SendMessage("");
    }
    public void LoadMultiplayer()
    {

    }

    public void LoadSettings()
    {

    }

    public void LoadGangHuntEasy()
    {

        // Gang hunt difficulty 1, 2 or 3 is stored in gangDuelLevel before the load message, so
        // the receiver can read it.
        PlayerPrefs.SetInt("gangDuelLevel",1);
        ROOT.SendMessage("LoadGangHuntLevel");
    }

    public void LoadGangHuntMed()
    {
        PlayerPrefs.SetInt("gangDuelLevel",2);
        ROOT.SendMessage("LoadGangHuntLevel");
    }

    public void LoadGangHuntHard()
    {

        PlayerPrefs.SetInt("gangDuelLevel",3);
        ROOT.SendMessage("LoadGangHuntLevel");
    }
    public void LoadShop()
    {
        ROOT.SendMessage("LoadShop");
    }
    public void LoadTutorialShooting()
    {

        ROOT.SendMessage("LoadTutorialShootingLevel");
    }

    void OnApplicationQuit()
    {

        PlayerPrefs.Save();
    }

    void OnApplicationPause(bool pauseStatus)
    {

        PlayerPrefs.Save();
    }
}
