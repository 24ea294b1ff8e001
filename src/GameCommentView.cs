/*
 * Shows one character comment at a time from the comment master, with a face animation and an
 * optional alert color. The comment hides after four seconds unless the caller asks it to stay. A
 * new request replaces the current comment only when its priority is not lower. When a timed
 * comment expires, Update clears it and shows its chained comment if it names one. Placeholders in
 * the text are filled from save data and stage progress. Every shown comment adds one to a saved
 * count, and the whole view stays inactive while comments are turned off in save data.
 */
using UnityEngine;
using System;

public class GameCommentView : MonoBehaviour
{
    public enum CharaExpression
    {
        Normal,
        Bad,
    }

	private SpriteText _txtComment;
	private PackedSprite _sprChara;
	private PackedSprite _sprBase;

	private const float showTimeSpan = 4f;

    private CommentEntry _currentComment = null;

	private float _nextHideTime = 0f;

	bool _displaysComment = true;

    private readonly Color alertColor = new Color( 1f, 0.8f, 0f );

    // インスタンス
    private static GameCommentView _main = null;


	// Use this for initialization
	void Start ()
	{
		// Children are looked up by these names, so the prefab's child names must match.
		_sprBase = gameObject.FindChildComponent<PackedSprite>( "sprBase" );
		_sprChara = gameObject.FindChildComponent<PackedSprite>( "sprChara" );
		_txtComment = gameObject.FindChildComponent<SpriteText>( "txtComment" );
        commentText = "";

		Initialize();

        // Awake has already registered this instance as main, so it stays reachable while
        // inactive, and Show can bring it back.
        if (SaveData.main.visibleComment == false) {
            this.gameObject.SetActiveRecursively(false);
        }
	}

	public void Initialize()
	{
		ClearComment();
	}

    void Update()
    {
		// A _nextHideTime of 0 means no timer. It is 0 after a noclear comment and after an expiry
		// with nothing chained.
		if ( _nextHideTime != 0f && Time.time >= _nextHideTime ) {
        	if (_currentComment != null) {
            	int chainId = _currentComment.chainId;
            
            	// Clearing first sets the current comment to null, so the chained comment passes
            	// the priority test. If the chained id yields no comment, the timer stays in the
            	// past and the next frame resets it to 0.
            	ClearComment();
            
            	if (chainId != 0){
                	ChangeComment(chainId);
            	}else {
                	_nextHideTime = 0f;
            	}
        	}else{
            	_nextHideTime = 0f;
        	}
		}
    }

    public string commentText
    {
        get { return _txtComment.Text; }
        set { _txtComment.Text = value; }
    }

    public CharaExpression charaExpression
    {
        get { return CharaExpression.Normal; }
    }

	public bool displaysComment
	{
		get { return _displaysComment; }
		set 
		{ 
			// Only a real change touches the objects. The character sprite stays visible either
			// way.
			if ( _displaysComment != value ) {
				_displaysComment = value;
				if ( _displaysComment ) {
					_sprBase.gameObject.active = true;
					_txtComment.gameObject.active = true;
				} else {
					_sprBase.gameObject.active = false;
					_txtComment.gameObject.active = false;
				}
			}
		}
	}

	public void ClearComment()
	{
        _currentComment = null;

        commentText = string.Empty;
        _sprBase.Hide( true );
        _txtComment.Hide( true );
        _txtComment.Color = Color.white;
		_sprChara.PlayAnim( 0, 0 );

	}

    public bool ChangeComment(int commentId, bool noclear)
    {
    	CommentEntry comment = CommentMaster.GetComment( commentId );
        if (comment == null)
        {
            return false;
        }

        // Ties go to the new comment: a current priority of 3 blocks a 2 but not a 3.
        if (_currentComment != null && _currentComment.priority > comment.priority)
        {
            return false;
        }
        
        _currentComment = comment;

        commentText = FilterComment( comment.text );
        _sprBase.Hide( false );
        _txtComment.Hide( false );
        _txtComment.Color = comment.color == 1 ? alertColor : Color.white;
        _sprChara.PlayAnim(0, comment.face);

        // A noclear comment stays up until ClearComment or a comment of equal or higher priority
        // replaces it. Otherwise it expires 4 s from now.
        if( noclear == true)
        	_nextHideTime = 0f;
        else
			_nextHideTime = Time.time + showTimeSpan;

		// Counted only after the comment is actually shown. Rejected requests return before this
		// line.
		SaveData.main.AddExtraData( ExtraDataItem.TotalCommentCount, 1 );

        return true;
    }
    
    /// <summary>
    /// 効果コメント出力（色リクエスト可能版）
    /// </summary>
    /// <param name="commentId">効果id</param>
    /// <param name="noclear">コメント時間から解放するかどうか</param>
    /// <param name="color">コメント文字色（１はジャミング）</param>
    /// <returns>ちゃんとコメントを出力出来たかどうか</returns>
    public bool ChangeCommentWithColor(int commentId, bool noclear, byte color)
    {
        CommentEntry comment = CommentMaster.GetComment( commentId );
        if (comment == null)
        {
            return false;
        }

        if (_currentComment != null && _currentComment.priority > comment.priority)
        {
            return false;
        }
        
        _currentComment = comment;

        commentText = FilterComment( comment.text );
        _sprBase.Hide( false );
        _txtComment.Hide( false );
        // Same flow as ChangeComment, except the color comes from the caller instead of the
        // comment entry. A value of 1 selects the alert color.
        _txtComment.Color = color == 1 ? alertColor : Color.white;
        _sprChara.PlayAnim(0, comment.face);

        if( noclear == true)
        	_nextHideTime = 0f;
        else
			_nextHideTime = Time.time + showTimeSpan;

		SaveData.main.AddExtraData( ExtraDataItem.TotalCommentCount, 1 );

        return true;
    }

    string FilterComment(string cmt)
    {
        if (cmt.Contains("<name>"))
        {
            // A player name equal to master text 1 is shown as master text 3 instead.
            string playerName = ( (SaveData.main.playerName == TextMaster.GetText( 1 )) ? TextMaster.GetText( 3 ) : SaveData.main.playerName );
            cmt = cmt.Replace("<name>", playerName);
        }
        
        if (cmt.Contains("XXXXX"))
        {
            // The run length is truncated toward zero: 1234.9 becomes "1234".
            string running = ((int)GameStageManager.main.nextCommentRunLength) + "";
            cmt = cmt.Replace("XXXXX", running);
        }

        return cmt;
    }

    /// <summary>
    /// コメントの変更
    /// </summary>
    /// <param name="commentId">コメントの入ったカテゴリ</param>
    /// <returns>成功したかどうか</returns>
    public bool ChangeComment(int commentId)
    {
        return ChangeComment(commentId, false);
    }

    /// <summary>
    /// コメントパターンの変更
    /// </summary>
    /// <param name="category">コメントカテゴリ</param>
    /// <param name="noclear">クリアかどうか</param>
    /// <returns>成功したかどうか</returns>
    public bool SetCategorizedComment(CommentMaster.Category category, bool noclear)
    {
        int commentId = CommentMaster.GetCategorizedComment(category);
        // Id 0 means the category gave no comment, so nothing is shown.
        if (commentId == 0)
        {
            return false;
        }

        return ChangeComment(commentId, noclear);
    }

    public bool SetCategorizedComment(CommentMaster.Category category)
    {
		return SetCategorizedComment( category, false );
    }
    
    public bool SetCategorizedCommentWithColor(CommentMaster.Category category, bool noclear, byte color)
    {
        int commentId = CommentMaster.GetCategorizedComment(category);
        if (commentId == 0)
        {
            return false;
        }

        return ChangeCommentWithColor(commentId, noclear, color);
    }


    public bool SetCategorizedCommentWithColor(CommentMaster.Category category, byte color)
    {
        return SetCategorizedCommentWithColor(category, false, color);
    }
    
    /// <summary>
    /// 表示
    /// </summary>
    public void Show()
    {
        // Show both reactivates the view and clears any leftover comment, but does nothing while
        // comments are off.
        if( SaveData.main.visibleComment == true ){
            this.gameObject.SetActiveRecursively(true);
            Initialize();
        }
    }

    /// <summary>
    /// 隠す
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActiveRecursively(false);
    }


    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        if (_main == null) _main = this;
    }

    /// <summary>
    /// mainプロパティ
    /// </summary>
    public static GameCommentView main {
        get { return _main; }
    }

}
