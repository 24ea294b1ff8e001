/*
 * Shared scroll and lifetime component for stage objects. It records its starting x as a
 * stage-wide position and each frame places itself at that position minus the stage's total run
 * length plus any local movement. It destroys itself when outside minX–maxX or when the static
 * remove flag is set. Other components read the screen x through position, and a written height
 * takes effect on the next Update.
 */
using UnityEngine;

public class StageObject : MonoBehaviour
{
	/// <summary>
	/// This static flag is shared by every instance and stays set until cleared, so objects created
	/// meanwhile are destroyed on their first Update.
	/// </summary>
	private static bool		_isRemoveObject = false;

	private GameStageManager	_stageManager;
	private Transform		_transform;
	private int				_grid;
	
	private float 			_globalX;
	
	private float			_minX = -100f;
	private float			_maxX = 1060f;
	
	private int[]			_param = new int[2];
	private Vector3			_position = Vector3.zero;
	private Vector3			_appendTrans = Vector3.zero;

	
	void Start()
	{
		_stageManager = GameStageManager.main;
		_transform = transform;
		_position = _transform.localPosition;
		_appendTrans = Vector3.zero;
		
		_globalX = _position.x;
	}
	
	
	void Update()
	{
		// For example, a global x of 1200 after a run of 300 with no movement puts the object at
		// 900 on screen.
		float x = _globalX - _stageManager.totalRunLength + _appendTrans.x;
		
		_position.x = x;
		_transform.localPosition = _position;
		
		// 消える
		if ( x < _minX || _maxX < x )
		{
			Destroy( gameObject );
		}
		
		if ( _isRemoveObject )
		{
			Destroy( gameObject );
		}
	}
	
	public static bool isRemoveObject
	{
		set
		{
			_isRemoveObject = value;
		}
	}
	// 高さ
	public float height
	{
		get
		{
			return _position.y;
		}
		
		set
		{
			_position.y = value;
		}
	}
	
	// スクリーン上での表示位置
	public float position
	{
		get
		{
			return _position.x;
		}
	}
	
	// ローカル移動位置
	public float movement
	{
		get
		{
			return _appendTrans.x;
		}
		
		set
		{
			_appendTrans.x = value;
		}
	}
	
	public int grid
	{
		get
		{
			return _grid;
		}
		
		set
		{
			_grid = value;
		}
	}
	
	public int[] param
	{
		get
		{
			return _param;
		}
	}
	
	
	public float minX
	{
		get
		{
			return _minX;
		}
		
		set
		{
			_minX = value;
		}
	}
	
	public float maxX
	{
		get
		{
			return _maxX;
		}
		
		set
		{
			_maxX = value;
		}
	}
}
