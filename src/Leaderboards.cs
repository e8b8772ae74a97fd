using UnityEngine;
using System.Collections;

/// <summary>
/// Reports scores to the game's leaderboard through Unity's Social API.
/// </summary>
public static class Leaderboards 
{
	public const string pointsBoard = "leaderboard_points";
	
	public static void ReportScore(long score)
	{
		Social.ReportScore(score, pointsBoard, ScoreReported);
	}
	
	private static void ScoreReported(bool success)
	{
		if (!success)
			Debug.Log("Leaderboards: score not reported (no player signed in)");
	}
}
