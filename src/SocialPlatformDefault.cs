using UnityEngine;

public class SocialPlatformDefault : ISocialPlatform
{
	//========================================================
	// SocialPlatformDefault class
	//		ISocialPlatformを継承した、
	//		プラットフォーム用デフォルトクラス。
	//		プラットフォームが未指定の場合は、このクラスを使用する
	//		コメントはiOSのGameCenterを想定して、GameCenterとしているが、ほぼ汎用		



	public SocialPlatformDefault()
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
	}

	
	// Method:terminate
	// Description:GameCenterの終了処理。
	// Param:data
	//		なし。
	public void Terminate()
	{
	}
	
	// Method:AuthenticatePlayer
	// Description:GameCenterのプレイヤーの認証
	// Param:data
	//		なし。
	public void AuthenticatePlayer(object param)
	{
		Debug.Log("AuthenticatePlayer");
		// The finish event is raised synchronously, so subscribers run before AuthenticatePlayer
		// returns to its caller. The same holds for every method here.
		SocialManager.OnAuthenticatePlayerDidFinish();
	}
	

	// Method:ReportAchievement
	// Description:GameCenterへアチーブメントの達成を報告する
	// Param:
	//		id			: 報告するアチーブメントのID
	//		rate		: 達成率
	public void ReportAchievement(string id, float rate)
	{
		Debug.Log( string.Format("ReportAchievement id:{0}, rate:{1}", id, rate) );
		// The id is echoed straight back, exactly as given, including null.
		SocialManager.OnReportAchievementDidFinish(id);
	}
	
	// Method:ResetAllAchievements
	// Description:GameCenterのすべてのアチーブメントをリセットする
	// Param:
	//		なし。
	public void ResetAllAchievements()
	{
		Debug.Log("ResetAllAchievements");
		SocialManager.OnResetAllAchievementsDidFinish();
	}
	
	
	// Method:ReportLeaderBoard
	// Description:GameCenterのリーダーボードへ、スコアを報告する
	// Param:
	//		id			: 報告するリーダーボードのID
	//		score		: 登録するスコア
	public void ReportLeaderBoard(string id, float score)
	{
		Debug.Log( string.Format("ReportLeaderBoard id:{0}, score:{1}", id, score) );
		SocialManager.OnReportLeaderBoardDidFinish(id);
	}
}
