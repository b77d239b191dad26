// Stand-in for the Unity engine's static services (Time, Input, Application, PlayerPrefs, Screen,
// Debug, SystemInfo, QualitySettings, JsonUtility), their enums and the inspector attributes.
// PlayerPrefs are kept in a file under Application.persistentDataPath, so that what one run saves
// the next run loads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class Time
	{
		static float deltaTimeValue;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// This value advances only when a frame begins, so it stays the same throughout a frame,
		/// whereas Unity's realtimeSinceStartup reads the real clock at each call.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime
		{
			get { return UnityHost.inFixedUpdate ? fixedDeltaTime : deltaTimeValue; }
		}

		internal static void Reset()
		{
			time = unscaledTime = unscaledDeltaTime = deltaTimeValue = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}

		internal static void BeginFrame(float delta)
		{
			unscaledDeltaTime = delta;
			unscaledTime += delta;
			deltaTimeValue = delta * timeScale;
			time += deltaTimeValue;
			frameCount++;
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return UnityHost.pointer; } }
		public static int touchCount { get { return UnityHost.Touches.Count; } }

		public static Touch GetTouch(int index)
		{
			return new Touch { position = UnityHost.Touches[index] };
		}

		public static bool GetKeyDown(KeyCode key) { return UnityHost.keysDown.Contains(key); }
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
		Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application
	{
		static string dataPath;
		public static string persistentDataPath { get { return dataPath; } }
		public static string productName { get { return UnityHost.ProductName; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static void Reset(string path)
		{
			dataPath = path ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), UnityHost.ProductName);
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>
		/// The URL is only recorded, not opened as Unity would open it.
		/// </summary>
		public static void OpenURL(string url) { UnityHost.OpenedURLs.Add(url); }

		/// <summary>
		/// This only sets a flag, while Unity's Quit shuts down a built player.
		/// </summary>
		public static void Quit() { UnityHost.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width;
		public static int height;
		public static ScreenOrientation orientation;

		internal static void Reset()
		{
			width = 1280;
			height = 720;
			orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// These are fixed values, while Unity reports the device's actual memory sizes in
		/// megabytes.
		/// </summary>
		public static int graphicsMemorySize { get { return 1024; } }
		public static int systemMemorySize { get { return 4096; } }
	}

	public static class QualitySettings
	{
		static int level = 2;

		public static int GetQualityLevel() { return level; }

		public static void SetQualityLevel(int index) { level = index; }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			if (UnityHost.LogToConsole)
			{
				Console.Error.WriteLine(kind + message);
			}
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
			{
				return;
			}
			JsonObject stored = JsonNode.Parse(File.ReadAllText(FilePath)).AsObject();
			foreach (KeyValuePair<string, JsonNode> pair in stored)
			{
				JsonObject entry = pair.Value.AsObject();
				string type = (string)entry["type"];
				if (type == "int")
				{
					values[pair.Key] = (int)entry["value"];
				}
				else if (type == "float")
				{
					values[pair.Key] = (float)entry["value"];
				}
				else
				{
					values[pair.Key] = (string)entry["value"];
				}
			}
		}

		public static void Save()
		{
			JsonObject stored = new JsonObject();
			foreach (KeyValuePair<string, object> pair in values)
			{
				JsonObject entry = new JsonObject();
				entry["type"] = pair.Value is int ? "int" : (pair.Value is float ? "float" : "string");
				entry["value"] = JsonValue.Create(pair.Value);
				stored[pair.Key] = entry;
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			string written = FilePath + ".new";
			File.WriteAllText(written, stored.ToJsonString());
			File.Move(written, FilePath, true);
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			// Every change is written to disk at once, while Unity keeps changes in memory until
			// Save is called or the application quits.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver
			{
				Modifiers = { OnlySerializedFields }
			}
		};

		// Unity serializes the public fields and the [SerializeField] ones, not properties.
		static void OnlySerializedFields(System.Text.Json.Serialization.Metadata.JsonTypeInfo info)
		{
			if (info.Kind != System.Text.Json.Serialization.Metadata.JsonTypeInfoKind.Object)
			{
				return;
			}
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				if (!(info.Properties[i].AttributeProvider is FieldInfo))
				{
					info.Properties.RemoveAt(i);
				}
			}
			foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				if (field.IsDefined(typeof(SerializeField), false))
				{
					System.Text.Json.Serialization.Metadata.JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
					FieldInfo captured = field;
					property.Get = o => captured.GetValue(o);
					property.Set = (o, v) => captured.SetValue(o, v);
					info.Properties.Add(property);
				}
			}
		}

		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }

		/// <summary>
		/// prettyPrint is ignored, so the output is always compact, unlike Unity, which indents it
		/// when the argument is true.
		/// </summary>
		public static string ToJson(object obj, bool prettyPrint) { return ToJson(obj); }

		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }

		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class PropertyAttribute : Attribute { }

	public sealed class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header) { this.header = header; }
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	// Android's Java bridge on a machine without Android: every call answers an empty value.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		internal AndroidJavaObject() { }

		static ReturnType Empty<ReturnType>()
		{
			if (typeof(ReturnType) == typeof(string))
			{
				return (ReturnType)(object)string.Empty;
			}
			if (typeof(ReturnType) == typeof(AndroidJavaObject))
			{
				return (ReturnType)(object)new AndroidJavaObject();
			}
			return default(ReturnType);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Empty<ReturnType>(); }
		public void Call(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Empty<ReturnType>(); }
		public void CallStatic(string methodName, params object[] args) { }
		public FieldType GetStatic<FieldType>(string fieldName) { return Empty<FieldType>(); }
		public FieldType Get<FieldType>(string fieldName) { return Empty<FieldType>(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
