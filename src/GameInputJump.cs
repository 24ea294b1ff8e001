/*
 * Sends each press on the attached UIButton to GamePlayer.main as a user jump request; all other
 * pointer events are ignored.
 */
using UnityEngine;

public class GameInputJump : MonoBehaviour
{
	private UIButton _button;

	#region MonoBehavior functions
	private void Start ()
	{
		_button = GetComponent<UIButton> ();
		_button.SetInputDelegate ( ButtonInputDelegate );
	}
	#endregion

	private void ButtonInputDelegate ( ref POINTER_INFO ptr )
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			GamePlayer.main.RequestJumpByUser();
		}
	}
}
