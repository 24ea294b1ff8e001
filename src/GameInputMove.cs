/*
 * Implements a drag control for movement. The button records where the pointer was pressed and
 * slides its own sprite by the horizontal drag offset, clamped to ±128. Every frame the offset
 * exceeds 5 units either way, it sends GamePlayer.main a move request of +60 or -60. Release,
 * release-off and tap reset the offset and the sprite position.
 */
using UnityEngine;

public class GameInputMove : MonoBehaviour
{
	private const float _spriteDragRange = 128f;
	private const float _frontMoveValue = 60f;
	private const float _backMoveValue = -60f;

	private Transform _transform;
	private UIButton _button;
	private float _threshold = 5f;

	private int _prevInput = 0;
    private Vector3 _pressPos = Vector3.zero;
	private Vector3 _dragPos = Vector3.zero;
	private Vector3 _originPos = Vector3.zero;
	
	#region MonoBehavior functions
	private void Start ()
	{
		_transform = transform;
		_originPos = _transform.localPosition;

		_button = GetComponent<UIButton>();
		_button.SetInputDelegate ( ButtonInputDelegate );
	}

	public void Initialize ()
	{
		_pressPos = Vector3.zero;
		_dragPos = Vector3.zero;
		_transform.localPosition = _originPos;
	}

	private void Update ()
	{
		// Example: a drag offset of 20 requests +60 on every frame, -20 requests -60, and 3
		// requests nothing.
		if ( _dragPos.x != 0f ) {
			if ( _dragPos.x > _threshold ) {
				if ( _prevInput != 1 ) {
					GamePlayer.main.RequestMoveByUser(_frontMoveValue);
				}
				else {
					GamePlayer.main.RequestMoveByUser(_frontMoveValue);
				}
				_prevInput = 1;
			}
			else if ( _dragPos.x < -_threshold ) {
				GamePlayer.main.RequestMoveByUser(_backMoveValue);
				_prevInput = -1;
			}
			else {
				_prevInput = 0;
			}
		}
		else {
			_prevInput = 0;
		}
	}

	private void ButtonInputDelegate ( ref POINTER_INFO ptr )
	{
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			_pressPos = ptr.devicePos;
		}

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) {
			_dragPos = ptr.devicePos - _pressPos;

			Vector3 pos = _originPos;
			// The clamp only limits the sprite's travel; Update decides using the unclamped
			// offset.
			pos.x += Mathf.Clamp ( _dragPos.x, -_spriteDragRange, _spriteDragRange );
			_transform.localPosition = pos;
		}

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			// Zeroing _dragPos stops the move requests from the next Update onward.
			_pressPos = Vector3.zero;
			_dragPos = Vector3.zero;
			_transform.localPosition = _originPos;
		}
	}
	#endregion
}
