/*
 * Keeps one persistent localization manager that hands out localized text, fonts and sprite names,
 * choosing the starting language from the Android device locale. Manager finds an existing
 * instance, or instantiates a prefab from Resources if there is none. Awake registers the first
 * instance and caches Localization.instance, which every lookup goes through. SetLanguage and
 * ReloadLanguage raise UpdateLanguage so that subscribers can refresh their text.
 */
using UnityEngine;
using System.Collections;

public class Language : MonoBehaviour 
{

	public static Language manager;
	Localization loc;
	public static Language Manager
	{
		get
		{
			if(manager == null)
			{
				manager = (Language)FindObjectOfType(typeof(Language));
				if(manager == null)
				{
					manager = ((GameObject)Instantiate(Resources.Load("System/LanguageManager", typeof(GameObject)))).GetComponent<Language>();
					manager.gameObject.name = "LanguageManager";
				}
			} 
			return manager;
		}
	}
	
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		
		if(manager == null)
		{
			manager = this;
		}
		
		loc = Localization.instance;
	}

	/// <summary>
	/// Reads the locale, waits 0.3 s, then sets the language. Codes are compared exactly, so any
	/// code not listed, including the "Error" result, leaves English. For example, "de" yields
	/// "German".
	/// </summary>
	IEnumerator Start () 
	{
		string mysystemlanguage  = GetAndroidSettings("language");
		yield return new WaitForSeconds(0.3f);
		string defaultlanguage = "English";
		if(mysystemlanguage == "pl")
		{
			defaultlanguage = "Polish";
		}
		if(mysystemlanguage == "sk")
		{
			defaultlanguage = "Slovak";
		}
		if(mysystemlanguage == "pt")
		{
			defaultlanguage = "Portuguese";
		}
		if(mysystemlanguage == "hr")
		{
			defaultlanguage = "SerboCroatian";
		}
		if(mysystemlanguage == "fr")
		{
			defaultlanguage = "French";
		}
		if(mysystemlanguage == "sl")
		{
			defaultlanguage = "Slovenian";
		}
		if(mysystemlanguage == "sv")
		{
			defaultlanguage = "Swedish";
		}
		if(mysystemlanguage == "hu")
		{
			defaultlanguage = "Hungarian";
		}
		if(mysystemlanguage == "it")
		{
			defaultlanguage = "Italian";
		}
		if(mysystemlanguage == "tr")
		{
			defaultlanguage = "Turkish";
		}
		if(mysystemlanguage == "bg")
		{
			defaultlanguage = "Bulgarian";
		}
		if(mysystemlanguage == "ro")
		{
			defaultlanguage = "Romanian";
		}
		if(mysystemlanguage == "el")
		{
			defaultlanguage = "Greek";
		}
		if(mysystemlanguage == "cs")
		{
			defaultlanguage = "Czech";
		}
		if(mysystemlanguage == "da")
		{
			defaultlanguage = "Danish";
		}
		if(mysystemlanguage == "es")
		{
			defaultlanguage = "Spanish";
		}
		if(mysystemlanguage == "lv")
		{
			defaultlanguage = "Latvian";
		}
		if(mysystemlanguage == "lt")
		{
			defaultlanguage = "Lithuanian";
		}
		if(mysystemlanguage == "et")
		{
			defaultlanguage = "Estonian";
		}
		if(mysystemlanguage == "uk")
		{
			defaultlanguage = "Ukrainian";
		}
		if(mysystemlanguage == "de")
		{
			defaultlanguage = "German";
		}
		if(mysystemlanguage == "ru")
		{
			defaultlanguage = "Russian";
		}

		loc.currentLanguage = defaultlanguage;
	}


	/// <summary>
	/// The returned text is always upper-cased.
	/// </summary>
	public string Localize(string key)
	{
		return loc.Get(key).ToUpper();
	}
	
	/// <summary>
	/// Does nothing when loc is null. For a UILabel, fontString "none" keeps the current font. An
	/// empty fontString loads the font prefab named by the localized "Fonts" entry, and any other
	/// value is used directly as the name under Fonts/. The label text is then set upper-cased. For
	/// a UISprite, the localized value, not upper-cased, becomes the sprite name.
	/// </summary>
	public void Localize(string key, UIWidget w, string fontString)
	{		
		if(loc != null)
		{
			UILabel gui = w as UILabel;
			UISprite sp = w as UISprite;
			
			if(fontString != "none" && gui != null)
			{
				string temp = string.Empty;
				if(fontString == string.Empty)
				{
					temp = loc.Get("Fonts");
				}
				else
				{
					temp = fontString;				
				}
				GameObject temporaryFont = (GameObject)Resources.Load("Fonts/"+temp, typeof(GameObject));
				gui.font = temporaryFont.GetComponent<UIFont>();
			}
			if(gui != null) gui.text = loc.Get(key).ToUpper();
			if(sp != null)
			{
				sp.spriteName = loc.Get(key);
			} 
			
		}
	}

	/// <summary>
	/// Raises UpdateLanguage without changing the language, so listeners re-apply the current text.
	/// The component's context menu can also call it.
	/// </summary>
	[ContextMenu("ReloadLanguage")]
	public void ReloadLanguage()
	{
		if(UpdateLanguage != null) UpdateLanguage();
	}
		
	public delegate void LanguageChanged();
	public event LanguageChanged UpdateLanguage;
	
	/// <summary>
	/// The language is set before the event is raised, so handlers read the new one.
	/// </summary>
	public void SetLanguage(string lang)
	{ 
		loc.currentLanguage = lang;
		if(UpdateLanguage != null) UpdateLanguage();
	}

	public string getAndroidLanguage
	{
		get
		{
			return GetAndroidSettings("language");
		}
	}
	
	public string getAndroidCountry
	{
		get
		{
			return GetAndroidSettings("country");
		}  
	}

	/// <summary>
	/// Reads the default java.util.Locale. Passing "country" returns its three-letter ISO country
	/// code, and any other value returns the language code. Any exception returns "Error".
	/// </summary>
	public static string GetAndroidSettings(string type)
	{

		try{
			AndroidJavaClass jc = new AndroidJavaClass("java.util.Locale") ;
			AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getDefault");
			string language = jo.Call<string>("getLanguage") ;
			string country = jo.Call<string>("getISO3Country");
			if(type == "country")
			{			
				return country;
			}
			else
			{
				return language;
			}
		}
		catch (System.Exception)
		{
			return "Error";
		}
	}

}
