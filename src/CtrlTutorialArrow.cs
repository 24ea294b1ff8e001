/*
 * Shows or hides the PackedSprite children that ForEachChildComponentIn visits, all at once. The
 * arrows start hidden, and Show restarts each sprite's first animation.
 */
using UnityEngine;

public class CtrlTutorialArrow : MonoBehaviour {

	#region variables

	public PackedSprite[] sprArrows;

	#endregion

	#region Messages

	void Start() {
		Hide();
	}

	#endregion

	#region Methods

	public void Show() {
		gameObject.ForEachChildComponentIn<PackedSprite>( false, ( spr ) => {
			spr.Hide( false );
			spr.PlayAnim( 0 );
		});
	}

	public void Hide() {
		gameObject.ForEachChildComponentIn<PackedSprite>( false, ( spr ) => {
			spr.Hide( true );
		});
	}

	#endregion
}
