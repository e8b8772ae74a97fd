using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent singleton that posts the game's feed stories through Facebook; reached through
/// FacebookSocial.Manager. When the answer comes it sets Game.Manager.isFBlogin and clears
/// Game.Manager.isfbprocessing, so the hud hides its loading panel.
/// </summary>
public class FacebookSocial : MonoBehaviour 
{
	private static FacebookSocial instance = null;
	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public static FacebookSocial Manager
	{ 
		get
		{
			return instance; 
		}
	}
	
	public void ShareScore(string text)
	{
		FeedService.PostStory("Score", text, PostAnswered);
	}
	
	public void StickeezFound(string text)
	{
		FeedService.PostStory("Stickeez found", text, PostAnswered);
	}
	
	private void PostAnswered(bool loggedIn)
	{
		Game.Manager.isFBlogin = loggedIn;
		Game.Manager.isfbprocessing = false;
	}
}
