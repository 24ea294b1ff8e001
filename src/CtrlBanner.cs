/*
 * Wires a banner button so a press sends a click event to the ad store with the saved access code
 * and then opens an external page. Start hides the effect sprite.
 */
using UnityEngine;

/// <summary>
/// バナー
/// </summary>
public class CtrlBanner : MonoBehaviour {

    [SerializeField]
    private UIButton _btnBanner = null;

    [SerializeField]
    private PackedSprite _sprEffect = null;

    // Use this for initialization
    void Start () {
        _btnBanner.SetValueChangedDelegate( BtnBannerPushedDelegate );
        _sprEffect.Hide(true);
    }


    /// <summary>
    /// 選択処理
    /// </summary>
    private void BtnBannerPushedDelegate(IUIObject uiobj)
    {
        AdStoreConnect.GetInstance().SendEvent(SaveData.main.GetAdStoreAccessCode(), AppConst.adstoreEventBannerClicked, null);
        Application.OpenURL("http://banner.promo-site.example/");
    }


    /// <summary>
    /// 隠す
    /// </summary>
    /// <param name="tf">隠すならtrue</param>
    public void Hide(bool tf)
    {
        // Only the button is toggled. The effect sprite keeps whatever state Start gave it.
        _btnBanner.Hide(tf);
    }
}
