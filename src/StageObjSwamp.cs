/*
 * Swamp area whose width comes from its second parameter in grid units and whose depth from its
 * first. It builds its own quad mesh and sizes its box collider to match. While the player is
 * inside and neither in nor switching to Water style, each Update pushes the player back by the
 * viscosity and clamps vertical speed to ±_speedCap. Entering plays the splash and loop sounds,
 * staying re-checks the style each time, and leaving clears the flag and stops the loop.
 */
using UnityEngine;

public class StageObjSwamp : MonoBehaviour
{
	private StageObject		_stageObject;
	private GamePlayer		_player;
	
	[SerializeField]
	private AudioSource		_audioSwamp;
	[SerializeField]
	private AudioSource		_audioSplash;
	
	private float			_width;
	private float			_height;
	private bool			_playerInSwamp;
	private bool			_commentInsert;
	
	[SerializeField]
	float					_textureWidth;
	
	[SerializeField]
	float					_textureHeight;
	
	[SerializeField]
	float					_speedCap = 200.0f;
	
	[SerializeField]
	float					_viscosity = 50.0f;
	
	void Start()
	{
		_stageObject = GetComponent<StageObject>();
		_width = _stageObject.param[ 1 ] * AppConst.gridWidth;
		_stageObject.height = _stageObject.param[ 0 ];
		
		// The mesh is a fixed 336 deep, separate from the collider depth taken from the first
		// parameter.
		_height = 336;
		
		// minXは沼の範囲外にしておく
		_stageObject.minX = -_width - 100.0f;
		
		_player = GamePlayer.main;
		
		// This replaces the serialized reference with the AudioSource on this same object.
		_audioSwamp = GetComponent<AudioSource>();
		_audioSwamp.loop = true;
		_audioSwamp.volume = SaveData.main.GetVolumeSeRate();
		_audioSplash.volume = SaveData.main.GetVolumeSeRate();
		
		SetupMesh();
		
		//当たり判定の設定
		var c = GetComponent<BoxCollider>();
		// Centred at half width and half depth below the top, the collider covers x from 0 to
		// width and y from 0 down to minus the depth, sharing the mesh's top edge.
		c.center	= new Vector3(_width/2, -_stageObject.height / 2, 0.5f);
		c.size = new Vector3(_width, _stageObject.height, 1);
		
		_commentInsert = !SaveData.main.CheckAndFlagTutorialPassed( (int)TutorialPassedFlag.Swamp ) ||
						 Random.Range( 0, 100 ) < 10;
	}

	void Update()
	{
		if ( _playerInSwamp )
		{
			_player.RequestMove( -_viscosity );
			_player.speedY = Mathf.Clamp( _player.speedY, -_speedCap, _speedCap );
		}

		if ( _commentInsert && _stageObject.position < AppConst.viewWidth )
		{
			GameCommentView.main.SetCategorizedComment( CommentMaster.Category.ObjSwamp );
			_commentInsert = false;
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		if ( other.tag == "Player" )
		{
			_audioSplash.Play();
			_audioSwamp.Play();
			GamePlayer		player = GamePlayer.main;
			
			bool isWater = (player.style == GamePlayer.Style.Water || player.nextStyle == GamePlayer.Style.Water );
			
			if ( !isWater )
			{
				_playerInSwamp = true;
			}
		}
	}
	
	void OnTriggerExit( Collider other )
	{
		if ( other.tag == "Player" )
		{
			_playerInSwamp = false;
			_audioSwamp.Stop();
		}
	}
	
	void OnTriggerStay( Collider other )
	{
		if ( other.tag == "Player" )
		{
			GamePlayer		player = GamePlayer.main;
			bool isWater = (player.style == GamePlayer.Style.Water || player.nextStyle == GamePlayer.Style.Water );
			_playerInSwamp = !isWater;
		}
	}
	
	void OnDestroy()
	{
		// The mesh made in SetupMesh belongs to this swamp alone.
		Destroy( GetComponent<MeshFilter>().sharedMesh );
	}
	
	private void SetupMesh()
	{
		// テクスチャから解像度を取得
		if ( _textureWidth == 0 && _textureHeight == 0 )
		{
			var renderer = GetComponent<MeshRenderer>();
			var texture = renderer.material.mainTexture;
			_textureWidth	= texture.width;
			_textureHeight	= texture.height;
		}
		
		// メッシュの生成
		var meshFilter	= GetComponent<MeshFilter>();
		var mesh		= new Mesh();
		var vertices	= new Vector3[4];
		var uv			= new Vector2[4];
		var tri			= new int[6];

		// UVs go past 1 to tile the texture. For example, a width of 640 over a 128-wide texture
		// gives u up to 5, so a repeating texture tiles five times.
		float width		= _width  / _textureWidth;
		float height	= _height / _textureHeight;

		vertices[0]		= new Vector3( 0.0f,	-_height );
		vertices[1]		= new Vector3( _width,	-_height );
		vertices[2]		= new Vector3( _width, 	0.0f );
		vertices[3]		= new Vector3( 0.0f, 	0.0f );

		uv[0]	= new Vector2( 0.0f, 0.0f );
		uv[1]	= new Vector2( width, 0.0f );
		uv[2]	= new Vector2( width, height );
		uv[3]	= new Vector2( 0.0f, height );

		tri[0]	= 0;
		tri[1]	= 2;
		tri[2]	= 1;
		tri[3]	= 0;
		tri[4]	= 3;
		tri[5]	= 2;

		mesh.vertices	= vertices;
		mesh.uv			= uv;
		mesh.triangles	= tri;

		meshFilter.sharedMesh = mesh;
	}
}
