/*
 * Holds one stage sequence: a fixed 4096-entry height field with one ushort per grid, object
 * commands keyed and sorted by grid, and header values such as world, scales and goal grid. The
 * editing methods shift, clear or copy ranges of heights and move the commands in the same range,
 * so both stay aligned by grid. Because commands are keyed by grid, at most one command can exist
 * per grid, and adding a second at the same grid throws.
 */
using System.Collections.Generic;
using System;

public class StageSeqData
{
	public const int bufferLength = 1024 * 4;
	public const int objectCount = 256;
	
	private int _worldIndex;
	private float _timeScale = 1.0f;
	private float _scrollScale = 1.0f;
	private int _dataLength;
	private int _gridToGoal;
	
	public bool heightBiasEnabled;
	public int heightBiasMin;
	public int heightBiasMax;
	public int repeatMin;
	public int repeatMax;
	
	private ushort[] _heightField;
	
	/// <summary>
	/// The key is always the command's own grid; every method here that moves a command removes it
	/// and re-adds it under the new grid.
	/// </summary>
	private SortedList<int, StageObjectCommand> _objectCommandList;
	
	public StageSeqData()
	{
		_heightField = new ushort[bufferLength];
		_objectCommandList = new SortedList<int, StageObjectCommand>(objectCount);
	}
	
	//deep copy constructor
	public StageSeqData(StageSeqData other)
	{
		_heightField = new ushort[bufferLength];
		// Copies all bufferLength heights. The SortedList constructor copies the entries, and
		// since StageObjectCommand is a struct the copies share nothing with other.
		Array.Copy(other.heightField, _heightField, bufferLength);
		_objectCommandList = new SortedList<int, StageObjectCommand>(other._objectCommandList);
		// Keeps at least objectCount capacity even if other held fewer commands.
		_objectCommandList.Capacity = Math.Max(objectCount, _objectCommandList.Count);
		_worldIndex = other._worldIndex;
		_timeScale = other._timeScale;
		_scrollScale = other._scrollScale;
		_dataLength = other._dataLength;
		_gridToGoal = other._gridToGoal;
		heightBiasEnabled = other.heightBiasEnabled;
		heightBiasMin = other.heightBiasMin;
		heightBiasMax = other.heightBiasMax;
		repeatMin = other.repeatMin;
		repeatMax = other.repeatMax;
	}
	
	// create from partial data
	public StageSeqData(StageSeqData other, int index, int length)
	{
		_heightField = new ushort[bufferLength];
		// Heights from index to index+length move to the start and the rest stay zero. Commands in
		// that range are rebased, e.g. index 100 turns grid 130 into grid 30. Header values are
		// not copied and keep their defaults.
		Array.Copy(other.heightField, index, _heightField, 0, length);
		
		_objectCommandList = new SortedList<int, StageObjectCommand>(objectCount);
		
		int end = index + length;
		foreach ( StageObjectCommand command in other.objectCommandList.Values )
		{
			if ( index<=command.grid && command.grid<end )
			{
				StageObjectCommand temp = command;
				temp.grid -= index;
				_objectCommandList.Add(temp.grid, temp);
			}
		}
	}

	public void SetTriangleWave(int step, int waveLength, int baseHeight)
	{
		for ( int i=0; i<bufferLength; i++ )
		{
			int ph = i % waveLength;
			// Rises by step per grid for the first half of each period, then falls; e.g. step 2
			// and waveLength 10 give 0,2,4,6,8,10,8,6,4,2 before baseHeight is added. waveLength
			// must be nonzero.
			ph = (ph < waveLength/2) ? ph * step : waveLength * step - ph * step;
			_heightField[i] = (ushort)(ph + baseHeight);
		}
	}

	/// <summary>
	/// Resets the header values and fills every height with defaultHeight; repeatMin and repeatMax
	/// are left as they were.
	/// </summary>
	public void Clear(int defaultHeight)
	{
		heightBiasEnabled = false;
		heightBiasMin = 0;
		heightBiasMax = 0;
		
		_worldIndex = 0;
		_dataLength = 0;
		_gridToGoal = 0;
		
		_timeScale = 1.0f;
		_scrollScale = 1.0f;
		
		for ( int i=0; i<bufferLength; i++ )
		{
			_heightField[i] = (ushort)defaultHeight;
		}
		
		_objectCommandList.Clear();
	}
	
	/// <summary>
	/// Zeroes the heights in [index, index+length) and drops the commands there; nothing after the
	/// range moves.
	/// </summary>
	public void Clear(int index, int length)
	{
		int end = index + length;
		for ( int i=index; i<end; i++ )
		{
			_heightField[i] = 0;
		}
		
		// delete object commands
		List<StageObjectCommand> commandList = new List<StageObjectCommand>(_objectCommandList.Values);
		// Iterates over a copy because removing entries while enumerating the SortedList's Values
		// would throw.
		foreach ( StageObjectCommand command in commandList )
		{
			if ( index<=command.grid && command.grid<end ) 
			{
				_objectCommandList.Remove(command.grid);
			}
		}
		DebugEx.Log(1, "StageData Clear: {0}-{1}", index, end-1);
	}
	
	public void Delete(int index, int length)
	{
		int end = index + length;
		// Shifts later heights down by length; e.g. Delete(10, 5) moves grid 15 to 10 and zeroes
		// the last 5 entries.
		for ( int i=index; i<bufferLength-length; i++ )
		{
			_heightField[i] = _heightField[i+length];
		}
		
		// offset and delete object commands
		List<StageObjectCommand> commandList = new List<StageObjectCommand>(_objectCommandList.Values);
		foreach ( StageObjectCommand command in commandList )
		{
			if ( index<=command.grid && command.grid<end ) 
			{
				_objectCommandList.Remove(command.grid);
			}
			else if ( end <= command.grid )
			{
				// Commands after the range move down by length. Walking in ascending order means
				// each target grid was already emptied, either by a removal or by an earlier move.
				_objectCommandList.Remove(command.grid);
				StageObjectCommand temp = command;
				temp.grid -= length;
				_objectCommandList.Add(temp.grid, temp);
			}
		}
		
		for ( int i=bufferLength-length; i<bufferLength; i++ )
		{
			_heightField[i] = 0;
		}
		DebugEx.Log(1, "StageData Delete: {0}-{1}", index, end-1);
	}
	
	public void InsertEmpty(int index, int length)
	{
		int end = index + length;
		// offset move
		for ( int i=bufferLength-1; i>=end; i-- )
		{
			// Copies from the top down so each source is read before it is overwritten; the last
			// length heights fall off the end of the buffer.
			_heightField[i] = _heightField[i-length];
		}
		for ( int i=index; i<end; i++ )
		{
			_heightField[i] = 0;
		}
		
		// offset object commands
		List<StageObjectCommand> commandList = new List<StageObjectCommand>(_objectCommandList.Values);
		// Walking from the highest grid down means each shifted command lands on a grid already
		// vacated, so Add finds no duplicate key.
		commandList.Reverse();
		
		foreach ( StageObjectCommand command in commandList )
		{
			if ( index<=command.grid )
			{
				_objectCommandList.Remove(command.grid);
				StageObjectCommand temp = command;
				temp.grid+=length;
				_objectCommandList.Add(temp.grid, temp);
			}
		}
	}
	
	/// <summary>
	/// Opens a gap of length at dstIndex, then fills it from src; heights and commands at or after
	/// dstIndex move up by length.
	/// </summary>
	public void Insert(int dstIndex, StageSeqData src, int srcIndex, int length)
	{
		InsertEmpty(dstIndex, length);
		OverWrite(dstIndex, src, srcIndex, length);
		DebugEx.Log(1, "StageData Insert: {0}-{1}", dstIndex, dstIndex+length-1);
	}
	
	public void OverWrite(int dstIndex, StageSeqData src, int srcIndex, int length)
	{
		int end = srcIndex + length;
		// Clearing first removes the old commands in the target range, so the Adds below find no
		// existing key there.
		Clear(dstIndex, length);
		
		for ( int i=0; i<length; i++ )
		{
			_heightField[dstIndex+i] = src.heightField[srcIndex+i];
		}
		foreach ( StageObjectCommand command in src.objectCommandList.Values )
		{
			if ( srcIndex<=command.grid && command.grid<end ) 
			{
				StageObjectCommand temp = command;
				// Rebases from source to target; e.g. srcIndex 20 and dstIndex 100 put a command
				// at grid 25 onto grid 105.
				temp.grid = command.grid - srcIndex + dstIndex;
				_objectCommandList.Add(temp.grid, temp);
			}
		}
		
		DebugEx.Log(1, "StageData OverWrite: {0}-{1}", dstIndex, dstIndex+length-1);
	}
	
    // read only
    public ushort[] heightField{ get{return _heightField;}}
	/// <summary>
	/// Returns the live array and list, not copies; the serializer fills them in place.
	/// </summary>
	public SortedList<int, StageObjectCommand> objectCommandList{ get{return _objectCommandList;}}
	public int dataLength{ get{ return _dataLength; } set { _dataLength = value; } }
	
	// total data
	public int worldIndex{ get{ return _worldIndex; } set { _worldIndex = value; }}
	public float timeScale{ get{ return _timeScale; } set { _timeScale = value; }}
	public float scrollScale{ get{ return _scrollScale; } set { _scrollScale = value; }}
	public int gridToGoal{ get{ return _gridToGoal; } set { _gridToGoal = value; }}
}

/// <summary>
/// A value type, so assigning a command to a local, as the editing methods do before changing grid,
/// yields an independent copy.
/// </summary>
public struct StageObjectCommand
{
    public int type;
    public int grid;
    public int param0;
    public int param1;
    public StageObjectCommand(int _type, int _grid, int _param0, int _param1)
    {
        type = _type;
        grid = _grid;
        param0 = _param0;
        param1 = _param1;
    }
}
