/*
 * Bridges SocialManager to GameCenterManager and GameCenterBinding. Requests become
 * GameCenterBinding calls, and results come back through GameCenterManager events, which the
 * private handlers relay to SocialManager's On methods. The event hooks exist only between
 * Initialize and Terminate, which SocialManager.SetPlatform calls when this instance is set or
 * replaced.
 */
using UnityEngine; 


//========================================================
// SocialPlatformGameCenter class
//		ISocialPlatformを継承した、
//		プラットフォーム用クラス。
//		GameCenterと直接やりとりをする

public class SocialPlatformGameCenter : ISocialPlatform
{
	public SocialPlatformGameCenter()
	{
	}
	
	//---------------------------
	// 初期化、終了処理
	//---------------------------
	// Method:Initialize
	// Description:GameCenterを使用するために初期化処理。
	//		使用しない場合はコールしないこと。
	public void Initialize()
	{
		// Each call adds the handlers again; SetPlatform's same-instance check stops the same
		// setup from repeating. No reset result is subscribed, so ResetAllAchievements gets no
		// finish or fail callback through this class.
		GameCenterManager.playerAuthenticated += AuthenticatePlayerDidFinish;
		GameCenterManager.playerFailedToAuthenticate += AuthenticatePlayerDidFail;
		GameCenterManager.reportScoreFinished += ReportLeaderBoardDidFinish;
		GameCenterManager.reportScoreFailed += ReportLeaderBoardDidFail;
		GameCenterManager.reportAchievementFinished += ReportAchievementDidFinish;
		GameCenterManager.reportAchievementFailed += ReportAchievementDidFail;
	}

	
	// Method:terminate
	// Description:GameCenterの終了処理。
	// Param:data
	//		なし。
	public void Terminate()
	{
		// Removes the six handlers added in Initialize. Delegates for the same instance and method
		// compare equal, so -= finds them.
		GameCenterManager.playerAuthenticated -= AuthenticatePlayerDidFinish;
		GameCenterManager.playerFailedToAuthenticate -= AuthenticatePlayerDidFail;
		GameCenterManager.reportScoreFinished -= ReportLeaderBoardDidFinish;
		GameCenterManager.reportScoreFailed -= ReportLeaderBoardDidFail;
		GameCenterManager.reportAchievementFinished -= ReportAchievementDidFinish;
		GameCenterManager.reportAchievementFailed -= ReportAchievementDidFail;
	}
	
	

	// Method:AuthenticatePlayer
	// Description:GameCenterのプレイヤーの認証
	// Param:data
	//		なし。
	public void AuthenticatePlayer(object param)
	{
		// param is ignored; the result arrives through playerAuthenticated or
		// playerFailedToAuthenticate.
		GameCenterBinding.authenticateLocalPlayer();	
	}
	

	// Method:ReportAchievement
	// Description:GameCenterへアチーブメントの達成を報告する
	// Param:
	//		id			: 報告するアチーブメントのID
	//		rate		: 達成率
	public void ReportAchievement(string id, float rate)
	{
		GameCenterBinding.reportAchievement(id, rate);
	}
	
	// Method:ResetAllAchievements
	// Description:GameCenterのすべてのアチーブメントをリセットする
	// Param:
	//		なし。
	public void ResetAllAchievements()
	{
		GameCenterBinding.resetAchievements();
	}
	
	// Method:ReportLeaderBoard
	// Description:GameCenterのリーダーボードへ、スコアを報告する
	// Param:
	//		id			: 報告するリーダーボードのID
	//		score		: 登録するスコア
	public void ReportLeaderBoard(string id, float score)
	{
		// The cast to long truncates toward zero, so 99.7f becomes 99 and -2.5f becomes -2. Note
		// that the argument order here is score, then id.
		GameCenterBinding.reportScore( (long)score, id);
	}

	
	/// <summary>
	/// These private handlers are the ones Initialize subscribes; each forwards its argument
	/// unchanged to the matching SocialManager method.
	/// </summary>
	private void AuthenticatePlayerDidFinish()
	{
		SocialManager.OnAuthenticatePlayerDidFinish();
	}
	
	private void AuthenticatePlayerDidFail(string error)
	{
		SocialManager.OnAuthenticatePlayerDidFail(error);
	}

	private void ReportLeaderBoardDidFinish(string id)
	{
		SocialManager.OnReportLeaderBoardDidFinish(id);
	}
	
	private void ReportLeaderBoardDidFail(string error)
	{
		SocialManager.OnReportLeaderBoardDidFail(error);
	}
	
	
	private void ReportAchievementDidFinish(string id)
	{
		SocialManager.OnReportAchievementDidFinish(id);
	}
	
	private void ReportAchievementDidFail(string error)
	{
		SocialManager.OnReportAchievementDidFail(error);
	}
	
}
