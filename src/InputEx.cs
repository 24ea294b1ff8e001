/*
 * Keyboard helpers that treat left and right modifier keys alike and report a key press only while
 * its modifier is held.
 */
using UnityEngine;

public static class InputEx
{
	public static bool GetShiftKey()
	{
		return Input.GetKey (KeyCode.RightShift) || Input.GetKey (KeyCode.LeftShift);
	}
	
	public static bool GetCtrlKey()
	{
		return Input.GetKey (KeyCode.RightControl) || Input.GetKey (KeyCode.LeftControl);
	}
	
	public static bool GetAltKey()
	{
		return Input.GetKey (KeyCode.RightAlt) || Input.GetKey (KeyCode.LeftAlt);
	}
	
	public static bool GetKeyDownWithShift(KeyCode key)
	{
		if (Input.GetKey (KeyCode.RightShift) || Input.GetKey (KeyCode.LeftShift)) {
			// GetKeyDown is true only on the frame the key goes down, so this fires once per
			// press, and only if Shift is already held on that frame.
			return Input.GetKeyDown(key);
		}
		return false;
	}
	
	public static bool GetKeyDownWithCtrl(KeyCode key)
	{
		if (Input.GetKey (KeyCode.RightControl) || Input.GetKey (KeyCode.LeftControl)) {
			return Input.GetKeyDown(key);
		}
		return false;
	}

	public static bool GetKeyDownWithAlt(KeyCode key)
	{
		if (Input.GetKey (KeyCode.RightAlt) || Input.GetKey (KeyCode.LeftAlt)) {
			return Input.GetKeyDown(key);
		}
		return false;
	}
}
