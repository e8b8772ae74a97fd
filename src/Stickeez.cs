/*
 * Keeps two inspector-configured character rosters and saves their lock state in PlayerPrefs.
 * Start picks the roster from Game.Manager.SeriesType: "series1" selects Series1 and any other
 * value selects Series2. Game.Manager must therefore exist by then. Each entry's key is its enum
 * name plus "_islock"; 0 means locked and any other value unlocked. ResetStikeezValue sets the
 * current roster's existing keys back to 0.
 */
using UnityEngine;

public class Stickeez : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake. Manager returns null until then.
	/// </summary>
	private static Stickeez instance = null;

	[System.Serializable]
	public class SeriesOneProperties
	{
		public string RealName;
		public bool isUsed;
		public CharListSeries1 name;
		public string desc;
		public string playerprefabname;
		public int price;
		/// <summary>
		/// Entries start locked unless the inspector sets otherwise.
		/// </summary>
		public bool islock = true; 
	}

	[System.Serializable]
	public enum CharListSeries1
	{
		moody,
		snaky,
		franky, 
		chompy,
		puffpuff,
		cheezz,
		orby,
		igor,
		loggy,
		sharky,
		gloogloo,
		guinny,
		dolfy,
		fido,
		puffy,
		kittie,
		bunny,
		papsy,
		cow,
		piggy,
		ely,
		giryjoe,
		hiphip,
		froggy,
	}

	[System.Serializable]
	public class SeriesTwoProperties
	{
		public string RealName;
		public bool isUsed;
		public CharListSeries2 name;
		public string desc;
		public string playerprefabname;
		public int price;
		public bool islock = true; 
	}

	[System.Serializable]
	public enum CharListSeries2
	{
		Anguz, 
		Babeloos, 
		Bongo,
		Botoro,
		Bud,
		Chax,
		Choppy,
		Crossy,
		Evy,
		Frouz,	
		Glovy,
		Goash,
		Klaun,
		Nonu,
		Noose,
		Peppix,
		RobPlant,
		Sal,
		Smily,
		Teethy,
		Toopee,
		Triple,
		Yello,
		Zipmow,	
	}
	
	/// <summary>
	/// Only the array matching Game.Manager.SeriesType is read or written by this class.
	/// </summary>
	public SeriesOneProperties[] Series1; 
	public SeriesTwoProperties[] Series2; 

	void Awake ()
	{
		instance = this;		
	} 
 
	void Start () {
		SetStikeezValue();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static Stickeez Manager
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// The loop begins at index 2, so the first two entries of each roster keep their inspector
	/// lock state. Concatenating the enum gives its member name, so the entry named moody uses
	/// "moody_islock". A missing key is written as 0, so that entry comes out locked.
	/// </summary>
	void SetStikeezValue()
	{
		if(Game.Manager.SeriesType == "series1"){
			for(int i = 2; i < Series1.Length; i++)
			{
				if(PlayerPrefs.HasKey(Series1[i].name + "_islock"))
				{
					if(PlayerPrefs.GetInt(Series1[i].name + "_islock") == 0)
					{
						Series1[i].islock = true;
					}
					else
					{
						Series1[i].islock = false;
					}
				}
				else
				{
					PlayerPrefs.SetInt(Series1[i].name + "_islock",0);
					if(PlayerPrefs.GetInt(Series1[i].name + "_islock") == 0)
					{
						Series1[i].islock = true;
					}
					else
					{
						Series1[i].islock = false;
					}
				}
			}
		}
		else
		{
			for(int i = 2; i < Series2.Length; i++)
			{
				if(PlayerPrefs.HasKey(Series2[i].name + "_islock"))
				{
					if(PlayerPrefs.GetInt(Series2[i].name + "_islock") == 0)
					{
						Series2[i].islock = true;
					}
					else
					{
						Series2[i].islock = false;
					}
				}
				else
				{
					PlayerPrefs.SetInt(Series2[i].name + "_islock",0);
					if(PlayerPrefs.GetInt(Series2[i].name + "_islock") == 0)
					{
						Series2[i].islock = true;
					}
					else
					{
						Series2[i].islock = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only keys that already exist are reset to 0, which locks those entries from index 2 on.
	/// Entries with no saved key keep their current islock.
	/// </summary>
	public void ResetStikeezValue()
	{
		if(Game.Manager.SeriesType == "series1"){
			for(int i = 2; i < Series1.Length; i++)
			{
				if(PlayerPrefs.HasKey(Series1[i].name + "_islock"))
				{
					PlayerPrefs.SetInt(Series1[i].name + "_islock", 0);
					if(PlayerPrefs.GetInt(Series1[i].name + "_islock") == 0)
					{
						Series1[i].islock = true;
					}
					else
					{
						Series1[i].islock = false;
					}
				}
			}
		}
		else
		{
			for(int i = 2; i < Series2.Length; i++)
			{
				if(PlayerPrefs.HasKey(Series2[i].name + "_islock"))
				{
					PlayerPrefs.SetInt(Series2[i].name + "_islock", 0);
					if(PlayerPrefs.GetInt(Series2[i].name + "_islock") == 0)
					{
						Series2[i].islock = true;
					}
					else
					{
						Series2[i].islock = false;
					}
				}
			}
		}
	}
}
