/*
 * Spawns stage objects as the run advances. Start waits until the GameStageManager reports ready,
 * then takes its stage sequence, builds a factory and resets state, and only after that does
 * Update act. Each time the truncated run grid changes, Update asks for commands up to 62 grids
 * ahead. SpawnObjects scans from the first grid not yet scanned up to that end, so between resets
 * no grid is scanned twice. Spawned objects are parented under this transform, which Initialize
 * and RemoveAllObjects empty.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class StageObjectManager : MonoBehaviour
{
	private Transform _transform = null;
	private StageObjectFactory _factory = null;
	private GameStageManager _stageManager;
	private IStageSequence _stageSequence = null;
	/// <summary>
	/// Stays false until Start has finished, so Update does nothing before the sequence and factory
	/// exist.
	/// </summary>
	private bool _ready = false;
	
	private int _curRunGrid = 0;
	private const int _spawnRangeMin = -2;
	private const int _spawnRangeMax = 62;
	/// <summary>
	/// _curSpawnRangeMax holds the end passed on the last spawn; _nextCommandGrid is the first grid
	/// SpawnObjects has not yet scanned.
	/// </summary>
	private int _curSpawnRangeMax = 0;
	private int _nextCommandGrid = 0;
	
    IEnumerator Start()
    {
    	_transform = this.transform;
    	
    	// wait ready of stageManager
		_stageManager = GameStageManager.main;
    	while (!_stageManager.ready)
    	{
    		yield return null;
    	}
    	
    	_stageSequence = _stageManager.stageSequence;
    	_factory = new StageObjectFactory();
    	
    	Initialize();
    	
    	_ready = true;
    	
    	DebugEx.LogMethod(1, this);
    }
    
    public void Update()
    {
    	if ( !_ready )	return;
    	
    	// Example: totalRunGrid 10.7 truncates to 10, giving start 8 and end 72; the start passed
    	// on is the larger of the previous end and 8.
    	if ( _curRunGrid != (int)_stageManager.totalRunGrid )
    	{
    		// spawn 
    		_curRunGrid = (int)_stageManager.totalRunGrid;
    		int start = _curRunGrid +_spawnRangeMin;
    		int end = _curRunGrid +_spawnRangeMax;
	    	SpawnObjects(Mathf.Max(_curSpawnRangeMax, start), end);
    		_curSpawnRangeMax = end;
    	}
    }
    
    public void Initialize()
    {
		_stageManager = GameStageManager.main;
		_stageSequence = _stageManager.stageSequence;
    	// Starting at -1 makes the first Update at run grid 0 see a change and spawn.
    	_curRunGrid = -1;
    	_curSpawnRangeMax = 0;
    	_nextCommandGrid = 0;
    	_transform.gameObject.DestroyAllChildren();
    }
    
    public void RemoveAllObjects()
    {
    	_transform.gameObject.DestroyAllChildren();
    }
    
    public void SpawnObjects(int startGrid, int endGrid)
    {
    	StageObjectCommand command = new StageObjectCommand();
    	
    	for ( int grid=_nextCommandGrid; grid<endGrid; grid++ )
    	{
    		if ( _stageSequence.TryGetCommand(grid, ref command) )
    		{
    			SpawnObject(ref command);
    		}
    	}
    	
    	// Max keeps the scan position from moving back when a smaller end is passed.
    	_nextCommandGrid = Mathf.Max(_nextCommandGrid, endGrid);
    }
    
    public void SpawnObject(ref StageObjectCommand command)
    {
    	int[] param = new int[2] { command.param0, command.param1 };
    	GameObject obj = _factory.Create((StageObjectType)command.type, command.grid, param);
    	if ( obj!=null )
    	{
    		obj.transform.parent = _transform;
	    	DebugEx.Log(0, "spawn {0} at grid {1}", obj.name, command.grid);
    	}
    }
    
    void Awake()
    {
    	// The first instance to wake becomes main; later instances leave it unchanged.
    	if ( _main==null )
    	{
    		_main = this;
    	}
    }
    
    static StageObjectManager _main = null;
    public static StageObjectManager main{ get{ return _main;} }
}
