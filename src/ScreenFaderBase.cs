/*
 * Obsolete facade kept so older callers still compile. Its static Instance and Fade, and its State
 * property, all forward to Fader.Instance, so it holds no fading logic of its own. The delay,
 * speed and depth fields are stored but never read in this class.
 */
using System;
using ScreenFaderComponents.Enumerators;
using ScreenFaderComponents.Actions;

/// <summary>
/// Fader class used as singleton
/// </summary>
[Obsolete("This class is obsolete, please use 'Fader' class instead of 'ScreenFaderBase'")]
public sealed class ScreenFaderBase : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Delay (in seconds) between fading 'On' state and fading 'Fading'
    /// </summary>
    [Obsolete("This class is obsolete, please use 'Fader' class instead of 'ScreenFaderBase'")]
    public float fadeInDelay;

    /// <summary>
    /// Delay (in seconds) between fading 'Off' state and fading 'Fading'
    /// </summary>
    [Obsolete("This class is obsolete, please use 'Fader' class instead of 'ScreenFaderBase'")]
    public float fadeOutDelay;

    /// <summary>
    /// Speed of fading color
    /// </summary>
    [Obsolete("This class is obsolete, please use 'Fader' class instead of 'ScreenFaderBase'")]
    public float fadeSpeed = 1.0f; // speed of fading color

    /// <summary>
    /// Depth of GUI
    /// </summary>
    [Obsolete("This class is obsolete, please use 'Fader' class instead of 'ScreenFaderBase'")]
    public int GUIdepth=-2;


    [Obsolete("This class is obsolete, please use 'Fader' class instead of 'ScreenFaderBase'")]
    public static IFader Instance
    {
        // Fader.Instance is read again on every access, so this always returns whatever that
        // property currently yields.
        get { return Fader.Instance; }
    }


    [Obsolete("This class is obsolete, please use 'Fader' class instead of 'ScreenFaderBase'")]
    public static void Fade(FadeDirection state)
    {
        // The fade is handed straight to the shared fader, and nothing is recorded on this
        // component.
        Fader.Instance.Fade(state);
    }

    [Obsolete("This class is obsolete, please use 'Fader' class instead of 'ScreenFaderBase'")]
    public FadeState State
    {
        // State is an instance property even though it only reads the shared fader, so a caller
        // needs a ScreenFaderBase reference to reach it.
        get { return Fader.Instance.State; }
    }
}
