// Stand-in for the Screen Fader asset's core: the default fader, drawing a full-screen texture of fadeColor while the screen is covered.
using UnityEngine;

public class DefaultScreenFader : Fader
{
	public Color fadeColor = Color.black;
	/// <summary>The texture drawn over the screen; Init makes a one-pixel texture of fadeColor.</summary>
	protected Texture colorTexture;
	/// <summary>The colour the one-pixel texture holds now; the texture is redrawn when fadeColor differs from it.</summary>
	protected Color last_fadeColor;
	bool initialized;

	protected virtual void Init()
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.SetPixel(0, 0, fadeColor);
		texture.Apply();
		colorTexture = texture;
		last_fadeColor = fadeColor;
	}

	void OnGUI()
	{
		if (!initialized)
		{
			initialized = true;
			Init();
		}
		if (fadeColor != last_fadeColor && colorTexture is Texture2D)
		{
			((Texture2D)colorTexture).SetPixel(0, 0, fadeColor);
			((Texture2D)colorTexture).Apply();
			last_fadeColor = fadeColor;
		}
		if (alpha > 0f && colorTexture != null)
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), colorTexture);
	}
}
