/*
 * Binds share buttons that open a posting page in the browser for several social services,
 * carrying either an app promotion text or the player's score. Initialize(bool) chooses which
 * handler every button gets and tags each button with its SocialContainer by array index. A
 * handler builds the escaped _message with SetDiffuseTextForApp or SetDiffuseTextForScore and
 * appends it to the service's base URL. It then opens that URL, marks the post in SaveData, and
 * sets the service's bit in _submitStateFlag for CheckSubmitState. The GameCenter entry shows
 * achievements on iPhone instead of posting.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SceneSocial : MonoBehaviour
{
    /// <summary>
    /// Values double as indices into buttons and as bit positions in _submitStateFlag.
    /// </summary>
    public enum SocialContainer : int
    {
        None = -1,
        Twitter = 0,
        Facebook = 1,
        mixi = 2,
        LINE = 3,
        GameCenter = 4,
    }

    //===========================================================
    // フィールド
    //===========================================================
    public UIButton[] buttons;


    /// <summary>
    /// TextMaster ids for the promotion text and the score text; the score text's "{0}" receives
    /// the score.
    /// </summary>
    [SerializeField]
    private int _appTextId = 1627;
    [SerializeField]
    private int _resultTextId = 1628;

    /// <summary>
    /// -1 means no score yet; the score handler does nothing until a value is assigned through
    /// score.
    /// </summary>
    private int _score = -1;
    private bool _isScoreDiffuse = false;

    private string _message = string.Empty;

    private int _submitStateFlag = 0;

    private string _twitterRequestToken = string.Empty;
    private string _twitterRequestTokenSecret = string.Empty;
    private string _twitterPin = string.Empty;

    private string _apiError = string.Empty;
    private bool _apiSuccess = false;

    private int _messageIndex = 0;

    private int _socialPlatform = 0;

    private List<string> _messages = new List<string>();

    /// <summary>
    /// Appended after the link in the Twitter text only.
    /// </summary>
    private string _hashTag = " #chariso #kamenrider";
    private string _linkURL = "http://www.game.example/";

    private string _facebookURL = "http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&redirect_uri=";
    private string _twitterURL = "https://twitter.com/intent/tweet?text=";
    private string _mixiURL = "https://mixi.jp/simplepost/voice?status=";
    private string _LINEURL = "http://line.naver.jp/msg/text/";

    /// <summary>
    /// Holds the pressed service only while a handler runs, and returns to None afterwards.
    /// </summary>
    private SocialContainer _selectedButton = SocialContainer.None;


    private WorkerManager _worker = new WorkerManager();


    //===========================================================
    // プロパティ
    //===========================================================
    public int submitStateFlag
    {
        get
        {
            return _submitStateFlag;
        }
    }

    public int score
    {
        get
        {
            return _score;
        }
        set
        {
            // Clamped to 0..99999, e.g. 123456 is stored as 99999 and -5 as 0. Once set, it never
            // blocks BtnDelegateForScore again.
            _score = Mathf.Clamp(value, 0, 99999);
        }
    }

    public bool isScoreDiffuse
    {
        get
        {
            return _isScoreDiffuse;
        }
    }

    //===========================================================
    // メソッド
    //===========================================================
    // MonoBehaviour 関数
    //-----------------------------------------------------------
    private void Start()
    {
        // ゲームセンター外部プレイ時およびトライアル版で、ギャラリー表示は不要
        if (Application.platform != RuntimePlatform.IPhonePlayer ||AppConst.trialVersionEnabled){
            // Index 4 is the GameCenter button, so buttons needs at least five entries here. The
            // button is hidden off iPhone and in trial builds.
            buttons[(int)SocialContainer.GameCenter].Hide(true);
        }
    }

    private void Update()
    {
        _worker.Update();
    }


    //-----------------------------------------------------------
    // ユーティリティ関数
    //-----------------------------------------------------------
    public void Initialize(bool scoreDiffuse)
    {
        // Also clears the posting bits, so CheckSubmitState starts from false for each service.
        _isScoreDiffuse = scoreDiffuse;
        _submitStateFlag = 0;
        if (buttons != null)
        {
            if(scoreDiffuse)
            {
                for (int i = 0; i < buttons.Length; ++i)
                {
                    if (buttons[i] == null) continue;
                    // Data holds the enum for the button's index. A button past index 4 gets None,
                    // and pressing it only plays the sound.
                    buttons[i].Data = ContainerIntToEnum(i);
                    buttons[i].SetValueChangedDelegate(BtnDelegateForScore);
                }
            }
            else
            {
                for (int i = 0; i < buttons.Length; ++i)
                {
                    if (buttons[i] == null) continue;
                    buttons[i].Data = ContainerIntToEnum(i);
                    buttons[i].SetValueChangedDelegate(BtnDelegateForApp);
                }
            }
        }
    }

    /// <summary>
    /// Each posting method sends whatever _message the last SetDiffuseText call built, so the text
    /// must be set first.
    /// </summary>
    private void tweetTwitter()
    {
        var url = _twitterURL + _message;
        openURL(url);


        saveSocialPush();

    }

    private void feedFaceBook()
    {
        var url = _facebookURL + _message;
        openURL(url);

        saveSocialPush();
    }

    private void voiceMixi()
    {
        var url = _mixiURL + _message;
        openURL(url);

        saveSocialPush();
    }

    private void sendLINE()
    {
        var url = _LINEURL + _message;
        openURL(url);

        saveSocialPush();
    }

    /// <summary>
    /// Records in SaveData that a post was made; it does not call Save.
    /// </summary>
    private void saveSocialPush(){
        SaveData.main.SetSNSPostedFlag(true);
        SaveData.main.isSocialLinked = true;
    }

    //-----------------------------------------------------------
    // デリゲート関数
    //-----------------------------------------------------------
    private void BtnDelegateForApp(IUIObject uiobj)
    {
        // Initialize filled Data with the enum value, which is read back here through its int
        // value.
        _selectedButton = (SocialContainer)(int)uiobj.Data;

        switch (_selectedButton)
        {
            case SocialContainer.Twitter:
                SetDiffuseTextForApp(SocialContainer.Twitter);
                tweetTwitter();
                _submitStateFlag |= (1 << (int)SocialContainer.Twitter);
                break;

            case SocialContainer.Facebook:
                SetDiffuseTextForApp(SocialContainer.Facebook);
                feedFaceBook();
                _submitStateFlag |= (1 << (int)SocialContainer.Facebook);
                break;

            case SocialContainer.mixi:
                SetDiffuseTextForApp(SocialContainer.mixi);
                voiceMixi();
                _submitStateFlag |= (1 << (int)SocialContainer.mixi);
                break;

            case SocialContainer.LINE:
                SetDiffuseTextForApp(SocialContainer.LINE);
                sendLINE();
                _submitStateFlag |= (1 << (int)SocialContainer.LINE);
                break;

            case SocialContainer.GameCenter:
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    GameCenterBinding.showAchievements();
                }
                break;
        }

        AudioManager.main.PlaySe("se_decision");

        _selectedButton = SocialContainer.None;
    }

    private void BtnDelegateForScore(IUIObject uiobj)
    {
        // Returns before any sound plays while score is still -1.
        if (_score < 0) return;

        _selectedButton = (SocialContainer)(int)uiobj.Data;

        switch (_selectedButton)
        {
            case SocialContainer.Twitter:
                SetDiffuseTextForScore(SocialContainer.Twitter);
                tweetTwitter();
                _submitStateFlag |= (1 << (int)SocialContainer.Twitter);
                break;

            case SocialContainer.Facebook:
                SetDiffuseTextForScore(SocialContainer.Facebook);
                feedFaceBook();
                _submitStateFlag |= (1 << (int)SocialContainer.Facebook);
                break;

            case SocialContainer.mixi:
                SetDiffuseTextForScore(SocialContainer.mixi);
                voiceMixi();
                _submitStateFlag |= (1 << (int)SocialContainer.mixi);
                break;

            case SocialContainer.LINE:
                SetDiffuseTextForScore(SocialContainer.LINE);
                sendLINE();
                _submitStateFlag |= (1 << (int)SocialContainer.LINE);
                break;

            case SocialContainer.GameCenter:
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    GameCenterBinding.showAchievements();
                }
                break;
        }

        AudioManager.main.PlaySe("se_decision");

        _selectedButton = SocialContainer.None;
    }

    private void openURL(string url)
    {
        Application.OpenURL(url);
    }

    public void Show()
    {
        _messageIndex = 0;
        this.gameObject.SetActiveRecursively(true);

        GameObjectEx.SetActiveForChildren(this.gameObject, true);
    }


    private void SetDiffuseTextForApp(SocialContainer container)
    {
        string baseText = TextMaster.GetText(_appTextId);

        switch (container)
        {
            case SocialContainer.Twitter:
                // The text, link and hash tag are escaped together as one query value.
                _message = WWW.EscapeURL(baseText + _linkURL + _hashTag);
                break;

            case SocialContainer.Facebook:
                // Facebook's message is a set of query parameters following the dialog URL's
                // redirect parameter. The link goes in unescaped, while the caption and the text
                // are escaped separately.
                _message = _linkURL + "&link=" + _linkURL + "&caption=" + WWW.EscapeURL(_linkURL) + "&name=" + WWW.EscapeURL(baseText) + "&display=touch";
                break;

            case SocialContainer.mixi:
                _message = WWW.EscapeURL(baseText + _linkURL);
                break;

            case SocialContainer.LINE:
                _message = WWW.EscapeURL(baseText + _linkURL);
                break;
        }
    }

    private void SetDiffuseTextForScore(SocialContainer container)
    {
        string baseText = TextMaster.GetText(_resultTextId);
        // A literal replace rather than string.Format: a score of 1520 turns "{0}" into "1520",
        // and any other braces in the text stay as they are.
        baseText = baseText.Replace("{0}", _score.ToString());
        switch (container)
        {
            case SocialContainer.Twitter:

                _message = WWW.EscapeURL(baseText + _linkURL + _hashTag);

                break;

            case SocialContainer.Facebook:
                _message = _linkURL + "&link=" + _linkURL + "&caption=" + WWW.EscapeURL(_linkURL) + "&name=" + WWW.EscapeURL(baseText) + "&display=touch";
                
                break;

            case SocialContainer.mixi:
                _message = WWW.EscapeURL(baseText + _linkURL);

                break;

            case SocialContainer.LINE:
                _message = WWW.EscapeURL(baseText + _linkURL);

                break;
        }
    }

    public bool CheckSubmitState(SocialContainer container)
    {
        // Tests the service's bit. For example, after Twitter and LINE posts the flag is 9, and
        // LINE gives 9 & 8 = 8, so true. GameCenter is always false because no handler sets bit 4.
        return (_submitStateFlag & (1 << ((int)container))) > 0 ? true : false;
    }

    public SocialContainer ContainerIntToEnum(int container)
    {
        // Maps 0..4 to the service with that value; anything else gives None.
        switch (container)
        {
            case 0: return SocialContainer.Twitter;
            case 1: return SocialContainer.Facebook;
            case 2: return SocialContainer.mixi;
            case 3: return SocialContainer.LINE;
            case 4: return SocialContainer.GameCenter;
            default: return SocialContainer.None;
        }
    }
}
