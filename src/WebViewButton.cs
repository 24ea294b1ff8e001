using UnityEngine;

/// <summary>
/// Opens the ranking page of its difficulty through WebView (Android only, as WebView is).
/// </summary>
public class WebViewButton : UIButton
{
	public StageDifficulty difficulty;

	void Awake()
	{
		AddValueChangedDelegate(BtnWebViewDelegate);
	}

	private void BtnWebViewDelegate(IUIObject uiobj)
	{
		WebView.open(string.Format(NetRankingManager.rankingPageUrl, (int)difficulty), null, 0);
	}
}
