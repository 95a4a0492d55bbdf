// Stand-in for the Unity engine: Texture, Texture2D holding real pixels (JPG through StbImageWriteSharp, image loading through StbImageSharp), WWW reading file:// URLs, and one stand-in web camera.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		internal int texWidth, texHeight;
		public TextureWrapMode wrapMode;
		public FilterMode filterMode = FilterMode.Bilinear;

		public Texture() { }
		public int width { get { return texWidth; } }
		public int height { get { return texHeight; } }
	}

	/// <summary>Pixels are kept row by row from the bottom row up, as Unity numbers them (y = 0 at the bottom).</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		/// <summary>The blank placeholder Resources.Load makes: 1x1.</summary>
		public Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Allocate(width, height); }

		void Allocate(int w, int h) { texWidth = w; texHeight = h; pixels = new Color[w * h]; }

		int Wrap(int v, int size) { return wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(v, 0, size - 1) : ((v % size) + size) % size; }

		public Color GetPixel(int x, int y) { return pixels[Wrap(y, texHeight) * texWidth + Wrap(x, texWidth)]; }
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < texWidth && y < texHeight) pixels[y * texWidth + x] = color;
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

		/// <summary>No graphics card: the pixels set are already the texture's.</summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		/// <summary>As in Unity, the resized texture's contents are new (blank).</summary>
		public bool Resize(int width, int height) { Allocate(width, height); return true; }

		/// <summary>Nothing is rendered, so the screen is black: the read region becomes opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int y = destY; y < destY + h; y++)
				for (int x = destX; x < destX + w; x++)
					SetPixel(x, y, Color.black);
		}

		public byte[] EncodeToJPG() { return EncodeToJPG(75); }
		public byte[] EncodeToJPG(int quality)
		{
			byte[] rgb = new byte[texWidth * texHeight * 3];
			for (int y = 0; y < texHeight; y++)
				for (int x = 0; x < texWidth; x++)
				{
					Color32 c = pixels[(texHeight - 1 - y) * texWidth + x];
					int i = (y * texWidth + x) * 3;
					rgb[i] = c.r; rgb[i + 1] = c.g; rgb[i + 2] = c.b;
				}
			using (MemoryStream ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(rgb, texWidth, texHeight, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, quality);
				return ms.ToArray();
			}
		}

		/// <summary>Decodes a JPG or PNG into this texture, which takes the image's size; false when the data is no image.</summary>
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Allocate(img.Width, img.Height);
			for (int y = 0; y < texHeight; y++)
				for (int x = 0; x < texWidth; x++)
				{
					int i = (y * texWidth + x) * 4;
					pixels[(texHeight - 1 - y) * texWidth + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
				}
			return true;
		}
	}

	/// <summary>Reads file:// URLs from disk, done from the next frame on, as a read in the background; any other URL ends with
	/// an error (there is no network access).</summary>
	public class WWW : IEngineWait
	{
		public readonly string url;
		byte[] data = new byte[0];
		string errorText;
		readonly int doneFrame = Time.frameCount + 1;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = url.Substring("file://".Length);
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else errorText = "Couldn't open file " + path;
			}
			else errorText = "Only file:// URLs can be read here: " + url;
		}

		public bool isDone { get { return Time.frameCount >= doneFrame; } }
		public float progress { get { return 1f; } }
		public string error { get { return errorText; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(data); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(data); }
		/// <summary>Lets go of what was read.</summary>
		public void Dispose() { data = new byte[0]; }

		bool IEngineWait.KeepWaiting { get { return !isDone; } }
	}

	public struct WebCamDevice
	{
		readonly string deviceName;
		readonly bool frontFacing;
		internal WebCamDevice(string name, bool isFrontFacing) { deviceName = name; frontFacing = isFrontFacing; }
		public string name { get { return deviceName; } }
		public bool isFrontFacing { get { return frontFacing; } }
	}

	/// <summary>The one stand-in camera, "Front Camera": a 640x480 grey picture while playing.</summary>
	public class WebCamTexture : Texture
	{
		public string deviceName;
		bool playing;

		public WebCamTexture() : this("", 640, 480, 30) { }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName;
			texWidth = 640;
			texHeight = 480;
		}

		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice("Front Camera", true) }; } }

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }

		public Color[] GetPixels()
		{
			Color[] c = new Color[texWidth * texHeight];
			for (int i = 0; i < c.Length; i++) c[i] = Color.gray;
			return c;
		}
	}
}
