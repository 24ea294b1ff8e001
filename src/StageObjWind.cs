/*
 * Marker that, once it scrolls past x 0, starts or ends the global wind effect according to its
 * first parameter and then destroys itself. A start marker sets the air and on-ground forces from
 * its second parameter: 0 picks the down-wind pair, and any other value picks the up-wind pair. A
 * start marker may also post a wind comment. Neither command does anything when no GameWindEffect
 * exists.
 */
using UnityEngine;

public class StageObjWind : MonoBehaviour
{
	public enum CommandType
	{
		Start,
		End,
	}
	
	private StageObject		_stageObject;
	
	private CommandType		_commandType;
	private Transform		_transform;
	private int				_direction;
	private bool			_commentInsert;
	
	// 力はよくわからないので調整して
	[SerializeField]
	private float			_downWindPower = 80.0f;
	[SerializeField]
	private float			_downWindPowerOnGround = 20.0f;
	
	[SerializeField]
	private float			_upWindPower = -80.0f;
	[SerializeField]
	private float			_upWindPowerOnGround = -20.0f;
	
	void Start()
	{
		renderer.enabled = DebugPrefs.showsStageObjectIcon;
		
		_transform = transform;
		_stageObject = GetComponent<StageObject>();
		_commandType = (CommandType)_stageObject.param[ 0 ];
		_direction = _stageObject.param[ 1 ];
		
		// This is decided at Start for every marker, though only a start command reads it.
		_commentInsert = !SaveData.main.CheckAndFlagTutorialPassed( (int)TutorialPassedFlag.Wind ) ||
						 Random.Range( 0, 100 ) < 30;
		
		Debug.Log( "Start: StageObjWind" );
	}
	
	void Update()
	{
		if ( _transform.localPosition.x < 0.0f )
		{
			switch ( _commandType )
			{
				case CommandType.Start:
					CommandStart();
					break;
					
				case CommandType.End:
					CommandEnd();
					break;
			}
			
			Destroy( gameObject );
		}
	}
	
	private void CommandStart()
	{
		if ( GameWindEffect.main != null )
		{
			GameWindEffect.main.windForce =  (_direction == 0) ? _downWindPower : _upWindPower;
			GameWindEffect.main.windForceOnGround =  (_direction == 0) ? _downWindPowerOnGround : _upWindPowerOnGround;
			
			GameWindEffect.main.StartEffect();
			
			// 風の方向がおかしいのでその辺フォローする
			if ( _commentInsert )
			{
				GameCommentView.main.SetCategorizedComment( CommentMaster.Category.ObjWind );
				_commentInsert = false;
			}
		}
	}
	
	private void CommandEnd()
	{
		if ( GameWindEffect.main != null )
		{
			GameWindEffect.main.EndEffect();
		}
	}
}
