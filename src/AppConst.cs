/*
 * Holds the game's fixed settings as compile-time constants: view size, frame rate, world and area
 * counts, ranking and achievement sizes, speeds, resource paths, service keys and web links. It
 * also holds two static switches that can change at run time. Other classes size their arrays and
 * loops from these counts: the stage record board by areaCountInWorld, the trial area table by
 * areaCountAll, and the achievement list and reporting loops by the achievement counts. Changing a
 * count therefore changes all of these together.
 */
using UnityEngine;

public static class AppConst {

	public const int		savedataVersion = 1;

	#region Constants

	// アプリ起動時のUID。サーバに問い合わせて、内容を記録してもらった際に書き換わる。
	public const string		initialUID = "";

	public const int uidByteLength = 80;

	/// <summary>
	/// The 960×640 pair is the base view. AppInitializer uses it as the default editor window size,
	/// and CtrlMainCamera compares the screen's aspect ratio against its 3:2 ratio.
	/// </summary>
	public const float viewWidth = 960;						// デバイス解像度
	public const float viewHeight = 640;					// デバイス解像度

	public const int targetFrameRate = 30;

	public const float gridWidth = 16;						// １ブロックの幅
	public const float gridCountInView = 60F;							// 画面視線の奥行き量

	/// <summary>
	/// Worlds and areas share one global area numbering of world × areaCountInWorld + area index,
	/// as TrialStageArea computes it. For example, world 2 with area index 1 gives 2 × 4 + 1 = 9.
	/// </summary>
	public const int worldCount = 10;						// ステージ数（公式の表記通り０を含める）
	public const int worldCountNormal = 9;					// 通常プレイ時はTrial用のステージがない	
	public const int areaCountInWorld = 4;					// 各ステージ内のエリア数
	/// <summary>
	/// Kept equal to worldCount × areaCountInWorld (10 × 4). TrialStageArea sizes its table from
	/// it, and its per-world lookups reach up to index 9 × 4 + 3 = 39.
	/// </summary>
	public const int areaCountAll = 40;						// 全ステージのエリア数
	/// <summary>
	/// Equals worldCountNormal × areaCountInWorld, 9 × 4 = 36.
	/// </summary>
	public const int areaCountAllNormal = 36;				// 通常は０番のエリアを作らないので空きがある

	public const int initialPlayerPosition = -48;			// ステージ開始時の自機位置
	public const int rivalKindCount = 3;

	public const int trialWorldCount = 3;					// トライアル版で使うワールドの数

	public const int arcadeLevelCount = 10;					// 1-1〜10-1
	/// <summary>
	/// The arcade record board builds this many rows, or one more when the highlighted rank lies
	/// past the last stored rank.
	/// </summary>
	public const int arcadeRankCount = 20;					// ランキング数
	public const int arcadeIntroGroundHeight = 200;			// ビギナーモード時の地形の高さ（ブロック数）
	public const int arcadeIntroGroundGrid = 60;			// ビギナーモード時の地形の幅（ブロック数）

	public const int trialRunnableLength = 3000;					// トライアル版で終了する距離

	public const int nextUnlockLength = 5000;				// 次エリアに進めるようになる距離

	public const int extraIntDataCount = 32;				// 調整中。いま使ってるのは１つだけ）
	public const int tutorialPassedFlagCount = 32;			// チュートリアルの通過状況（調整中。いま使ってるのは 0-1 の２つだけ）

	/// <summary>
	/// Achievement flag arrays are indexed by id up to 127, and the loops over them start at id 1.
	/// </summary>
	public const int achievementCount = 128;				// ありうるアチーブメントの数（Trial含む）
	/// <summary>
	/// The achievements screen lists ids 1 through this value, while the reporting loop walks every
	/// id below achievementCount.
	/// </summary>
	public const int activeAchievementCount = 13;			// 実装中・リリース予定のアチーブメント数

	public const int volumeBgmMax = 10;						// BGM音量の最大値
	public const int volumeSeMax = 10;						// SE音量の最大値
	public const float timeScaleNormal = 1F;				// ゲームスピードの標準値
	public const float timeScaleHard = 1.5F;				// ゲームスピードの標準値

	public const float stageScrollSpeedNormal = 240F;		// ステージスクロール速度
	public const float stageScrollSpeedHigh = 320F;			// ステージスクロール速度

	public const float stageTimeAccelStep = 0.05f;			// タイムアタック開始
	public const float stageTimeAccelMax = 2F;				// タイムアタック開始
	public const float stageTimeAccelDistance = 500F;		// タイムアタック開始

	public const float stageIntroTimeLong = 10F;			// ステージ開始演出の時間（自機が停止する演出あり）
	public const float stageIntroTimeShort = 2F;			// ステージ開始演出の時間（自機が停止する演出あり）

	public const GamePlayer.Style initialStockRing = GamePlayer.Style.Ring;	// テスト用のストックリング初期位置（None以外に変更可能）

	// フォルダパス
	public const string stageFilePathBase = "Stages/";		// ステージファイルが格納されているフォルダのパス
	public const string stagePartPathBase = "Stages/Parts/";// ステージに張り込む部品ファイルが格納されているフォルダのパス

	// 各種ファイル名
	public const string wallpaperFileName = "fourzechariso.png";
	public const string wallpaperFileNameJpg = "fourzechariso.jpg";

	// ゲームセンタリーダーボード
	public const string gamecenterLeaderBoardId = "1";

	// マスターデータファイル名
	public const string fileNameCommentMaster = "Data/wizch_comment";
	public const string fileNameTextMaster = "Data/wizch_text";
	public const string fileNameArcadeLevelMaster = "Data/wizch_arcade";
	public const string fileNameRingPartsMaster = "Data/wizch_ring";

	// Social Manager management keys
	public const string twitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
	public const string twitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";

	public const string facebookAppId = "YOUR_FACEBOOK_APP_ID";
	public const string facebookAppSecret = "YOUR_FACEBOOK_APP_SECRET";
	public const string facebookTesterId = "YOUR_FACEBOOK_TESTER_ID";
	public const string facebookTesterAccessToken = "YOUR_FACEBOOK_TESTER_ACCESS_TOKEN";

	// アドストア用
	public const string adstoreAccessCode		= "YOUR_ADSTORE_ACCESS_CODE";
	public const string adstoreAccessCodeTrial	= "YOUR_ADSTORE_ACCESS_CODE_TRIAL";
	public const string adstoreAccessCodeTest		= "YOUR_ADSTORE_ACCESS_CODE_TEST";
	public const string adstoreAccessCodeTrialTest	= "YOUR_ADSTORE_ACCESS_CODE_TRIAL_TEST";

	public const string adstoreEventPurchaseClicked = "PurchaseClicked";
	public const string adstoreEventBannerClicked	= "BannerClicked";
	public const string appStoreUrl			= "http://itunes.apple.com/jp/app/idYOUR_APP_ID?mt=8";
	public const string adstoreLinkForBanner	= "http://a1.adstore.jp/app/click?k=YOUR_BANNER_KEY";
	public const string adstoreLinkForPurchase	= "http://a1.adstore.jp/app/click?k=YOUR_PURCHASE_KEY";
	public const string adstoreUrlScheme		= "wizardchariso:";
	public const string adstoreUrlSchemeTrial	= "wizardcharisolite:";

	// 一般WEBサイト
	public const string generalSiteUrl = "http://www.game-site.example/";
	public const string wallpaperDLLinkBase = "http://www.game-site.example/dl_wallpaper.php";

	#endregion

	public enum WallPaper { Forest, Desert, Ocean, Luminous }

	#region Fields
	/// <summary>
	/// These are static fields, not constants, so other code can switch them at run time. Trial
	/// mode starts enabled and social sharing starts disabled.
	/// </summary>
	public static bool socialShareEnabled = false;
	public static bool trialVersionEnabled = true;
	#endregion
}
