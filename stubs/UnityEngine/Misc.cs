// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, Input, KeyCode, SystemLanguage, attributes, Debug, AndroidJavaClass/Object, Handheld, Social, LayerMask, Gizmos (SendMessageOptions is in Core.cs). Plain: in memory, draws nothing.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Saved preferences, kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetInt(string key, int value) { prefs[key] = value; }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
		public static void SetString(string key, string value) { prefs[key] = value; }

		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Input
	{
		static readonly List<KeyCode> queued = new List<KeyCode>();
		static readonly List<KeyCode> down = new List<KeyCode>();

		/// <summary>True during the frame after the host pressed the key.</summary>
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>The pointer's position in screen pixels, set by the host.</summary>
		public static Vector3 mousePosition { get; internal set; }

		// ---- host's part ----

		/// <summary>Host's part: the key goes down at the start of the next frame.</summary>
		internal static void PressKey(KeyCode key) { queued.Add(key); }

		/// <summary>Called by the frame loop at the start of each frame: queued keys become "down this frame".</summary>
		internal static void NextFrame()
		{
			down.Clear();
			down.AddRange(queued);
			queued.Clear();
		}

		/// <summary>Host's part: forgets pressed and queued keys and the pointer.</summary>
		internal static void Reset()
		{
			down.Clear();
			queued.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		Unknown = 40,
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string name) { menuItem = name; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	/// <summary>Writes to the console.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>
	/// A Java object as seen through JNI. Only java.util.Locale is known, answered from the current
	/// culture; anything else throws, as it does off a device.
	/// </summary>
	public class AndroidJavaObject
	{
		internal readonly string className;
		internal CultureInfo locale;

		public AndroidJavaObject(string className, params object[] args)
		{
			if (className != "java.util.Locale") throw new Exception("AndroidJavaObject: no Java class " + className + " off a device");
			this.className = className;
			locale = CultureInfo.CurrentCulture;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			object result;
			if (locale != null && methodName == "getLanguage" && !string.IsNullOrEmpty(locale.Name))
				result = locale.TwoLetterISOLanguageName;
			else if (locale != null && methodName == "getISO3Country" && !locale.IsNeutralCulture && !string.IsNullOrEmpty(locale.Name))
				result = new RegionInfo(locale.Name).ThreeLetterISORegionName;
			else
				throw new Exception("AndroidJavaObject: " + className + "." + methodName + " is not available off a device");
			return (T)result;
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getDefault" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.util.Locale");
			throw new Exception("AndroidJavaObject: " + className + "." + methodName + " is not available off a device");
		}
	}

	/// <summary>A Java class, for its static methods.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			locale = null;
		}
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3,
	}

	public static class Handheld
	{
		/// <summary>Plays nothing and returns at once.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			return true;
		}
	}

	public static class Social
	{
		/// <summary>No player is signed in: the callback gets false.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}

	public struct LayerMask
	{
		int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.mask = i; return m; }
	}

	/// <summary>Draws nothing; the host and tests can read the last wire cube asked for.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;

		// ---- host's part ----
		public static Vector3 lastWireCubeCenter;
		public static Vector3 lastWireCubeSize;

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
			lastWireCubeCenter = center;
			lastWireCubeSize = size;
		}
	}
}
