// Stand-in for the Unity engine (UnityEngine): Application, Time and Resources. The host (Host.cs) registers the
// scene builders and the prefabs that Unity would load from the game's scenes and Resources folder.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static bool isQuitting { get; internal set; }

		public static void Quit() { isQuitting = true; }

		// Destroys every object that DontDestroyOnLoad did not keep, then builds scene n as the host registered it.
		public static void LoadLevel(int index)
		{
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.destroyed && !go.transform.root.gameObject.kept) go.DestroyNow();
			loadedLevel = index;
			Action build;
			if (Host.scenes.TryGetValue(index, out build)) build();
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentCulture;
				while (!culture.IsNeutralCulture && culture.Parent != culture && culture.Parent.Name != "") culture = culture.Parent;
				string language = culture.EnglishName.Split(' ', '(')[0];
				SystemLanguage found;
				return Enum.TryParse(language, out found) ? found : SystemLanguage.Unknown;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			return assets.TryGetValue(path, out found) && found && systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}
	}
}
