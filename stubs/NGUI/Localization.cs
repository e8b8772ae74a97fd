// Stand-in for NGUI (Localization): plain; looks up text by key in the language files that the game ships in its
// Resources folder beside the game assembly (Resources/<language>.txt, lines `key = value`).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	// The language used until one is set, so text asked for at start-up is already in it.
	public string startingLanguage = "English";

	string mLanguage;
	Dictionary<string, string> mText = new Dictionary<string, string>();

	// The Localization in the scene; if there is none, one is made on a new "Localization" object that is kept
	// across scene loads.
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = (Localization)FindObjectOfType(typeof(Localization));
				if (mInstance == null)
				{
					GameObject go = new GameObject("Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null) mInstance = this;
	}

	// Setting it loads that language's file; a language without a file has no text, so Get gives the keys back.
	public string currentLanguage
	{
		get
		{
			if (mLanguage == null) currentLanguage = startingLanguage;
			return mLanguage;
		}
		set
		{
			mLanguage = value ?? "";
			mText = Load(mLanguage);
		}
	}

	// The text for key in the current language, or the key itself when there is none.
	public string Get(string key)
	{
		if (mLanguage == null) currentLanguage = startingLanguage;
		string value;
		if (key != null && mText.TryGetValue(key, out value)) return value;
		return key;
	}

	static Dictionary<string, string> Load(string language)
	{
		Dictionary<string, string> text = new Dictionary<string, string>();
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", language + ".txt");
		if (language.Length == 0 || !File.Exists(path)) return text;
		foreach (string line in File.ReadAllLines(path))
		{
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length > 0) text[key] = line.Substring(eq + 1).Trim();
		}
		return text;
	}
}
