/*
 * Holds the per-level data for every zone, set in the inspector, and syncs its progress fields
 * with PlayerPrefs. Start loads saved score, best time, stars, star flags, unlock and
 * tutorial-read state into the level entries. Any key that does not exist yet is written as 0
 * first. ResetLevelValues zeroes those saved values again. The first two Beach levels are unlocked
 * on both load and reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : MonoBehaviour {

	/// <summary>
	/// Set in Awake. Manager returns null until a Level has woken, and the last Level to wake
	/// replaces any earlier one.
	/// </summary>
	private static Level instance = null;

	[System.Serializable]
	public class Zones
	{
		public Levels[] zones;
	}

	[System.Serializable]
	public class Levels
	{
		public string zoneName;
		public contents[] level;
	}

	[System.Serializable]
	public class contents
	{
		public string levelName;
		public int sceneNum;
		public float scanDuration;
		public int highscore;   
		public int earnpoints;   
		public int earnkoinz;
		public int besttime;
		public int maxgoo;
		public int maxmoves;
		public float mintimer;
		public int totalStars = 0;
		public bool StarGoo;
		public bool StarMoves;
		public bool StarTimer;
		public bool isUnlock;
		public bool isTutorials;
		public bool isReadTutorials;
		public int pageLimit;
		public int chapter;
		public string[] content;
		public string title = "title";
	}

	public Zones properties;

	[System.Serializable]
	public class player
	{ 
		public string Zone;
		public string levelName;
		public int  Scenenum; 
		public string title;
		public float scanDuration;
		public bool isTutorials;
		public bool isReadTutorials;
		public int highscore;
		public int earnpoints;
		public int earnkoinz;
		public int besttime;
		public int goos;
		public int moves;
		public int timer;
		public int maxgoo;
		public int maxmoves;
		public float mintimer;
		public int totalStars;
		public bool StarGoo;
		 public  bool StarMoves;
		 public  bool StarTimer; 
		public int pageLimit;
		public int chapter; 
		public List<string> content = new List<string>();

	}

	public player Player;

	/// <summary>
	/// Registers the instance in Awake, before Start methods run, so other scripts can use Manager
	/// from their own Start.
	/// </summary>
	void Awake ()
	{
		instance = this;

	}

	// Use this for initialization
	void Start () {
		SetLevelVaues();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public static Level Manager
	{ 
		get{ 
			return instance;
		}
	}


	/// <summary>
	/// Each level's keys share a prefix of zone name plus level name. For zone "Beach" and level
	/// "3", the keys are "Beach3_highscore", "Beach3_besttime", "Beach3_countstars" and so on. The
	/// names are joined with no separator, so each zone and level pair must form a distinct prefix.
	/// Each missing key is created with 0 and then read back, so the field ends up 0.
	/// </summary>
	void SetLevelVaues()
	{
		for(int i = 0; i < properties.zones.Length; i++)
		{
			for(int j = 0; j < properties.zones[i].level.Length; j++)
			{
				string temp = properties.zones[i].zoneName+properties.zones[i].level[j].levelName;
				if(PlayerPrefs.HasKey(temp+"_highscore"))
				{
					properties.zones[i].level[j].highscore = PlayerPrefs.GetInt(temp+"_highscore");
				}
				else
				{
					PlayerPrefs.SetInt(temp+"_highscore", 0);
					properties.zones[i].level[j].highscore = PlayerPrefs.GetInt(temp+"_highscore");
				}
				if(PlayerPrefs.HasKey(temp+"_besttime"))
				{
					properties.zones[i].level[j].besttime = PlayerPrefs.GetInt(temp+"_besttime");
				}
				else
				{
					PlayerPrefs.SetInt(temp+"_besttime", 0);
					properties.zones[i].level[j].besttime = PlayerPrefs.GetInt(temp+"_besttime");
				}
				if(PlayerPrefs.HasKey(temp+"_countstars"))
				{
					properties.zones[i].level[j].totalStars = PlayerPrefs.GetInt(temp+"_countstars");
				}
				else
				{
					PlayerPrefs.SetInt(temp+"_countstars", 0);
					properties.zones[i].level[j].totalStars = PlayerPrefs.GetInt(temp+"_countstars");
				}
				if(PlayerPrefs.HasKey(temp+"_stargoo"))
				{
					// Booleans are stored as ints: only 1 reads as true, and any other value reads
					// as false.
					properties.zones[i].level[j].StarGoo = PlayerPrefs.GetInt(temp+"_stargoo") == 1?true:false;;
				}
				else
				{
					PlayerPrefs.SetInt(temp+"_stargoo", 0);
					properties.zones[i].level[j].StarGoo = PlayerPrefs.GetInt(temp+"_stargoo") == 1?true:false;;
				}
				if(PlayerPrefs.HasKey(temp+"_starmoves"))
				{
					properties.zones[i].level[j].StarMoves = PlayerPrefs.GetInt(temp+"_starmoves") == 1?true:false;
				}
				else
				{
					PlayerPrefs.SetInt(temp+"_starmoves", 0);
					properties.zones[i].level[j].StarMoves = PlayerPrefs.GetInt(temp+"_starmoves") == 1?true:false;
				}
				if(PlayerPrefs.HasKey(temp+"_startimer"))
				{
					properties.zones[i].level[j].StarTimer = PlayerPrefs.GetInt(temp+"_startimer") == 1?true:false;;
				}
				else
				{
					PlayerPrefs.SetInt(temp+"_startimer", 0);
					properties.zones[i].level[j].StarTimer = PlayerPrefs.GetInt(temp+"_startimer") == 1?true:false;
				}
				if(PlayerPrefs.HasKey(temp+"_isunlock"))
				{
					properties.zones[i].level[j].isUnlock= PlayerPrefs.GetInt(temp+"_isunlock") ==1?true:false;
				}
				else
				{
					PlayerPrefs.SetInt(temp+"_isunlock", 0);
					properties.zones[i].level[j].isUnlock= PlayerPrefs.GetInt(temp+"_isunlock") ==1?true:false;
				}
				// Beach levels named "1" and "2" are forced unlocked on every load, overriding a
				// saved 0.
				if(properties.zones[i].zoneName == "Beach")
				{
					if(properties.zones[i].level[j].levelName == "1" || properties.zones[i].level[j].levelName == "2")
					{
						PlayerPrefs.SetInt(temp+"_isunlock", 1);
						properties.zones[i].level[j].isUnlock= PlayerPrefs.GetInt(temp+"_isunlock") ==1?true:false;
					}
				}

				// Read state is loaded only for levels marked as tutorials. Other levels keep
				// their inspector value.
				if(properties.zones[i].level[j].isTutorials)
				{
					if(PlayerPrefs.HasKey(temp+"_isreadtutorials"))
					{ 
						properties.zones[i].level[j].isReadTutorials = PlayerPrefs.GetInt(temp+"_isreadtutorials") == 1?true:false;
					}
					else
					{
						PlayerPrefs.SetInt(temp+"_isreadtutorials", 0);
						properties.zones[i].level[j].isReadTutorials = PlayerPrefs.GetInt(temp+"_isreadtutorials") == 1?true:false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike loading, only keys that already exist are touched: each is set to 0 and copied into
	/// its field. Beach levels "1" and "2" are then unlocked again, so a reset leaves them
	/// playable.
	/// </summary>
	public void ResetLevelValues()
	{		
		for(int i = 0; i < properties.zones.Length; i++)
		{
			for(int j = 0; j < properties.zones[i].level.Length; j++)
			{
				string temp = properties.zones[i].zoneName+properties.zones[i].level[j].levelName;
				if(PlayerPrefs.HasKey(temp+"_highscore"))
				{
					PlayerPrefs.SetInt(temp+"_highscore", 0);
					properties.zones[i].level[j].highscore = PlayerPrefs.GetInt(temp+"_highscore");
				}

				if(PlayerPrefs.HasKey(temp+"_besttime"))
				{
					PlayerPrefs.SetInt(temp+"_besttime", 0);
					properties.zones[i].level[j].besttime = PlayerPrefs.GetInt(temp+"_besttime");
				}

				if(PlayerPrefs.HasKey(temp+"_countstars"))
				{
					PlayerPrefs.SetInt(temp+"_countstars", 0);
					properties.zones[i].level[j].totalStars = PlayerPrefs.GetInt(temp+"_countstars");
				}

				if(PlayerPrefs.HasKey(temp+"_stargoo"))
				{
					PlayerPrefs.SetInt(temp+"_stargoo", 0);
					properties.zones[i].level[j].StarGoo = PlayerPrefs.GetInt(temp+"_stargoo") == 1?true:false;;
				}

				if(PlayerPrefs.HasKey(temp+"_starmoves"))
				{
					PlayerPrefs.SetInt(temp+"_starmoves", 0);
					properties.zones[i].level[j].StarMoves = PlayerPrefs.GetInt(temp+"_starmoves") == 1?true:false;
				}

				if(PlayerPrefs.HasKey(temp+"_startimer"))
				{
					PlayerPrefs.SetInt(temp+"_startimer", 0);
					properties.zones[i].level[j].StarTimer = PlayerPrefs.GetInt(temp+"_startimer") == 1?true:false;
				}

				if(PlayerPrefs.HasKey(temp+"_isunlock"))
				{
					PlayerPrefs.SetInt(temp+"_isunlock", 0);
					properties.zones[i].level[j].isUnlock= PlayerPrefs.GetInt(temp+"_isunlock") ==1?true:false;
				}

				if(properties.zones[i].zoneName == "Beach")
				{
					if(properties.zones[i].level[j].levelName == "1" || properties.zones[i].level[j].levelName == "2")
					{
						PlayerPrefs.SetInt(temp+"_isunlock", 1);
						properties.zones[i].level[j].isUnlock= PlayerPrefs.GetInt(temp+"_isunlock") ==1?true:false;
					}
				}

				// The tutorial read key is cleared only for tutorial levels that already have it.
				if(properties.zones[i].level[j].isTutorials)
				{
					if(PlayerPrefs.HasKey(temp+"_isreadtutorials"))
					{
						PlayerPrefs.SetInt(temp+"_isreadtutorials", 0);
						properties.zones[i].level[j].isReadTutorials = PlayerPrefs.GetInt(temp+"_startimer") == 1?true:false;
					}
				}
			}
		}
	}
}
