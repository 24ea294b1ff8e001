/*
 * Game code calls the four request methods, and each forwards to the single static platform held
 * in _platform. The platform reports back by calling the public On...DidFinish and On...DidFail
 * methods, which raise the matching static event for any subscribers. SetPlatform swaps the
 * platform, terminating the outgoing one before initializing the incoming one, so the old platform
 * can release its hooks before the new one sets up its own.
 */
using UnityEngine;

/// <summary>
/// Static router to whichever ISocialPlatform is set; SocialPlatformDefault until SetPlatform.
/// With null set, every request is ignored and no finish or fail event is ever raised.
/// </summary>
public static class SocialManager
{

	//========================================================
	//[ SocialManager class ]
	//		ゲームセンター等ソーシャルプラットフォームとの
	//		やりとりをカプセル化するクラス。静的クラス。
	//
	//
	// ** Note ***********************************************
	// iOSのGameCenterを使用しているが、iOS以外で動作する場合
	// プラットフォームごとに別の処理をしたい場合は、
	// 今のように直接iOS専用処理をガードするのではなく、
	// プラットフォームごとに、便宜上「現在のプラットフォーム」という概念を作って
	// ここで使用するISocialPlatformに現在プラットフォームを入れて
	// 処理を実行してもらうようにしてください。


	//---------------------------
	// delegateメソッド
	//---------------------------
	public static event System.Action AuthenticatePlayerDidFinish;
	/// <summary>
	/// Every fail event carries the error string the platform passes in. The report finish events
	/// carry the id of the achievement or leaderboard, not a result value.
	/// </summary>
	public static event System.Action<string> AuthenticatePlayerDidFail;
	public static event System.Action<string> ReportAchievementDidFinish;
	public static event System.Action<string> ReportAchievementDidFail;
	public static event System.Action ResetAllAchievementsDidFinish;
	public static event System.Action<string> ResetAllAchievementsDidFail;
	public static event System.Action<string> ReportLeaderBoardDidFinish;
	public static event System.Action<string> ReportLeaderBoardDidFail;


	//---------------------------
	// 対応プラットフォーム
	//---------------------------
	// Method:SetPlatform
	// Description:プラットフォームを設定する
	// Param:platform
	//		ISocialPlatformを継承したプラットフォーム。
	public static void SetPlatform(ISocialPlatform platform)
	{
		// Setting the current instance again does nothing; without this check it would be
		// terminated and then initialized again.
		if(_platform == platform)
			return;

		// The old platform is terminated first; a null platform, left by an earlier
		// SetPlatform(null), is skipped.
		if(_platform != null)
			_platform.Terminate();		
		
		if(platform != null)
			platform.Initialize();
		
		_platform = platform;
	}
	
	//---------------------------
	// プレイヤーの認証を行う
	//---------------------------
	// Method:AuthenticatePlayer
	// Description:認証を行う
	public static void AuthenticatePlayer(object param)
	{
		// param is passed through untouched; SocialPlatformDefault and SocialPlatformGameCenter
		// both ignore it.
		if(_platform != null)
			_platform.AuthenticatePlayer(param);
	}
	public static void OnAuthenticatePlayerDidFinish()
	{
		// The null check stops a call with no subscribers from throwing NullReferenceException;
		// every On method below uses the same pattern.
		if(AuthenticatePlayerDidFinish != null)
			AuthenticatePlayerDidFinish();
	}
	public static void OnAuthenticatePlayerDidFail(string error)
	{
		if(AuthenticatePlayerDidFail != null)
			AuthenticatePlayerDidFail(error);
	}


	//---------------------------
	// アチーブメント達成報告を実行する
	//---------------------------
	// Method:ReportAchievement
	// Desctiption:アチーブメント達成報告を行う
	// Param:id
	//		アチーブメントの名前(ID)。	
	// Param:rate
	//		達成率。0.0f ～ 100.0f。	
	public static void ReportAchievement(string id, float rate)
	{
		// rate is forwarded as given, with no clamping to the 0–100 range.
		if(_platform != null)
			_platform.ReportAchievement(id, rate);
	}

	// Method:OnReportAchievementDidFinish
	// Description:報告完了した時に呼び出される
	// Param:id
	//		報告したアチーブメントのID。	
	public static void OnReportAchievementDidFinish(string id)
	{
		// With SocialPlatformDefault this runs synchronously inside ReportAchievement, so
		// subscribers are notified before the request call returns.
		if(ReportAchievementDidFinish != null)
			ReportAchievementDidFinish(id);
	}
	public static void OnReportAchievementDidFail(string error)
	{
		if(ReportAchievementDidFail != null)
			ReportAchievementDidFail(error);
	}
	

	//---------------------------
	// アチーブメントをリセットする
	//---------------------------
	// Method:ResetAllAchievements
	// Description:アチーブメントをすべてリセットする
	// Param:
	//		なし。	
	public static void ResetAllAchievements()
	{
		if(_platform != null)
			_platform.ResetAllAchievements();
	}
	public static void OnResetAllAchievementsDidFinish()
	{
		if(ResetAllAchievementsDidFinish != null)
			ResetAllAchievementsDidFinish();
	}
	public static void OnResetAllAchievementsDidFail(string error)
	{
		if(ResetAllAchievementsDidFail != null)
			ResetAllAchievementsDidFail(error);
	}


	//---------------------------
	// リーダーボードへスコアを登録する
	//---------------------------
	// Method:ReportLeaderBoard
	// Desctiption:リーダーボードへスコアを登録する
	// Param:id
	//		リーダーボードのカテゴリー名(ID)。	
	// Param:score
	//		登録するスコア。	
	public static void ReportLeaderBoard(string id, float score)
	{
		// score stays a float here, but SocialPlatformGameCenter truncates it to long, so 1234.9f
		// is registered as 1234.
		if(_platform != null)
			_platform.ReportLeaderBoard(id, score);
	}

	public static void OnReportLeaderBoardDidFinish(string id)
	{
		if(ReportLeaderBoardDidFinish != null)
			ReportLeaderBoardDidFinish(id);
	}
	public static void OnReportLeaderBoardDidFail(string error)
	{
		if(ReportLeaderBoardDidFail != null)
			ReportLeaderBoardDidFail(error);
	}


	//---------------------------
	// プロパティ
	//---------------------------
	public static ISocialPlatform platform
	{
		// Returns the current platform, which is null after SetPlatform(null).
		get
		{ return _platform; }
	}
	
	
	//---------------------------
	// メンバ
	//---------------------------
	static ISocialPlatform _platform = new SocialPlatformDefault();

}
