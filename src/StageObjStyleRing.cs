/*
 * Floating style ring. Its style comes from its second parameter or, when that is 0, is picked at
 * random from the indices not excluded by the player's available styles, and the matching sprite
 * animation is shown. Each frame it bobs around the height given by its first parameter, spawns a
 * glitter effect every half second, and may post a tutorial comment once in view. When touched
 * outside dragon movement, it pushes its style into the input ring's stock, requests ring use, and
 * is destroyed on the next Update.
 */
using UnityEngine;

public class StageObjStyleRing : MonoBehaviour
{
	private StageObject		_stageObject;
	public PackedSprite		_sprRing;
	private GamePlayer.Style	_style;
	
	private float			_originalHeight;
	private float			_amplitude;		// 上下移動幅
	
	private enum State
	{
		steady,
		finish,
	};
	private State			_state;
	private Vector3			_position = new Vector3();
	
	private bool			_commentInsert;
	
	private float			_glitterWait;
	
	void Start()
	{
		_stageObject = GetComponent<StageObject>();
		
		_originalHeight = _stageObject.param[ 0 ];
		_position = gameObject.transform.localPosition;
		
		// (0だったら)ランダムでStyle選択
		int			styleParam = _stageObject.param[ 1 ];
		if ( styleParam == 0 )
		{
			var ignoreList = RingPartsMaster.CreateIgnoreList( GamePlayer.main.GetAvailableStyles(), true );
			
			// Collects, in ascending order, the indices 0–4 that are not in the ignore list. For
			// example, ignoring {2,4} gives {0,1,3}. Every slot fills exactly only when the ignore
			// list holds distinct values from 0–4.
			var list = new int[ 5 - ignoreList.Length ];
			int index = 0;
			for ( int i = 0; i < 5; i ++ )
			{
				// in check
				bool	isIgnored = false;
				for ( int j = 0; j < ignoreList.Length; j ++ )
				{
					if ( ignoreList[ j ] == i )
					{
						isIgnored = true;
					}
				}
				
				if ( isIgnored )
				{
					continue;
				}
				
				list[ index ++ ] = i;
			}
			// The picked index drives both StyleParamToEnum and PlayAnim, so the sprite and the
			// style agree. An index of 0 falls to the default case and maps to Flame.
			styleParam = list[ Random.Range( 0, list.Length ) ];
		}
		_style = StyleParamToEnum( styleParam );
		
		_sprRing = GetComponent<PackedSprite>();
		_sprRing.PlayAnim( styleParam );
		
		_state = State.steady;
		_commentInsert = !SaveData.main.CheckAndFlagTutorialPassed( (int)TutorialPassedFlag.StyleRing );
	}
	
	void Update()
	{
		switch ( _state )
		{
			case State.steady:
				_stageObject.height = _originalHeight + _amplitude * Mathf.Sin(GameStageManager.time * 2);
				break;
				
			case State.finish:
				Destroy( gameObject );
				break;
		}
		
		// スタイルリングが見えた
		if ( _commentInsert && _stageObject.position < AppConst.viewWidth )
		{
			GameCommentView.main.SetCategorizedComment( CommentMaster.Category.TutoStyleRing );
			_commentInsert = false;
		}
		
		_glitterWait += Time.deltaTime;
		if ( _glitterWait > 0.5f )
		{
			_glitterWait = 0.0f;
			var eff = EffectManager.GetGlitter();
			float x = _sprRing.transform.localPosition.x;
			float y = _sprRing.transform.localPosition.y;
			eff.Animate( x + 16, y, 32, true );
		}
	}
	
	
	private static int	_seq = 0;
	
	
	void OnTriggerEnter( Collider other )
	{
		if ( other.tag == "Player" )
		{
			if ( GamePlayer.main.dragonMove == false )
			{
				// STYLERING STOCK
				GameInputRing.main.RequestPushStock( _style );
				GameInputRing.main.RequestUseRing();
				
				// Destruction is deferred to Update through the finish state.
				_state = State.finish;
			}
		}
	}
	
	private static GamePlayer.Style StyleParamToEnum( int param )
	{
		switch ( param )
		{
		case 1:
			return GamePlayer.Style.Flame;
		case 2:
			return GamePlayer.Style.Water;
		case 3:
			return GamePlayer.Style.Hurricane;
		case 4:
			return GamePlayer.Style.Land;
		default:
			return GamePlayer.Style.Flame;
		}
	}
	
	private static int EnumToStyleParam( GamePlayer.Style style )
	{
		switch ( style )
		{
		case GamePlayer.Style.Flame:
			return 1;
			
		case GamePlayer.Style.Water:
			return 2;
			
		case GamePlayer.Style.Hurricane:
			return 3;
			
		case GamePlayer.Style.Land:
			return 4;

		default:
			return 1;
		}
	}
	
	public static GamePlayer.Style GetRandomDifferentStyle()
	{
		// Each index below Style.Max except the current style goes into a three-slot list. This
		// fits only when Style.Max is 4 and the current style is one of those values; for example,
		// current 2 gives {0,1,3}.
		var list = new int[3];
		int index = 0;
		for ( int i = 0; i < (int)GamePlayer.Style.Max; i ++ )
		{
			if ( GamePlayer.main.style == (GamePlayer.Style)i )
			{
				continue;
			}
			list[ index ++ ] = i;
		}
		
		return GamePlayer.StyleIntToEnum( list[ Random.Range( 0, list.Length ) ] );
	}
}
