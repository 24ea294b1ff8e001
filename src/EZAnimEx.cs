/*
 * Overloads that make a GameObject slide into its current local position from an offset, filling
 * in a zero delay and a null completion callback.
 */
using UnityEngine;
using static EZAnimation;

public static class EZAnimEx
{
	public static AnimatePosition AnimatePositionComeBy(GameObject obj, Vector3 comeFrom, EZAnimation.Interpolator interp, float duration)
	{
		return AnimatePositionComeBy(obj, comeFrom, interp, duration, 0);
	}
	
	public static AnimatePosition AnimatePositionComeBy(GameObject obj, Vector3 comeFrom, EZAnimation.Interpolator interp,
		float duration, float delay)
	{
		return AnimatePositionComeBy (obj, comeFrom, interp, duration, delay, null);
	}
	
	public static AnimatePosition AnimatePositionComeBy(GameObject obj, Vector3 comeFrom, EZAnimation.Interpolator interp,
		float duration, float delay, CompletionDelegate del)
	{
		if (obj == null) return null;
		
		obj.active = true;
		// Moving out by comeFrom and then animating by -comeFrom ends where it started: at (0,0,0)
		// with comeFrom (0,5,0), it jumps to (0,5,0) and moves back down.
		obj.transform.localPosition += comeFrom;
		return AnimatePosition.Do (obj, ANIM_MODE.By, -comeFrom, interp, duration, delay, null, del);
	}
}
