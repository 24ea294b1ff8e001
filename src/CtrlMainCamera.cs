/*
 * On awake, raises the orthographic size when the screen is taller for its width than the 3:2 base
 * view, so the whole base width stays visible.
 */
using UnityEngine;

/// <summary>
/// アスペクト比が３：２以外の時にCamera.mainCamera.SetSizeする
/// </summary>
public class CtrlMainCamera : MonoBehaviour {

	void Awake() {
		int w = Screen.width;
		int h = Screen.height;
		const int base_w = (int)AppConst.viewWidth;
		const int base_h = (int)AppConst.viewHeight;

		float hwAr = (float)h / (float)w;
		float baseWhAr = (float)base_w / (float)base_h;

		// For 1024×768 the product is 0.75 × 1.5 = 1.125, so the size becomes 320 × 1.125 = 360.
		if( baseWhAr * hwAr > 1.0F ) {
			Camera.mainCamera.camera.orthographicSize = (base_h/2F) * hwAr * baseWhAr;
		}
	}
}
