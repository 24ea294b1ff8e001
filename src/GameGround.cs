/*
 * Draws a side-scrolling ground strip from three mesh parts of 32 cells each, 16 units per cell,
 * reused in a ring as the stage's run length changes. _heightField holds the heights of the 96
 * on-screen cells, read from IStageSequence.GetHeight by global grid number; each part owns the 32
 * slots matching its local index. Start builds the prefab mesh and the parts, waits until the
 * stage manager is ready, then Initialize fills the heights and rebuilds the meshes. Each Update
 * recycles parts that scrolled past either edge and repositions all three. The currentGlobalPart
 * setter keeps the local index and _leftRunLength consistent with the global part.
 */
using UnityEngine;
using System.Collections;

public class GameGround : MonoBehaviour
{
    public const int _gridCountInPart = 32;
    public const int _partCountInScreen = 3;
	/// <summary>
	/// 32 × 3 = 96 cells are held at once.
	/// </summary>
	public const int _gridCountInScreen = _gridCountInPart * _partCountInScreen;
	public const float _widthInGrid = 16f;
	public const float _widthInPart = _widthInGrid * _gridCountInPart;	// 512
    public const float _widthInScreen = _widthInPart * _partCountInScreen;	// 1536

	public GameObject groundPartPrefab;
	public bool editMode = false;

	private GameStageManager _stageManager;
	private IStageSequence _stageSequence;

    [SerializeField]
	private Material _material;

	private bool _ready = false;

	/// <summary>
	/// Copied from the stage manager at the start of each Update.
	/// </summary>
	private float _totalRunLength = 0f;
	private float _leftRunLength = 0f;	// shows at which coordinate the leftmost part starts
	private int _currentLocalPart = 0;		// local leftmost index
	private int _currentGlobalPart = 0;	// global leftmost index

	/// <summary>
	/// Indexed by local part; part i is created at x = 512 × i.
	/// </summary>
	private GameObject[] _groundParts = new GameObject[_partCountInScreen];
	private Transform[] _groundTransforms = new Transform[_partCountInScreen];

    [SerializeField]
    private Vector2 _groundTextureOffset = Vector2.zero;
    [SerializeField]
    private Vector2 _groundTextureSize = new Vector2(_gridCountInPart, _gridCountInPart);
    [SerializeField]
    private Vector2 _faceTextureOffset = Vector2.zero;
    [SerializeField]
    private Vector2 _faceTextureSize = new Vector2(16f, 16f);

    /// <summary>
    /// UV size of one texture pixel. SetupGroundParts sets it before InitGroundPartMesh and
    /// UpdateGroundPartMesh read it.
    /// </summary>
    private Vector2 _unitTexel = Vector2.zero;

	/// <summary>
	/// Slots k×32 to k×32+31 belong to local part k, whatever global part it currently shows.
	/// </summary>
	private float[] _heightField = new float[_gridCountInScreen];

	#region MonoBehavior functions

    private static GameGround _main = null;
	/// <summary>
	/// SetupGroundPartPrefab runs before SetupGroundParts because the parts are instantiated from
	/// the prefab. Heights are loaded only after the stage manager reports ready; until then the
	/// loop yields one frame at a time.
	/// </summary>
	private IEnumerator Start()
	{
		_stageManager = GameStageManager.main;
		_totalRunLength = 0f;
		_leftRunLength = 0f;
		_currentLocalPart = 0;
		_currentGlobalPart = 0;

		SetupGroundPartPrefab();
		SetupGroundParts();

		while ( !_stageManager.ready ) {
			yield return null;
		}

		Initialize();

        _ready = true;

        Debug.Log ("Start: GameGround");
	}

	private void Update()
	{
		if ( !_ready ) {
			return;
		}

		Vector3 pos = new Vector3();
		_totalRunLength = _stageManager.totalRunLength;

		// Recycles the leftmost part once its left edge trails by more than one part width.
		// Example: _leftRunLength 0 and _totalRunLength 600 give -600 < -512, so one swap runs;
		// global part 1 then gives _leftRunLength 512, and 512 - 600 = -88 ends the loop.
		while ( _leftRunLength - _totalRunLength < -_widthInPart ) {
			SwapGroundPartsFront ();
		}

		// If the run length moves back past the left edge, parts are recycled in the other
		// direction until the left edge is at or behind the run.
		while ( _leftRunLength - _totalRunLength > 0 ) {
			SwapGroundPartsBack ();
		}

		// Starts from the local leftmost part and wraps after index 2, assuming three parts. In
		// the example above the parts land at x = -88, 424 and 936.
		int ind = _currentLocalPart;
		for ( int i = 0; i < _partCountInScreen; ++i ) {

			pos.x = _leftRunLength - _totalRunLength + _widthInPart * i;
			_groundTransforms [ind].localPosition = pos;

			ind = ind == 2 ? 0 : ind + 1;
		}
	}

	private void OnDrawGizmos ()
	{
	}
	#endregion

	/// <summary>
	/// Setup path that skips Start's wait. It still relies on Start having created the part
	/// objects, because Initialize rebuilds their meshes.
	/// </summary>
	public void SetStageManager ( GameStageManager manager )
	{
		_stageManager = manager;
		_stageSequence = manager.stageSequence;
		Initialize (); 
		
		_ready = true;
	}

    /// <summary>
    /// Setting currentGlobalPart to 0 also resets the local index and _leftRunLength to 0, so
    /// heights for global grids 0 to 95 fill the field in order.
    /// </summary>
    public void Initialize ()
	{
		if (_stageManager == null) _stageManager = GameStageManager.main;
		_stageSequence = _stageManager.stageSequence;
		currentGlobalPart = 0;

        for ( int i = 0; i < _gridCountInScreen; ++i ) {
            _heightField [i] = _stageSequence.GetHeight ( i );
        }

        UpdateAllGroundPartMesh ();

        Debug.Log ("Initialize: GameGround");
	}

	/*
	 * _heightField: [ P C N | P C N | P C N ]
	 */
	public float GetHeightByGridIndex ( int index )
	{
		// The index counts cells from the leftmost on-screen part; a negative index reads as
		// height 0.
		if ( index < 0 ) {
			return 0f;
		}

		// relates with global location & screen location;
		// length of _heightField equals screen length, when index is huge, loop back!
        index = ( index + _gridCountInPart * _currentLocalPart ) % _gridCountInScreen;

        // The offset maps screen-relative cells onto local slots. Example: with local part 1
        // leftmost, index 40 gives (40 + 32) % 96 = 72, which is cell 8 of local part 2, the
        // second part on screen. Indexes of 96 and above wrap back into the field.
        return _heightField [index];
    }

	public float GetHeightByPosition ( float posx )
	{
		// The leftmost part is drawn at x = _leftRunLength - _totalRunLength, so posx is measured
		// from that edge. Example: 512 - 600 = -88, and posx 0 gives floor(88 / 16) = 5.
		int grid = Mathf.FloorToInt((posx - (_leftRunLength - _totalRunLength)) / _widthInGrid);
		return GetHeightByGridIndex ( grid );
	}

	/// <summary>
	/// Reloads all three parts' heights for the current global part without rebuilding the meshes;
	/// call UpdateAllGroundPartMesh afterwards to show them.
	/// </summary>
	public void FetchGroundHeight ()
	{
		// relates with target scene
		int partInd = 0;
		int grid0 = 0;
		for ( int i = 0; i < _partCountInScreen; ++i ) {

			// % and * share precedence and apply left to right, so this is ((local + i) % 3) × 32.
			partInd = ( _currentLocalPart + i ) % _partCountInScreen * _gridCountInPart;	// always start from the leftmost (local)
			grid0 = ( _currentGlobalPart + i ) * _gridCountInPart;

			for ( int j = 0; j < _gridCountInPart; ++j ) {

				int curGrid = grid0 + j;
				_heightField [partInd + j] = _stageSequence.GetHeight ( curGrid );
			}
		}
	}

	/// <summary>
	/// Loads the part just past the right edge (global part + 3) into the leftmost part's slots and
	/// rebuilds that mesh. The increment then makes it the rightmost part. Example: global 0 and
	/// local 0 fill slots 0 to 31 with grids 96 to 127, then global becomes 1.
	/// </summary>
	private void SwapGroundPartsFront ()
	{
		// local part index
		int ind = _currentLocalPart * _gridCountInPart;

        // global grid number
        int grid0 = (_currentGlobalPart + _partCountInScreen) * _gridCountInPart;

		for ( int j = 0; j < _gridCountInPart; ++j ) {
			_heightField [ind + j] = _stageSequence.GetHeight ( grid0 + j );
		}

		UpdateGroundPartMesh ( _currentLocalPart );
		currentGlobalPart++;
	}

	private void SwapGroundPartsBack ()
	{
        // Decrementing first makes _currentLocalPart point at the part that was rightmost, which
        // is the one reused as the new leftmost. Example: global 1 becomes 0, and slots 0 to 31
        // are filled with grids 0 to 31.
        currentGlobalPart--;
		int ind = _currentLocalPart * _gridCountInPart;
		int grid0 = _currentGlobalPart * _gridCountInPart;

        Debug.Log (string.Format ("currentLocalPart:{0}, currentGlobalPart:{1}", _currentLocalPart, _currentGlobalPart));
        Debug.Log (string.Format ("baseIndex:{0}, baseGrid:{1}", ind, grid0));

		for ( int i = 0; i < _gridCountInPart; ++i ) {
			_heightField [ind + i] = _stageSequence.GetHeight ( grid0 + i );
		}

		UpdateGroundPartMesh ( _currentLocalPart );
	}

	/// <summary>
	/// Each cell uses 8 vertices. The first quad is the body, from y = 0 up to the stored height.
	/// The second quad is a strip from height - (face height - 16) to height + 16, which is height
	/// to height + 16 with the default face size.
	/// </summary>
	private void UpdateGroundPartMesh ( int partIndex )
	{
		GameObject part = _groundParts [partIndex];

		MeshFilter meshFilter = part.GetComponent<MeshFilter> ();

		Mesh mesh = meshFilter.sharedMesh;
		Vector3[] ver = mesh.vertices;
		Vector2[] uv = mesh.uv;

		int basegrid = partIndex * _gridCountInPart;

        // texelX is the UV width of one 16-unit cell. The out value of MathEx.DivRem over
        // texDelta, the ground texture width in UV, becomes each cell's horizontal UV offset.
        float texelX = _widthInGrid * _unitTexel.x;
        float texelY = _unitTexel.y;

        float texOffsetX = _groundTextureOffset.x * _unitTexel.x;
        
        float texDelta = _groundTextureSize.x * _unitTexel.x;

		for ( int j = 0; j < _gridCountInPart; ++j ) {

			int jdx = j * 8;
            float height = _heightField [basegrid + j];

            // A stored height of 0 leaves the body quad zero-tall, because the body reads
            // _heightField directly. The adjusted -128 moves the UVs and the surface strip below
            // the base.
            if ( height == 0 ) {
                height = -128;
            }

			MeshEx.SetVertexRect ( ver, jdx,
				_widthInGrid * ( j + 0 ), 0f,
				_widthInGrid * ( j + 1 ), _heightField[basegrid + j] );

			float nx;
            MathEx.DivRem ( texelX * j, texDelta, out nx );

			MeshEx.SetUVRect ( uv, jdx,
                texOffsetX + nx, texelY * 0,
                texOffsetX + nx + texelX, height * texelY );

			MeshEx.SetVertexRect ( ver, jdx + 4,
				_widthInGrid * ( j + 0 ), height - ( _faceTextureSize.y - _widthInGrid ),
				_widthInGrid * ( j + 1 ), height + _widthInGrid );
		}

		// Mesh.vertices and Mesh.uv return copies, so the edits only take effect when the arrays
		// are assigned back.
		mesh.vertices = ver;
		mesh.uv = uv;
	}

	public void UpdateAllGroundPartMesh ()
	{
		for ( int i = 0; i < _partCountInScreen; ++i ) {
			UpdateGroundPartMesh ( i );
		}
	}

	/// <summary>
	/// Writes slot grid % 96 directly, without the local-part offset that GetHeightByGridIndex
	/// applies, and does not rebuild any mesh.
	/// </summary>
	public void SetHeightByGrid ( int grid, int height )
	{
		int gridIndex = grid % _gridCountInScreen;
		_heightField [gridIndex] = height;
	}
	
	/// <summary>
	/// Gives each part its own mesh with 32 × 8 = 256 vertices and 12 triangle indices per cell, in
	/// the layout UpdateGroundPartMesh rewrites. The body quad starts flat with zero UVs; the
	/// surface strip starts at z = -0.5, as tall as the face texture, with U advancing one cell
	/// width per cell.
	/// </summary>
	private void InitGroundPartMesh ( GameObject obj )
	{
        MeshFilter meshFilter = obj.GetComponent<MeshFilter> ();
		Mesh mesh = new Mesh ();
        
		int grid = _gridCountInPart;
		int vertexCount = grid * 8;
		int colorCount = grid * 8;
		int triangleCount = grid * 12;

		Vector3[] verticies = new Vector3[vertexCount];
		Vector2[] uvs = new Vector2[vertexCount];
		Color[] color = new Color[colorCount];
		int[] triangles = new int[triangleCount];

        float faceTexelV0 = _faceTextureOffset.y * _unitTexel.y;
        float faceTexelV1 = (_faceTextureOffset.y + _faceTextureSize.y) * _unitTexel.y;
        float faceTexelUBase = _faceTextureOffset.x * _unitTexel.x;
        float faceTexelDelta = _widthInGrid * _unitTexel.x;
        float faceTexelSizeU = _faceTextureSize.x * _unitTexel.x;

		for ( int j = 0; j < grid; ++j ) {

			int ji = j * 8;
			int jk = j * 12;
            float faceTexU0;
            MathEx.DivRem (faceTexelDelta * j, faceTexelSizeU, out faceTexU0);
            faceTexU0 = faceTexelUBase + faceTexU0;

			// default not rendered
			MeshEx.SetVertexRect ( verticies, ji,
				_widthInGrid * ( j + 0 ), 0f,
				_widthInGrid * ( j + 1 ), 0f
				);

			MeshEx.SetUVRect ( uvs, ji,
				0f, 0f,
                0f, 0f
				);

			MeshEx.SetTriangleRect ( triangles, jk, ji );

			// face part
			MeshEx.SetVertexRect ( verticies, ji + 4,
				_widthInGrid * ( j + 0 ), 0f,
				_widthInGrid * ( j + 1 ), _faceTextureSize.y, -0.5f
				);

			MeshEx.SetUVRect ( uvs, ji + 4,
                faceTexU0, faceTexelV0,
                faceTexU0 + faceTexelDelta, faceTexelV1
				);

			MeshEx.SetTriangleRect ( triangles, jk + 6, ji + 4 );
		}

		for ( int j = 0; j < color.Length; ++j ) {
			color[j] = Color.white;
		}

		mesh.vertices = verticies;
		mesh.colors = color;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		meshFilter.sharedMesh = mesh;
	}

	/// <summary>
	/// Reads the texel size from the material's main texture, then instantiates three parts under
	/// this transform at x = 0, 512 and 1024, each with its own mesh.
	/// </summary>
	private void SetupGroundParts ()
	{
		Transform parentTransform = this.transform;

		Texture texture = _material.mainTexture;
        _unitTexel.x = 1f / texture.width;
        _unitTexel.y = 1f / texture.height;

        GameObject part;

		for ( int i = 0; i < _partCountInScreen; ++i ) {

			part = Object.Instantiate ( groundPartPrefab ) as GameObject;
            part.renderer.sharedMaterial = _material;
            part.name = "aGroundPart";
			part.transform.parent = parentTransform;
			_groundParts [i] = part;
			_groundTransforms [i] = part.transform;

			part.transform.localPosition = new Vector3 ( _widthInPart * i, 0f );

			InitGroundPartMesh ( part );
		}
	}

	/// <summary>
	/// Puts a 4-vertex-per-cell mesh with black vertex colours on the prefab; the cell heights rise
	/// by 10 per cell. Each instantiated part replaces it in InitGroundPartMesh.
	/// </summary>
	private void SetupGroundPartPrefab ()
	{
        Mesh mesh = new Mesh();

		int grid = _gridCountInPart;
		int vertexCount = grid * 4;
		int colorCount = grid * 4;
		int triangleCount = grid * 6;

		Vector3[] verticies = new Vector3[vertexCount];
		Color[] color = new Color[colorCount];
		int[] triangles = new int[triangleCount];

		for ( int i = 0; i < grid; ++i ) {

			int j = i * 4;
			int k = i * 6;

			verticies [j + 0] = new Vector3 ( _widthInGrid * ( i + 0 ), 0f );
			verticies [j + 1] = new Vector3 ( _widthInGrid * ( i + 1 ), 0f );
			verticies [j + 2] = new Vector3 ( _widthInGrid * ( i + 1 ), 10 * i );
			verticies [j + 3] = new Vector3 ( _widthInGrid * ( i + 0 ), 10 * i );

			triangles [k + 0] = j + 0;
			triangles [k + 1] = j + 2;
			triangles [k + 2] = j + 1;
			triangles [k + 3] = j + 0;
			triangles [k + 4] = j + 3;
			triangles [k + 5] = j + 2;
		}

		for ( int i = 0; i < color.Length; ++i ) {
			color [i] = Color.black;
		}

        mesh.vertices = verticies;
        mesh.colors = color;
        mesh.triangles = triangles;

        MeshFilter meshFilter = groundPartPrefab.GetComponent<MeshFilter>();
        meshFilter.mesh = mesh;
    }

	public int GetGridFromWorldPosition ( float x )
	{
		// Global grid under screen x: with x = 100 and run length 600, (100 + 600) / 16 = 43.75,
		// which truncates to 43.
		return ( int ) ( ( x + _totalRunLength ) / _widthInGrid );
	}

	public int currentGlobalPart
	{
		get { return _currentGlobalPart; }
		// The local index comes from MathEx.Mod of the global index by 3, and the left edge is
		// global × 512. Example: global 4 gives _leftRunLength 2048.
		set { 
			_currentGlobalPart = value;
			_currentLocalPart = MathEx.Mod ( _currentGlobalPart, _partCountInScreen );
			_leftRunLength = _currentGlobalPart * _widthInPart;
		}
	}

    public bool ready { get { return _ready; } }

    /// <summary>
    /// The newest instance always becomes main; OnDestroy clears it only if the destroyed object is
    /// still the registered one.
    /// </summary>
    private void Awake()
    {
        if (_main != null) {
            Debug.Log("GameGround: The Instance Already Exists and has been Replaced");
        }

        _main = this;
    }

    private void OnDestroy()
    {
        if (this == _main) {
            _main = null;
            Debug.Log ("GameGround: The Instance is Destroyed.");
        }
    }

    public static GameGround main { get { return _main; } }
}
