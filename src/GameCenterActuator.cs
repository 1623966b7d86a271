/*
 * Connects a Unity scene to Google Play Games through Unity's Social API. Start configures and
 * activates the platform, and ShowAchievmentsUI starts sign-in when no user is authenticated. A
 * successful sign-in loads completed achievement ids, then the chips leaderboard, whose callback
 * loads the gold leaderboard, filling both cached scores in turn. MoreChips and MoreGold add to
 * those cached totals and report them. Every log message is captured and drawn on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameCenterActuator:MonoBehaviour
{
	[SerializeField]
	private string _bundleId;

	[SerializeField]
	private string[] _achievmentId;

	private ILeaderboard highScoresBoardChips;
	private ILeaderboard highScoresBoardGold;

	List<string> _earnedIds = new List<string>();

	/// <summary>
	/// Static, so the position in _achievmentId is shared by all instances; only ResetAchievments
	/// sets it back to 0.
	/// </summary>
	static int _achievementIndex=0;
	
	void Start(){
		PlayGamesClientConfiguration clientGPG = new PlayGamesClientConfiguration.Builder().RequireGooglePlus().Build();
		PlayGamesPlatform.InitializeInstance(clientGPG);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate makes Google Play Games the backend for the later Social calls.
		PlayGamesPlatform.Activate();
	}
	
	void Auth(){
		Social.localUser.Authenticate(onProcessAuthentication);
	}
	
	void onProcessAuthentication(bool success){
		Debug.Log("onProcessAuthentication: "+success);
		if (success) {
			Debug.Log("Social.localUser.userName: "+Social.localUser.userName);
			
			// Loading is asynchronous, so _earnedIds can still be empty when the leaderboard loads
			// begin.
			ReloadAchievments();
			
			highScoresBoardChips = Social.CreateLeaderboard();
			highScoresBoardChips.id = "rfpkrchipsbest";
			highScoresBoardChips.LoadScores(onLeaderboardChipsLoadComplete);
		}
	}

	void ReloadAchievments(){
		Social.LoadAchievements(achievements => {
			if(achievements.Length>0){
				Debug.Log("Gettered achievments summ: "+achievements.Length);
				foreach(IAchievement ac in achievements){
					if(ac.completed){
						_earnedIds.Add(ac.id);
					}
				}
			}else{
				Debug.Log("No achievements getted before...");
			}
		});
	}
	
	public void GetNextAchievment(){
		if (Social.localUser.authenticated) {
			// Does nothing for a null list or when every id has been used; the index does not
			// advance.
			if(_achievmentId==null || _achievementIndex>=_achievmentId.Length){
				return;
			}

			bool earned=false;
			foreach(string id in _earnedIds){
				if(id==_achievmentId[_achievementIndex]){
					earned=true;
				}
			}

			if(!earned){
				Social.ReportProgress(_achievmentId[_achievementIndex], 100.0f, result => Debug.Log(result ? "Reported achievement" : "Failed to report achievement"));
			}else{
				Debug.Log("Achievment getted before!");
			}

			// Advances whether the id was reported or skipped as already earned. With three ids,
			// the fourth call returns at the bounds check.
			_achievementIndex++;
		}
	}

	public void ResetAchievments()
	{
		_achievementIndex=0;
	}

	public void ShowAchievmentsUI(){
		if(!Social.localUser.authenticated){
			Auth();
		}else{
			Social.ShowAchievementsUI();
		}
	}

	/// <summary>
	/// Stay 0 if a load fails, so the first MoreChips call would then report 100.
	/// </summary>
	long _scoreChips = 0; 
	long _scoreGold = 0;

	void onLeaderboardChipsLoadComplete(bool success) {
		Debug.Log("onLeaderboardLoadComplete: " + success);
		if(success){
			_scoreChips = highScoresBoardChips.localUserScore.value;
			Debug.Log("Current CHIPS: "+_scoreChips);
		}

		// Runs even when the chips load failed, so the gold load is still attempted.
		highScoresBoardGold = Social.CreateLeaderboard();
		highScoresBoardGold.id = "rfpkrgoldbest";
		highScoresBoardGold.LoadScores(onLeaderboardGoldLoadComplete);
	}

	void onLeaderboardGoldLoadComplete(bool success) {
		Debug.Log("onLeaderboardLoadComplete: " + success);
		if(success){
			_scoreGold = highScoresBoardGold.localUserScore.value;
			Debug.Log("Current GOLD: "+_scoreGold);
		}
	}

	public void MoreGold(){
		if(Social.localUser.authenticated == true){
			// With a loaded gold score of 50, this reports 60.
			_scoreGold+=10;
			Social.ReportScore(_scoreGold, "rfpkrgoldbest", onReportScore);
		}
	}

	public void MoreChips(){
		if(Social.localUser.authenticated == true){
			_scoreChips+=100;
			Social.ReportScore(_scoreChips, "rfpkrchipsbest", onReportScore);
		}
	}

	void onReportScore(bool result) {
		Debug.Log("onReportScore: " + result);
	}

	string myLog;
	Queue myLogQueue = new Queue();
	
	void OnEnable() {
		Application.logMessageReceived += HandleLog;
	}
	
	void OnDisable() {
		Application.logMessageReceived -= HandleLog;
	}
	
	/// <summary>
	/// The queue is never trimmed, so myLog is rebuilt from every entry on each message. Exceptions
	/// add a second entry holding the stack trace.
	/// </summary>
	void HandleLog(string logString, string stackTrace, LogType type) {
		myLog = logString;
		string newString = "\n [" + type + "] : " + myLog;
		myLogQueue.Enqueue(newString);
		if (type == LogType.Exception) {
			newString = "\n" + stackTrace;
			myLogQueue.Enqueue(newString);
		}
		myLog = string.Empty;
		foreach (string mylog in myLogQueue)
		{
			myLog += mylog;
		}
	}
	
	void OnGUI() {
		GUILayout.Label(myLog);
	}
}
