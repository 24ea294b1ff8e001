/*
 * Test driver that loops a belt animation through a three-step sequence. Step 0 requests a
 * transform to Flame unless manual is set, step 1 requests a dragon summon, and step 2 waits two
 * seconds and returns to step 0. The callbacks advance the step and clear the busy flag, which
 * holds back new requests while an animation runs.
 */
using UnityEngine;

public class TesterCtrlFourzeBelt : MonoBehaviour
{
	private GameCtrlBelt	_ctrlBelt;
	
	private StateManager	_state = new StateManager();
	private bool			isAnimation;
	
	public bool				manual = true;
	
	void Start()
	{
		_ctrlBelt = GameObjectEx.FindChildComponent<GameCtrlBelt>( gameObject, "theBelt" );
		
		_state.ChangeState( StateMain );
	}
	
	void Update()
	{
		_state.Execute();
	}
	
	//----
	
	private void StateMain()
	{
		if ( _state.sequence == 0 )
		{
			if ( isAnimation )
			{
				return;
			}
			
			if ( manual )
			{
			
			}
			else
			{
				_ctrlBelt.RequestTransformFromRider( GamePlayer.Style.Flame, ToNextDelegate );
			}
			isAnimation = true;
		}
		else if ( _state.sequence == 1 )
		{
			if ( isAnimation )
			{
				return;
			}
			
			_ctrlBelt.RequestSummonDragon( ToNextDelegateDra );
			isAnimation = true;
		}
		else if ( _state.sequence == 2 )
		{
			_state.WaitForSeconds( 2.0f );
			
			_state.sequence = 0;
		}
	}
	
	//----
	
	private void ToNextDelegate( GamePlayer.Style next )
	{
		_state.sequence ++;
		isAnimation = false;
	}
	
	private void ToNextDelegateDra()
	{
		_state.sequence ++;
		isAnimation = false;
	}
}
