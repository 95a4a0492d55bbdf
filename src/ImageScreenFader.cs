/*
 * Screen fader whose overlay is the image assigned in the inspector, which Init puts into the
 * inherited colorTexture field.
 */
using ScreenFaderComponents.Actions;
using ScreenFaderComponents.Enumerators;
using UnityEngine;

/// <summary>
/// Simple static texture screen fader
/// </summary>
internal class ImageScreenFader : DefaultScreenFader
{
    public Texture image;

    protected override void Init()
    {
        colorTexture = image;
        last_fadeColor = fadeColor; // to avoid redrawing texture each draw call for colorTexture
    }
}
