/*
 * Marker whose icon shows only when the debug prefs allow it. Once it scrolls past x 0, it shows
 * or hides an on-screen tutorial arrow and destroys itself. The first parameter picks the jump (0)
 * or move (1) button arrow, and the second picks show (0) or hide (1). Other values change nothing
 * but still remove the marker.
 */
using UnityEngine;

public class StageObjTutorial : MonoBehaviour
{
	private Transform		_transform;
	
	private int				_tutorialID;
	private int				_operationID;
	
	void Start()
	{
		renderer.enabled = DebugPrefs.showsStageObjectIcon;
		
		_transform = transform;
		
		StageObject			stageObject = GetComponent<StageObject>();
		_tutorialID = stageObject.param[ 0 ];
		_operationID = stageObject.param[ 1 ];
	}
	
	void Update()
	{
		// 画面の左側に来たら消えることになっているので、左に完全に出たら消える
		if ( _transform.localPosition.x < 0.0f )
		{
			if ( _tutorialID == 0 )	// ジャンプボタン
			{
				var arrow = GameObjectEx.FindChildComponent<CtrlTutorialArrow>( GameStageInput.main.gameObject, "btnJump" );
				if ( _operationID == 0 )
				{
					arrow.Show();
				}
				else if ( _operationID == 1 )
				{
					arrow.Hide();
				}
			}
			else if ( _tutorialID == 1 ) // 左移動ボタン
			{
				CtrlTutorialArrow arrow = GameObjectEx.FindChildComponent<CtrlTutorialArrow>( GameStageInput.main.gameObject, "btnMove" );
				if ( _operationID == 0 )
				{
					arrow.Show();
				}
				else if ( _operationID == 1 )
				{
					arrow.Hide();
				}
			}
			
			Destroy( gameObject );
		}
	}
}
