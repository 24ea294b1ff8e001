/*
 * Spring that follows the ground height and plays a tutorial sprite when its first parameter is 1.
 * It posts the spring tutorial comment once when it comes into view. While the player overlaps it
 * with a jump count of zero, it launches the player at a fixed speed, plays a sound and its own
 * animation, and posts a comment 30% of the time.
 */
using UnityEngine;

public class StageObjSpring : MonoBehaviour
{
	private const float	_jumpSpeed = 700.0f;
	public PackedSprite sprTutorial;
	
	private IStageSequence	_stageSequence;
	private StageObject		_stageObject;
	
	private bool			_commentInsert;
	
	void Start()
	{
		_stageSequence = GameStageManager.main.stageSequence;
		_stageObject = GetComponent<StageObject>();
		DebugEx.Log( 2, "spring param:" + _stageObject.param[ 0 ] );
		
		if ( _stageObject.param[ 0 ] == 1 )
		{
			sprTutorial.PlayAnim( 0 );
		}
		
		// 取り敢えず全部ここでチェック
		_commentInsert = !SaveData.main.CheckAndFlagTutorialPassed( (int)TutorialPassedFlag.Spring );
	}
	
	void Update()
	{
		_stageObject.height = _stageSequence.GetHeight( _stageObject.grid );
		
		if ( _commentInsert && _stageObject.position < AppConst.viewWidth )
		{
			GameCommentView.main.SetCategorizedComment( CommentMaster.Category.TutoSpring );
			_commentInsert = false;
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		OnTrigger( other );
	}
	
	/// <summary>
	/// Handling Stay as well as Enter means a player already touching the spring still gets
	/// launched when its jump count returns to zero.
	/// </summary>
	void OnTriggerStay( Collider other )
	{
		OnTrigger( other );
	}
	
	void OnTrigger( Collider other )
	{
		if ( other.tag == "Player" )
		{
			GamePlayer		player = GamePlayer.main;
			
			if ( player.jumpCount == 0.0f )
			{
				AudioManager.main.PlaySe( "se_jump_power" );
				player.RequestJump( _jumpSpeed, false ); // 力をしっかり与える。ただしキーは離さない
				
				if ( Random.Range( 0, 100 ) < 30 )
				{
					GameCommentView.main.SetCategorizedComment( CommentMaster.Category.GameSpring );
				}
				
				// フィードバック(エフェクトはあった方がいい)
				PackedSprite		spr = GetComponent<PackedSprite>();
				spr.PlayAnim( 0 );
			}
		}
	}
}
