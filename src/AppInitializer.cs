/*
 * In the Windows editor only, sets a windowed resolution from the two inspector fields, which
 * default to the 960×640 base view.
 */
using UnityEngine;

public class AppInitializer : MonoBehaviour {

	public int screenWidth = (int)AppConst.viewWidth;
	public int screenHeight = (int)AppConst.viewHeight;

	void Start() {
		// Screen Size initializing
		if( Application.platform == RuntimePlatform.WindowsEditor ) {
			Screen.SetResolution( screenWidth, screenHeight, false );
		}
	}
}
