/*
 * Each public method lays its arguments out as alternating name and value strings, turning counts
 * into text with ToString, and passes them to Log. Log pairs them into a dictionary and hands it,
 * with the event name, to Analytics.LogEvent. No state is kept between calls, so the methods can
 * be called in any order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's analytics events: each method logs one event, named after the method, with its
/// arguments as named parameters.
/// </summary>
public static class FlurryList 
{
	public static void KoinzSpent(string language, int totalKoinzSpent)
	{
		Log("KoinzSpent", "language", language, "totalKoinzSpent", totalKoinzSpent.ToString());
	}
	
	public static void TimesDiedInLevel(string zone, string level)
	{
		Log("TimesDiedInLevel", "zone", zone, "level", level);
	}
	
	public static void StickeezUsed(string stickee, string zone, string level)
	{
		Log("StickeezUsed", "stickee", stickee, "zone", zone, "level", level);
	}
	
	public static void TimeLevelStarted(string zone, string level)
	{
		Log("TimeLevelStarted", "zone", zone, "level", level);
	}
	
	public static void TimesLevelIsPlayed(string zone, string level)
	{
		Log("TimesLevelIsPlayed", "zone", zone, "level", level);
	}
	
	public static void TimeLevelQuit(string zone, string level)
	{
		Log("TimeLevelQuit", "zone", zone, "level", level);
	}
	
	public static void TimesLevelIsRestarted(string zone, string level)
	{
		Log("TimesLevelIsRestarted", "zone", zone, "level", level);
	}
	
	public static void TimesRespawnedInLevel(string zone, string level)
	{
		Log("TimesRespawnedInLevel", "zone", zone, "level", level);
	}
	
	public static void TimeLevelCompleted(string language, string zone, string level)
	{
		Log("TimeLevelCompleted", "language", language, "zone", zone, "level", level);
	}
	
	public static void KoinzObtainedAtEnd(string koinz, string zone, string level)
	{
		Log("KoinzObtainedAtEnd", "koinz", koinz, "zone", zone, "level", level);
	}
	
	public static void StarsCollected(string language, string zone, string level, int stars)
	{
		Log("StarsCollected", "language", language, "zone", zone, "level", level, "stars", stars.ToString());
	}
	
	// star is "Goo", "Moves" or "Time"; result is "Achieved" or "None".
	public static void SpecificStarsCollected(string language, string zone, string level, string star, string result)
	{
		Log("SpecificStarsCollected", "language", language, "zone", zone, "level", level, "star", star, "result", result);
	}
	
	public static void ItemPurchased(string language, string item)
	{
		Log("ItemPurchased", "language", language, "item", item);
	}
	
	public static void ItemUsed(string zone, string level, string language, string item)
	{
		Log("ItemUsed", "zone", zone, "level", level, "language", language, "item", item);
	}
	
	// namesAndValues: name, value, name, value...
	private static void Log(string eventName, params string[] namesAndValues)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Steps two at a time, so with an odd count the last name has no value and is dropped:
		// ("zone", "Beach", "level") gives one entry, zone = Beach.
		for (int i=0;i+1<namesAndValues.Length;i+=2)
			parameters[namesAndValues[i]] = namesAndValues[i+1];
		
		// With no pairs at all, the event is still passed on, with an empty dictionary.
		Analytics.LogEvent(eventName, parameters);
	}
}
