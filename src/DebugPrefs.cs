/// <summary>
/// Global debug switches, all false unless set elsewhere. They gate the debug menu, item icons, the
/// share screen and message, test accounts for social services, and the ad service's test mode or
/// start-up.
/// </summary>
public static class DebugPrefs {
	public static bool enableDebugMenu = false;			// デバッグメニューを有効にするかどうか
	public static bool	showsStageObjectIcon;				// アイテムをアイコンで表示する
	public static bool	forceShareMessage;					// シェア表示ありで遷移（ツイート画面での編集を見れるように）
	public static bool	useFacebookTester;					// Facebookアカウントを操作する
	public static bool	makeMessageSecret;					// ツイートメッセージをデバッグ用にしておく
	public static bool	useTwitterTester;					// Twitterアカウントを操作する

	public static bool	enableAdstoreTest;					// アドストアのテストモードを有効にする
	public static bool  disableAdstore;						// アドストアの初期化を無効にする
}
