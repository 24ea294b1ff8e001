/*
 * Rock obstacle that follows the stage ground height each frame and may post a comment once it
 * scrolls into view. It pulses a glow sprite while the player is in, or switching to, the Land
 * style. On contact it damages the player unless the player is in Land style, then plays its break
 * animation, an explosion and a sound.
 */
using UnityEngine;

public class StageObjRock : MonoBehaviour
{
	private IStageSequence	_stageSequence;
	private PackedSprite	_sprite;
	private StageObject		_stageObject;
	
	[SerializeField]
	private PackedSprite	_effBright;
	
	private bool			_commentInsert;
	
	private float			_colorDirection = 1.0f;
	
	void Start()
	{
		_stageSequence = GameStageManager.main.stageSequence;
		_sprite = GetComponent<PackedSprite>();
		_stageObject = GetComponent<StageObject>();
		
		// Shown on the first rock ever met, which also marks the Rock tutorial as passed;
		// after that roughly 10% of rocks get a comment.
		_commentInsert = !SaveData.main.CheckAndFlagTutorialPassed((int)TutorialPassedFlag.Rock) ||
						 Random.Range( 0, 100 ) < 10;
	}
	
	void Update()
	{
		_stageObject.height = _stageSequence.GetHeight( _stageObject.grid );
		
		if ( _commentInsert && _stageObject.position < AppConst.viewWidth )
		{
			GameCommentView.main.SetCategorizedComment( CommentMaster.Category.ObjRock );
			_commentInsert = false;
		}
		
		updateBrightEffect();
	}
	
	private void updateBrightEffect()
	{
		GamePlayer		player = GamePlayer.main;
		
		bool isLand = (player.style == GamePlayer.Style.Land || player.nextStyle == GamePlayer.Style.Land );
		
		if ( isLand )
		{
			var c = _effBright.Color;
			var a = c.a;
			
			// Alpha moves 2 per second in the current direction. A step that would leave the
			// 0.2–0.95 range is dropped and the direction flips, so alpha bounces inside that
			// range. For example, 0.94 plus 0.02 gives 0.96, so alpha stays at 0.94 and starts
			// falling.
			a += 2.0f * Time.deltaTime * _colorDirection;
			if ( a < 0.2f || 0.95f < a )
			{
				_colorDirection *= -1.0f;
			}
			else
			{
				c.a = a;
			}
			_effBright.SetColor( c );
		}
		
		_effBright.Hide( !isLand );
	}
	
	private void OnTriggerEnter( Collider other )
	{
		if ( other.tag == "Player" )
		{
			GamePlayer		player = GamePlayer.main;
			
			bool isLand = (player.style == GamePlayer.Style.Land || player.nextStyle == GamePlayer.Style.Land );
			
			if ( !isLand )
			{
				player.RequestDamage();
			}
			
			_sprite.PlayAnim( 0 );
			
			EffExplosion	exp = EffectManager.GetExplosion();
			Vector3		pos = gameObject.transform.localPosition;
			if ( _sprite.width > 32.0f )
			{
				exp.Animate(pos.x + 32, pos.y);
			}
			else
			{
				exp.Animate(pos.x + 16, pos.y);
			}
			
			AudioManager.main.PlaySe( "se_break" );
		}
	}
}
