/*
 * A single scene object that reports unlocked achievements to Game Center and records which ones
 * the service confirmed. Awake registers the first instance as main. Start subscribes to
 * GameCenterManager's report events, and OnDestroy unsubscribes from them. ReportAchievements
 * sends each achieved but unreported id from 1 to 127, and the finished callback sets that id's
 * reported flag in SaveData so later calls skip it.
 */
using UnityEngine;

public class GameCenterClient : MonoBehaviour {
	
	#region Messages
	
	void Awake() {
		// A second instance only logs and leaves main pointing at the first one, but its Start
		// still subscribes its own handlers.
		if( _main != null ) {
			Debug.Log( "GameCenterClient: The Instance Already Exists." );
		} else {
			// GameCenterManager.init() を呼ぶ前に、自分に対してPropertyを取得できてしまう。
			// レース状態になって、失敗していることがあるので、前もって定義。
			_main = this;
		}
	}
	
	void Start() {
		GameCenterManager.reportScoreFailed += ReportScoreFailed;
		GameCenterManager.reportScoreFinished += ReportScoreFinished;
		GameCenterManager.reportAchievementFailed += ReportAchievementFailed;
		GameCenterManager.reportAchievementFinished += ReportAchievementFinished;
		
		Debug.Log( "GameCenterClient : Start" );
	}
	
	void OnDestroy() {
		GameCenterManager.reportScoreFailed -= ReportScoreFailed;
		GameCenterManager.reportScoreFinished -= ReportScoreFinished;
		GameCenterManager.reportAchievementFailed -= ReportAchievementFailed;
		GameCenterManager.reportAchievementFinished -= ReportAchievementFinished;
		
		Debug.Log( "GameCenterClient : OnDestroy" );
	}
	
	#endregion
	
	#region Methods
	
	void ReportScoreFailed( string error ) {
		Debug.Log( "GameCenterClient : ReportScoreFailed." );
		Debug.Log( "error:" + error );
	}
	
	void ReportScoreFinished( string category ) {
		Debug.Log( "GameCenterClient : ReportScoreFinished." );
		Debug.Log( "category:" + category );
	}
	
	void ReportAchievementFailed( string error ) {
		Debug.Log( "GameCenterClient : ReportAchievementFailed" );
		Debug.Log( "error:" + error );
	}

	void ReportAchievementFinished( string identifier ) {
		Debug.Log( "GameCenterClient : ReportAchievementFinished" );
		Debug.Log( "identifier:" + identifier );

		// "wizard12" becomes "12" and marks id 12. An identifier without the prefix, such as the
		// bare number sent off device, is parsed directly, and non-numeric text is ignored.
		string numberText = identifier.StartsWith( "wizard" ) ? identifier.Substring( "wizard".Length ) : identifier;
		int number;
		if( int.TryParse( numberText, out number ) ) {
			SaveData.main.reportedAchievements[ number ] = true;
		}
	}

	void ReportAchievement( int id ) {
		if( !SaveData.main.reportedAchievements[id] ) {
			Debug.Log( "GameCenterClient : ReportAchievement #" + id );
			GameCenterBinding.reportAchievement( id.ToString(), 100.0f );
		}
	}

	public void ReportAchievements() {
		for( int i = 1; i < AppConst.achievementCount; i++ ) {
			if( ( SaveData.main.achievements[i] ) && ( !SaveData.main.reportedAchievements[i] ) ) {
				Debug.Log( "GameCenterClient : ReportAchievement #" + i );
				// Off device the finished handler is called at once with the bare number, so the
				// reported flag is set without any service call.
				if( Application.platform == RuntimePlatform.IPhonePlayer ) {
					// 本番用の実績を呼ぶ
					GameCenterBinding.reportAchievement( "wizard" + i.ToString(), 100.0f );
				} else {
					// エディタ上でのテストが面倒だから、即座に処理を返しておく
					ReportAchievementFinished( i.ToString() );
				}
			}
		}
	}

	#endregion
	
	#region Properties
	
	static GameCenterClient _main = null;
	public static GameCenterClient main {
		get {
			return _main;
		}
	}
	
	#endregion
}
