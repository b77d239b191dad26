// Stand-in for the Unity engine's assets (Sprite, AudioClip, TextAsset, Font, textures) and for
// Resources and WWW. No art is drawn: sprites and clips are blank placeholders. Resources finds
// the text and binary files under the Resources folder beside the program and what the host
// registers; WWW does real requests (http on this machine, file URLs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

	public enum HorizontalWrapMode { Wrap, Overflow }

	public enum VerticalWrapMode { Truncate, Overflow }

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect = new Rect(0f, 0f, 100f, 100f);
		public float pixelsPerUnit = 100f;
		public Vector2 pivot = new Vector2(50f, 50f);

		public Bounds bounds
		{
			// The center stays at zero whatever the pivot, where Unity offsets the bounds by the
			// pivot's place in the rect.
			get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// The pivot is stored as passed to Create, a 0 to 1 fraction of the rect, while
			// Unity's Sprite.pivot reports pixels.
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this("") { }

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }

		internal TextAsset(byte[] data) { this.data = data; }

		public byte[] bytes { get { return data; } }

		public string text
		{
			get
			{
				string value = Encoding.UTF8.GetString(data);
				return value.Length > 0 && value[0] == '\uFEFF' ? value.Substring(1) : value;
			}
		}
	}

	public class Font : Object
	{
		public int lineHeight = 16;
		public int fontSize = 16;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color[Math.Max(0, w * h)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
			{
				pixels[y * width + x] = color;
			}
		}

		public Color GetPixel(int x, int y)
		{
			x = Math.Max(0, Math.Min(width - 1, x));
			y = Math.Max(0, Math.Min(height - 1, y));
			return pixels.Length == 0 ? Color.clear : pixels[y * width + x];
		}

		public void Apply() { }

		// No renderer: what the camera drew is blank.
		public void ReadPixels(Rect source, int destX, int destY) { }

		// Reads the size of a PNG image; its pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			// JPG data, which Unity also loads, gives false here and leaves the size unchanged.
			if (data == null || data.Length < 24 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
			{
				return false;
			}
			int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			Resize(w, h);
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}

		public bool Create() { return true; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return UnityHost.LoadResource(path, null); }

		public static T Load<T>(string path) where T : Object { return (T)UnityHost.LoadResource(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance) { return UnityHost.LoadResource(path, systemTypeInstance); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object asset in UnityHost.LoadAllResources(path, typeof(T)))
			{
				found.Add((T)asset);
			}
			return found.ToArray();
		}

		public static Object[] LoadAll(string path) { return UnityHost.LoadAllResources(path, typeof(Object)).ToArray(); }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> request;
		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				request = Task.Run(() => File.ReadAllBytes(new Uri(url).LocalPath));
			}
			else
			{
				request = client.GetByteArrayAsync(url);
			}
		}

		// The frame loop runs faster than real time: a request is waited for when it is first asked about.
		public bool isDone
		{
			get
			{
				try
				{
					request.Wait(TimeSpan.FromSeconds(10));
				}
				catch (AggregateException)
				{
				}
				return request.IsCompleted;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }

		/// <summary>
		/// Only 0 or 1, with none of the fractions that Unity's download progress passes through.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		public string error
		{
			get
			{
				if (!isDone || !request.IsFaulted)
				{
					return null;
				}
				Exception e = request.Exception.GetBaseException();
				return string.IsNullOrEmpty(e.Message) ? e.GetType().Name : e.Message;
			}
		}

		public byte[] bytes
		{
			get { return isDone && !request.IsFaulted && !request.IsCanceled ? request.Result : new byte[0]; }
		}

		public string text
		{
			get
			{
				string value = Encoding.UTF8.GetString(bytes);
				return value.Length > 0 && value[0] == '\uFEFF' ? value.Substring(1) : value;
			}
		}

		public Texture2D texture
		{
			get
			{
				Texture2D result = new Texture2D(2, 2);
				result.LoadImage(bytes);
				return result;
			}
		}

		/// <summary>
		/// A request still running goes on, where Unity's Dispose aborts the download.
		/// </summary>
		public void Dispose() { }
	}
}
