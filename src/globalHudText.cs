/*
 * Shows floating HUD labels over world points using pooled prefabs from the "screenDrops" pool.
 * Start and OnLevelWasLoaded copy this object's transform and UI camera into static fields, and
 * the static methods read those fields, so an instance must have run before any call. Each call
 * maps the target through the main camera into viewport space, then back to a world position
 * through the UI camera. It then snaps the label's local x and y down to whole units, sets z to 0,
 * scales the label to 0.75 and sends "StartTextTweeen". The pool despawns every label 7 seconds
 * after it spawns.
 */
using UnityEngine.Scripting;
using UnityEngine;
using PathologicalGames;

public class globalHudText : MonoBehaviour
{
    /// <summary>
    /// Static so that the static methods can parent labels here. Whichever instance ran Start or
    /// OnLevelWasLoaded last sets it.
    /// </summary>
    static Transform _myTrns;
    public Camera uiCam;
    static Camera _myUiCam;
    /// <summary>
    /// Sets both statics again after each level load, so the labels use this scene's transform and
    /// camera.
    /// </summary>
    void OnLevelWasLoaded(int levelId)
    {
        _myTrns = this.transform;
        _myUiCam = uiCam;
    }
    void Start()
    {
        _myTrns = this.transform;
        _myUiCam = uiCam;
    }

    /// <summary>
    /// Labels a Transform's position with white text. The number is appended only when it is
    /// nonzero.
    /// </summary>
    public static void HudTextUpdate(string textOfHud, int additionalDamage, Transform targetTrns)
    {
        Vector3 tagetPos = Camera.main.WorldToViewportPoint(targetTrns.position);

        // The viewport position passed here is replaced further down, once the UI camera's world
        // position is known.
        Transform intantiatedHudText = PoolManager.Pools["screenDrops"].Spawn("HUD_Label", tagetPos, Quaternion.identity, _myTrns);
        // The despawn is scheduled now, so the label returns to the pool after 7 seconds whatever
        // its tween is doing.
        PoolManager.Pools["screenDrops"].Despawn(intantiatedHudText, 7f);
        UILabel myHudLabel = intantiatedHudText.GetComponent<UILabel>();
        string textForNgui = textOfHud + " " + additionalDamage;
        // For example, "Hit" with 15 gives "Hit 15", and "Hit" with 0 gives just "Hit". Negative
        // values are appended as they are.
        if (additionalDamage == 0)
        {
            textForNgui = textOfHud;
        }

        myHudLabel.text = textForNgui;
        myHudLabel.color = (Color.white);
        if (intantiatedHudText != null)
        {
            // The viewport point is the same fraction of the screen in both cameras, so the label
            // lands in the UI camera's view where the target appears on the main screen.
            intantiatedHudText.position = (_myUiCam.ViewportToWorldPoint(tagetPos));
            tagetPos = intantiatedHudText.localPosition;
            // Flooring the local x and y puts the label on whole units. Setting z to 0 keeps it on
            // the parent's plane.
            tagetPos.x = Mathf.FloorToInt(tagetPos.x);
            tagetPos.y = Mathf.FloorToInt(tagetPos.y);
            tagetPos.z = 0f;
            intantiatedHudText.localPosition = (tagetPos);
            intantiatedHudText.localScale = (Vector3.one * 0.75f);
            // DontRequireReceiver means that a label with no StartTextTweeen handler raises no
            // error.
            intantiatedHudText.SendMessage("StartTextTweeen", SendMessageOptions.DontRequireReceiver);
        }

    }
    /// <summary>
    /// Does the same as the Transform overload, but for a world point given directly.
    /// </summary>
    public static void HudTextUpdate(string textOfHud, int additionalDamage, Vector3 targetTrns)
    {
        Vector3 tagetPos = Camera.main.WorldToViewportPoint(targetTrns);

        Transform intantiatedHudText = PoolManager.Pools["screenDrops"].Spawn("HUD_Label", tagetPos, Quaternion.identity, _myTrns);
        PoolManager.Pools["screenDrops"].Despawn(intantiatedHudText, 7f);
        UILabel myHudLabel = intantiatedHudText.GetComponent<UILabel>();
        string textForNgui = textOfHud + " " + additionalDamage;
        if (additionalDamage == 0)
        {
            textForNgui = textOfHud;
        }

        myHudLabel.text = textForNgui;
        myHudLabel.color = (Color.white);
       
            intantiatedHudText.position = (_myUiCam.ViewportToWorldPoint(tagetPos));
            tagetPos = intantiatedHudText.localPosition;
            tagetPos.x = Mathf.FloorToInt(tagetPos.x);
            tagetPos.y = Mathf.FloorToInt(tagetPos.y);
            tagetPos.z = 0f;
            intantiatedHudText.localPosition = (tagetPos);
            intantiatedHudText.localScale = (Vector3.one * 0.75f);
            intantiatedHudText.SendMessage("StartTextTweeen", SendMessageOptions.DontRequireReceiver);
        

    }
    /// <summary>
    /// Does the same as the Transform overload, but uses the caller's color in place of white.
    /// </summary>
    public static void HudTextUpdate(string textOfHud, int additionalDamage, Transform targetTrns, Color32 textColor)
    {
        Vector3 tagetPos = Camera.main.WorldToViewportPoint(targetTrns.position);

        Transform intantiatedHudText = PoolManager.Pools["screenDrops"].Spawn("HUD_Label", tagetPos, Quaternion.identity, _myTrns);
        PoolManager.Pools["screenDrops"].Despawn(intantiatedHudText, 7f);

        UILabel myHudLabel = intantiatedHudText.GetComponent<UILabel>();
        string textForNgui = textOfHud + " " + additionalDamage;
        if (additionalDamage == 0)
        {
            textForNgui = textOfHud;
        }

        myHudLabel.text = textForNgui;
        myHudLabel.color = textColor;
        intantiatedHudText.position = (_myUiCam.ViewportToWorldPoint(tagetPos));
        tagetPos = intantiatedHudText.localPosition;
        tagetPos.x = Mathf.FloorToInt(tagetPos.x);
        tagetPos.y = Mathf.FloorToInt(tagetPos.y);
        tagetPos.z = 0f;
        intantiatedHudText.localPosition = (tagetPos);
        intantiatedHudText.localScale = (Vector3.one * 0.75f);
        intantiatedHudText.SendMessage("StartTextTweeen", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Shows two lines of text from the "HUD_Label_PlDamage" prefab. No color is set, so the
    /// prefab's color stays.
    /// </summary>
    public static void PlayerDamageHudText(string textOfHud, string additionaltextOfHud)
    {
        Camera playerCam = Camera.main;
        // The world point used is the camera's forward vector plus twice its up vector. These are
        // directions only, so the camera's own position plays no part.
        Vector3 topDownFrontOfPlayerPos = playerCam.WorldToViewportPoint(playerCam.transform.forward + playerCam.transform.up * 2f);

        Transform intantiatedHudText = PoolManager.Pools["screenDrops"].Spawn("HUD_Label_PlDamage", topDownFrontOfPlayerPos, Quaternion.identity, _myTrns);

        PoolManager.Pools["screenDrops"].Despawn(intantiatedHudText, 7f);
        UILabel myHudLabel = intantiatedHudText.GetComponent<UILabel>();
        // The two strings are joined by a newline, which makes a two-line label.
        string textForNgui = textOfHud + '\n' + additionaltextOfHud;
        myHudLabel.text=(textForNgui);

        intantiatedHudText.position = (_myUiCam.ViewportToWorldPoint(topDownFrontOfPlayerPos));
        topDownFrontOfPlayerPos = intantiatedHudText.localPosition;
        topDownFrontOfPlayerPos.x = Mathf.FloorToInt(topDownFrontOfPlayerPos.x);
        topDownFrontOfPlayerPos.y = Mathf.FloorToInt(topDownFrontOfPlayerPos.y);
        topDownFrontOfPlayerPos.z = 0f;
        intantiatedHudText.localPosition = (topDownFrontOfPlayerPos);
        intantiatedHudText.localScale = (Vector3.one * 0.75f);
        intantiatedHudText.SendMessage("StartTextTweeen", SendMessageOptions.DontRequireReceiver);
    }
}
