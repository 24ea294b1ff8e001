/*
 * Creates stage objects by type. Each type has its own prefab, loaded from the StageObjects
 * resource folder on first use and cached in a field. Each instance is then placed at its grid
 * column and given its grid and two parameters. Unknown types and missing prefabs yield null and a
 * log line. The grid and param passed to the Goal, Comment and Spring creators go unused there;
 * all placement happens in SetupCommon.
 */
using UnityEngine;

public class StageObjectFactory
{
	private const string _prefabPath = "StageObjects/";
	
	/// <summary>
	/// One prefab cache per type, filled by LoadPrefab on first use and kept for the factory's
	/// lifetime.
	/// </summary>
	private GameObject	_prefabComment;
	private GameObject	_prefabSpring;
	private GameObject	_prefabGoal;
	private GameObject	_prefabRock;
	private GameObject	_prefabRival;
	private GameObject	_prefabBomb;
	private GameObject	_prefabWind;
	private GameObject	_prefabSwamp;
	private GameObject	_prefabRabit;
	private GameObject	_prefabTutorial;
	private GameObject	_prefabStyleRing;
	
	private GameObject	_prefabDragonRing;
	
	private GameObject	_prefabGhoul;
	private GameObject	_prefabLargeRock;
	
	
	/// <summary>
	/// Returns the new instance or null, so callers must handle null. param must hold at least two
	/// values whenever the prefab has a StageObject.
	/// </summary>
	public GameObject Create( StageObjectType objectType, int grid, int[] param )
	{
		GameObject 		ret = null;
		
		// A type without a case leaves ret null and reaches the failure log below.
		switch ( objectType )
		{
			case StageObjectType.Comment:
				ret = CreateCommentTrigger( grid, param );
				break;
				
			case StageObjectType.Goal:
				ret = CreateGoalLine( grid, param );
				break;
				
			case StageObjectType.Spring:
				ret = CreateJumpSpring( grid, param );
				break;
			case StageObjectType.Rock:
				ret = CreateRockObject();
				break;
			case StageObjectType.Rival:
				ret = CreateRivalObject();
				break;
			case StageObjectType.Bomb:
				ret = CreateBombObject();
				break;
			case StageObjectType.Wind:
				ret = CreateWindObject();
				break;
			case StageObjectType.Swamp:
				ret= CreateSwampObject();
				break;
			case StageObjectType.Rabit:
				ret = CreateRabitObject();
				break;
			case StageObjectType.Tutorial:
				ret = CreateTutorialObject();
				break;
			case StageObjectType.StyleRing:
				ret = CreateStyleRingObject();
				break;
			case StageObjectType.DragonRing:
				ret = CreateDragonRingObject();
				break;
			case StageObjectType.Ghoul:
				ret = CreateGhoulObject();
				break;
			case StageObjectType.LargeRock:
				ret = CreateLargeRockObject();
				break;
		}
		
		if ( ret != null )
		{
			SetupCommon( ret, grid, param );
		}
		else
		{
			Debug.Log( "failed to create stage object " + objectType );
		}
		
		return ret;
	}
	
	private GameObject CreateGoalLine( int grid, int[] param )
	{
		if ( LoadPrefab( ref _prefabGoal, "StageObjGoal" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabGoal ) as GameObject;
	}
	
	private GameObject CreateCommentTrigger( int grid, int[] param )
	{
		if ( LoadPrefab( ref _prefabComment, "StageObjComment" ) == false )
		{
			return null;
		}
		
		// Instantiated with no parent or position; placement is left to SetupCommon.
		return Object.Instantiate( _prefabComment ) as GameObject;	// その場にぶら下げておく
	}
	
	private GameObject CreateJumpSpring( int grid, int[] param )
	{
		if ( LoadPrefab( ref _prefabSpring, "StageObjSpring" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabSpring ) as GameObject;	// その場にぶら下げておく
	}
	
	private GameObject CreateRockObject()
	{
		if ( LoadPrefab( ref _prefabRock, "StageObjRock" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabRock ) as GameObject;
	}
	
	private GameObject CreateRivalObject()
	{
		if ( LoadPrefab( ref _prefabRival, "StageObjRival" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabRival ) as GameObject;
	}
	
	private GameObject CreateBombObject()
	{
		if ( LoadPrefab( ref _prefabBomb, "StageObjBomb" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabBomb ) as GameObject;
	}
	
	private GameObject CreateWindObject()
	{
		if ( LoadPrefab( ref _prefabWind, "StageObjWind" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabWind ) as GameObject;
	}
	
	private GameObject CreateSwampObject()
	{
		if ( LoadPrefab( ref _prefabSwamp, "StageObjSwamp" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabSwamp ) as GameObject;
	}
	
	private GameObject CreateRabitObject()
	{
		if ( LoadPrefab( ref _prefabRabit, "StageObjRabit" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabRabit ) as GameObject;
	}
	
	private GameObject CreateTutorialObject()
	{
		if ( LoadPrefab( ref _prefabTutorial, "StageObjTutorial" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabTutorial ) as GameObject;
	}
	
	private GameObject CreateStyleRingObject()
	{
		if ( LoadPrefab( ref _prefabStyleRing, "StageObjStyleRing" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabStyleRing ) as GameObject;
	}
	
	private GameObject CreateDragonRingObject()
	{
		if ( LoadPrefab( ref _prefabDragonRing, "StageObjDragonRing" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabDragonRing ) as GameObject;
	}
	
	private GameObject CreateGhoulObject()
	{
		if ( LoadPrefab( ref _prefabGhoul, "StageObjGhoul" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabGhoul ) as GameObject;
	}
	
	private GameObject CreateLargeRockObject()
	{
		if ( LoadPrefab( ref _prefabLargeRock, "StageObjLargeRock" ) == false )
		{
			return null;
		}
		
		return Object.Instantiate( _prefabLargeRock ) as GameObject;
	}
	
	/// <summary>
	/// The position is set before the new object's Start runs, so StageObject.Start takes this x as
	/// its global position; for example, grid 10 gives x = 10 × gridWidth.
	/// </summary>
	private void SetupCommon( GameObject obj, int grid, int[] param )
	{
		StageObject stageObject = obj.GetComponent<StageObject>();
		
		// 位置を合わせておく
		obj.transform.localPosition = new Vector3( AppConst.gridWidth * grid, 0.0f );
		
		// A prefab without a StageObject is still positioned but gets no grid or params. Only the
		// first two param values are copied, into the fixed two-slot array.
		if ( stageObject != null )
		{
			stageObject.grid = grid;
			stageObject.param[ 0 ] = param[ 0 ];
			stageObject.param[ 1 ] = param[ 1 ];
		}
	}
	
	/// <summary>
	/// A prefab is loaded only while its cache is null, so a failed load is retried on each later
	/// call. Returns whether a prefab is now available.
	/// </summary>
	private bool LoadPrefab( ref GameObject prefab, string name )
	{
		if ( prefab == null )
		{
			prefab = Resources.Load( _prefabPath + name, typeof(GameObject) ) as GameObject;
		}
		
		return prefab != null;
	}
}
