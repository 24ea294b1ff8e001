/*
 * Generates an endless stage on demand. GetHeight triggers Generate whenever a grid at or past the
 * generated end is asked for. Generate picks the next part from the loaded part data, bridges from
 * the previous end height with an interval slope, then appends the part. Heights live in a
 * 1024-entry ring buffer indexed by grid modulo its length, and object commands sit in a sorted
 * list that is trimmed as it grows. Generate also raises the part level with distance and, at
 * stepped grid intervals, toggles rivals and schedules ring and dragon parts. LoadAllParts must
 * run before the first Generate, because parts are looked up in the dictionary it fills.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StageSeqDynamic : IStageSequence
{
	/// <summary>
	/// Grids further than this behind the generated end are overwritten as new parts are written.
	/// </summary>
	public const int bufferLength = 1024;
	public const int randomGenStep = 64;
	public const int rivalStep = 1000;
    public const int ringStep = 500;
    public const int dragonStep = 800;

    private StageSeqSerializer _serializer = new StageSeqSerializer();
    private string _partName = string.Empty;
    private string _stackPartName = string.Empty;
	private int _partLevel = 0;
	private int _startPartLevel = 0;
	private bool _constantLevel = false;
	
	private SortedList<int, StageObjectCommand> _objectCommandList;
	
	private Dictionary<string, StageSeqData> _partData;
	private ushort[] _heightField;
	private ushort[] _bufferField;
	private int _partIndex;
	private StageSeqData _currentPart;
	private ushort _partEndHeight = 0;
	private int _partBias;
	
	/// <summary>
	/// Every rivalStep grids, Generate alternates between sending a rival in and taking it out; the
	/// id advances after each exit, cycling through 0 to 3.
	/// </summary>
	private int _nextRivalGrid = rivalStep;
	private int _currentRivalId = 0;
	private bool _currentRivalState = false;

    /// <summary>
    /// _nextRingGrid is the jittered trigger grid and _nextRingBorder the regular 500-grid mark it
    /// is derived from; the dragon pair works the same way with 800.
    /// </summary>
    private int _nextRingGrid = ringStep;
    private int _nextRingBorder = ringStep;

    private int _nextDragonGrid = dragonStep;
    private int _nextDragonBorder = dragonStep;

    private bool _isPartStack = false;
	
    private bool _isInsertStartRing = false;

	// generate
	private int _bufferEndIndex = 0;
	/// <summary>
	/// The first grid not yet generated; heights exist only for grids below it.
	/// </summary>
	private int _gridEndIndex = 0;
	private int _levelUpGridStep = 1000;

	
	public StageSeqDynamic()
	{
		// heightfield buffer
		_heightField = new ushort[bufferLength];
		_bufferField = new ushort[bufferLength];
		_objectCommandList = new SortedList<int, StageObjectCommand>(StageSeqData.objectCount);
		
		Initialize();
	}
	
	public void Initialize()
	{
		_gridEndIndex = 0;
		_partLevel = 0;
		_nextRivalGrid = rivalStep;
        _nextRingGrid = ringStep;
        _nextRingBorder = ringStep;
        _nextDragonGrid = dragonStep;
        _nextDragonBorder = dragonStep;
		_currentRivalState = false;
		_currentRivalId = 0;
		// On Normal difficulty the first generated part is forced to a fixed ring part.
		_isInsertStartRing = ( SaveData.main.stageDifficulty == StageDifficulty.Normal );
		
		// clear heightfield
		Array.Clear(_heightField, 0, _heightField.Length);

		_objectCommandList.Clear();
		
		// The intro ground fills grids from 0, so the first Generate appends after it.
		GenerateFirst();
	}
	
	public float GetHeight(int grid)
	{
		// A request at or beyond the end appends one slope and one part; if that is still short, 0
		// is returned rather than generating further.
		if ( _gridEndIndex <= grid )
		{
			Generate();
		}
		
		// Grids before the start read as the intro ground height.
		if ( grid < 0 )
		{
			return AppConst.arcadeIntroGroundHeight;
		}
		
		if ( _gridEndIndex <= grid )
		{
			return 0f;
		}

		// Modulo maps the grid into the ring buffer, e.g. grid 1500 reads slot 476.
		return _heightField[grid%bufferLength];
	}
	
	public bool TryGetCommand(int grid, ref StageObjectCommand command)
	{
		if ( _objectCommandList.TryGetValue(grid, out command) )
		{
			return true;
		}
		
		return false;
	}

	public void ClearStackToEnd(int beginGrid)
	{
		// The number of generated grids at or past beginGrid; e.g. end 900 and begin 850 give 50.
		int length = _gridEndIndex - beginGrid;
		DebugEx.Log(2, "{0}", "len:" + length + " end:" + _gridEndIndex + " begin:" + beginGrid);

		if ( length <= 0 ) return;

		ushort[] zeroHeights = new ushort[length];

		for ( int i  = 0; i < zeroHeights.Length; i++ )
		{
			zeroHeights[i] = 0;
		}

		// Zeroes the buffer slots of the discarded grids before the end is moved back to beginGrid,
		// where the next slope starts from the height kept there.
		OverWrite(beginGrid, zeroHeights, 0, length, 0);

		_gridEndIndex = beginGrid;
		// The grid just before beginGrid is still below the new end, so GetHeight reads it without
		// generating.
		_partEndHeight = (ushort)GetHeight(beginGrid - 1);

		// All pending commands are dropped, not just those past beginGrid.
		_objectCommandList.Clear();


	}

    /// <summary>
    /// The stored name replaces the part the next Generate would pick, for that one Generate only.
    /// </summary>
    public void PushNextPart(string partName)
    {
        _stackPartName = partName;
        _isPartStack = true;

    }



  
    
    /// <summary>
    /// Appends randomGenStep random heights from 1 to 19 starting at _bufferEndIndex.
    /// </summary>
    private void GenerateRandom()
    {
    	for ( int i=0; i<randomGenStep; i++ )
    	{
    		int index = (_bufferEndIndex + i) % bufferLength;
    		_heightField[index] = (ushort)UnityEngine.Random.Range(1, 20);
    	}
    	_gridEndIndex += randomGenStep;
    	_bufferEndIndex = (_bufferEndIndex + randomGenStep) % bufferLength;;
    }
   
    private void Generate()
    {
		// PartLevel Update
		if ( !_constantLevel )
		{
			// The level rises by one every _levelUpGridStep grids from the start level and is
			// capped at 9; e.g. step 1000, start 2 and end 3500 give level 5.
			int newLevel = Mathf.Clamp(_gridEndIndex/_levelUpGridStep + _startPartLevel, 0, 9);		
			if ( newLevel != _partLevel )
			{
				_partLevel = newLevel;
			}
		}

		// Checked only when a part is appended, so the toggle happens at the first part boundary
		// at or past the step grid.
		if (_gridEndIndex >= _nextRivalGrid) 
		{
			if (_currentRivalState == true) 
			{
				GameRival.main.RequestExit ();
				_currentRivalId = (_currentRivalId + 1) % 4;
				AudioManager.main.PlayBgm("bgm_game1");
			}
			else 
			{
				GameRival.main.RequestExitAndRespawn (_currentRivalId);
			}
			_currentRivalState = !_currentRivalState;
			_nextRivalGrid += rivalStep;

		}
		// A normal part is chosen first. A due ring or dragon part, then the start ring, then a
		// pushed part each override it, so the last one that applies wins.
		_partIndex = ArcadeLevelMaster.instance.SelectRandomly (_partLevel);
		_partName = ArcadeLevelMaster.instance.GetNameFromIndex (_partIndex);


        if (_gridEndIndex >= _nextRingGrid)
        {
            _partIndex = GetLeveledRingPart();
            _partName = RingPartsMaster.instance.GetNameFromIndex(_partIndex);
            // The next ring grid jitters around the border: border 500 and a roll of 40 give 500 +
            // 460 = 960, then the border moves on to 1000.
            _nextRingGrid = _nextRingBorder + (ringStep - UnityEngine.Random.Range(-100, 100));
            _nextRingBorder += ringStep;

			DebugEx.Log(2, "{0}", "NextRing -> grid:" + _nextRingGrid + " , border:" + _nextRingBorder);

        }
        else if (_gridEndIndex >= _nextDragonGrid)
        {
            // Dragon parts are chosen only when no ring part is due at the same boundary, and
            // their timing jitters by about 150 grids.
            _partIndex = RingPartsMaster.instance.SelectRandomlyDragon(_partLevel);
            _partName = RingPartsMaster.instance.GetNameFromIndex(_partIndex);
            _nextDragonGrid = _nextDragonBorder + (dragonStep - UnityEngine.Random.Range(-150,150));
            _nextDragonBorder += dragonStep;
        }


		// Manual Insert
        if ( _isInsertStartRing )
        {
			_partName = "ring4_4";
            _isInsertStartRing = false;
        }


        if (_isPartStack)
        {
            _partName = _stackPartName;
            _stackPartName = string.Empty;
            _isPartStack = false;
        }
        

		_currentPart = null;
        // _partName must be a key loaded by LoadAllParts; otherwise the error is logged and
        // _currentPart stays null.
        if (!_partData.TryGetValue(_partName, out _currentPart))
        {
            Debug.LogError(string.Format("The part name [{0}] cannot be found.", _partName));
        }
        
		// Random bias
		if ( _currentPart.heightBiasEnabled )
		{
			int min;
			int max;
			// The bias is clamped so the part's lowest non-zero height stays at 80 or above and
			// its highest at 420 or below; e.g. min 100 and max 300 limit the bias to -20..120.
			_partBias = UnityEngine.Random.Range(_currentPart.heightBiasMin, _currentPart.heightBiasMax);
			GetHeightMinMax(_currentPart.heightField, 0, _currentPart.dataLength, out min, out max);
			
			_partBias = Mathf.Clamp(_partBias, 80-min, 420-max);
			DebugEx.Log(2, "min:{0}, max:{1}, bias:{2}", min, max, _partBias);
		}
		else
		{
			_partBias = 0;
		}
		
		// InterValSlope
		int nextHeight = Mathf.Max(_currentPart.heightField[0]+_partBias, 0);
		// The gap from the previous end height to the new part's first height sets the slope
		// direction; a zero gap gives speed 0 and skips the slope.
		int heightGap = nextHeight - _partEndHeight;
		int dir = (int)Mathf.Sign(heightGap);
		float ivsA = 3f;
		// This is the slope speed for a constant rate of 3 reaching heightGap, capped at 6 grids per
		// step; a gap of 27 gives 3, so the slope is 9 grids long.
		float ivsV = Mathf.Sqrt(dir * heightGap/ivsA);
		ivsV = dir * Mathf.Min(ivsV, 6);
		
		if (ivsV != 0) 
		{

			// The length is the gap divided by the speed, rounded up. The speed carries the gap's
			// sign, so a gap of -27 at speed -3 also gives 9.
			int length = Mathf.CeilToInt((nextHeight - _partEndHeight)/ivsV);
			DebugEx.Log(0, "append interval slope: {0} length: {1}", ivsV, length);
			GenerateIntervalSlope(_partEndHeight, nextHeight, length);	
		} 
		
		// Part
        GeneratePart();
    }


    
    /// <summary>
    /// Fills the intro grids with the intro height and records it as the end height, so the first
    /// slope starts from it.
    /// </summary>
    private void GenerateFirst()
    {
        for (int i = 0; i < AppConst.arcadeIntroGroundGrid; i++)
        {
            _heightField[i] = AppConst.arcadeIntroGroundHeight;
        }
        _gridEndIndex += AppConst.arcadeIntroGroundGrid;
        _partEndHeight = AppConst.arcadeIntroGroundHeight;
    }



    private void GeneratePart()
    {
    	StageSeqData part = _currentPart;
    	// Part heights are written at the end with the part's bias, and the end height becomes the
    	// part's last height plus bias, floored at 0.
    	OverWrite(_gridEndIndex, part, 0, part.dataLength, _partBias);
        DebugEx.Log(2, "append part name:{0} length:{1} at grid:{2}", _partName, part.dataLength, _gridEndIndex);
    	_gridEndIndex += part.dataLength;
        _partEndHeight = (ushort)(Mathf.Max(part.heightField[part.dataLength-1]+_partBias, 0));
    }

    /// <summary>
    /// Fills _bufferField with a linear ramp that reaches endValue on the last of length grids,
    /// then appends it with no bias.
    /// </summary>
    private void GenerateIntervalSlope(int startValue, int endValue, int length)
    {
    	// generate staircase
    	
    	for ( int i=0; i<length; i++ )
    	{
    		_bufferField[i] = (ushort)((float)i/(length-1)*(endValue-startValue) + startValue);
    	}
    	OverWrite(_gridEndIndex, _bufferField, 0, length, 0);
    	_gridEndIndex += length;
    }
    
	public void LoadAllParts()
	{
		// Each TextAsset under Stages/Parts is read into its own StageSeqData keyed by asset name;
		// two assets with the same name would make Add throw.
		UnityEngine.Object[] texts = Resources.LoadAll("Stages/Parts", typeof(TextAsset));		
		
		int length = texts.Length;
		_partData = new Dictionary<string, StageSeqData>();
		
		for ( int i=0; i<length; i++ ) 
		{
			StageSeqData stageData = new StageSeqData();
			_partData.Add(texts[i].name, stageData);
			_serializer.stageSeqData = stageData;
			_serializer.ReadFromTextAsset(texts[i] as TextAsset);
		}
		
		Debug.Log(string.Format("Load {0} Parts", length));
	}
	
	public void OverWrite(int dstIndex, StageSeqData src, int srcIndex, int length, int bias)
	{
		int end = srcIndex + length;
		OverWrite(dstIndex, src.heightField, srcIndex, length, bias);
		
		foreach ( StageObjectCommand command in src.objectCommandList.Values )
		{
			if ( srcIndex<=command.grid && command.grid<end ) 
			{
				StageObjectCommand temp = command;
				temp.grid = command.grid - srcIndex + dstIndex;
				// For these types param0 is shifted by the same bias as the heights.
				if ( temp.type==(int)StageObjectType.Bomb || temp.type==(int)StageObjectType.StyleRing ||
				     temp.type==(int)StageObjectType.DragonRing || temp.type==(int)StageObjectType.Swamp )
				{
					temp.param0 += bias;
				}
				_objectCommandList.Add(temp.grid, temp);
			}
		}

		// Past 100 commands, the lowest grids are removed until 50 remain.
		if ( _objectCommandList.Count>100 )
		{
			for ( int i=0, iend=_objectCommandList.Count-50; i<iend; i++ )
			{
				_objectCommandList.RemoveAt(0);
			}

			Debug.Log("object command capacity:" + _objectCommandList.Capacity);
		}
	}
	public void OverWrite(int dstIndex, StageSeqData src, int srcIndex, int length)
	{
		OverWrite(dstIndex, src, srcIndex, length, 0);
	}
	
	public void OverWrite(int dstIndex, ushort[] src, int srcIndex, int length, int bias)
	{
		for ( int i=0; i<length; i++ )
		{
			// Zero source heights stay zero even with a bias, so vacant grids are not raised;
			// other heights are floored at 0.
			if ( src[srcIndex+i]>0 )
			{
				// src
				_heightField[(dstIndex+i) % bufferLength] = (ushort)Mathf.Max(src[srcIndex+i] + bias, 0);
			}
			else
			{
				// vacant space
				_heightField[(dstIndex+i) % bufferLength] = 0;
			}
		}
	}
	
	/// <summary>
	/// Ignores zero heights; if all of them are zero, min stays int.MaxValue and max stays 0.
	/// </summary>
	private void GetHeightMinMax(ushort[] src, int srcIndex, int length, out int min, out int max)
	{
		int value = 0;
		min = int.MaxValue;
		max = 0;
		for ( int i=0; i<length; i++ )
		{
			value = src[srcIndex+i];
			if ( value>0 )
			{
				min =  Mathf.Min(value, min);
				max = Mathf.Max(value, max);
			}
		}
	}

	private int GetLeveledRingPart()
	{
		// Keeps drawing until SelectRandomlyStyle returns a non-negative index.
		int[] ignoreList = RingPartsMaster.CreateIgnoreList(GamePlayer.main.GetAvailableStyles(), false);
		int ringPart = -1;
		
		do
		{
			ringPart = RingPartsMaster.instance.SelectRandomlyStyle(_partLevel, ignoreList);
		}
		while ( ringPart < 0 );

		return ringPart;
	}

	#region IStageSequence 
	/// <summary>
	/// Fixed values for this generated mode: world 2, gridToGoal 0, and time and scroll scales of
	/// 1.
	/// </summary>
	public int worldIndex{ get {return 2;} }
	public int gridToGoal{ get {return 0;}}
	public float timeScale{ get{ return 1f;} }
	public float scrollScale{ get{return 1f;} }
	#endregion
	
	public int partLevel{ get {return _partLevel;} set { _partLevel=value; }}
	public int startPartLevel{ get {return _startPartLevel;} set { _startPartLevel=value; }}
	public bool constantLevel{ get{ return _constantLevel; } set { _constantLevel = value; } }
	public int levelUpGridStep{ get{ return _levelUpGridStep; } set { _levelUpGridStep = value; } }

	public enum GeneratePhase
	{
		None,
		IntervalSlope,
		MainPart
	}
}
