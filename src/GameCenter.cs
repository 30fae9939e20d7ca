/*
 * Names two leaderboards and reports a score to one, logging whether Social accepted it.
 */
using UnityEngine;

public class GameCenter
{
	public string leaderboardID = "best_score";
	
	public string leaderboardID2 = "best_level";
	
	public void ReportScore(long score, string leaderboardID){
		Social.ReportScore(score, leaderboardID, success => {
			Debug.Log(success ? "成绩已提交：" + score : "成绩提交失败");
		});
	}
}
