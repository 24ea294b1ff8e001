// Stand-in for the Unity engine's built-in components and assets: colliders (trigger overlap in
// x/y, run by Engine.cs), renderers, meshes, textures, cameras, audio sources (no sound device:
// what plays can be read), TextAsset, and the attributes the scripts use.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	/// <summary>Android's Java bridge: there is no Java VM here, so calls do nothing and return defaults.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T GetStatic<T>(string field) { return default(T); }
		public T Call<T>(string method, params object[] args) { return default(T); }
		public void Call(string method, params object[] args) { }
		public T CallStatic<T>(string method, params object[] args) { return default(T); }
		public void CallStatic(string method, params object[] args) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Texture : Object
	{
		public int width = 1;
		public int height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>A blank texture: every pixel white, row by row from the bottom.</summary>
		public Color[] GetPixels()
		{
			Color[] pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
			return pixels;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 160f;
		public static Camera mainCamera { get { return Object.FindObjectOfType<Camera>(); } }
	}

	public class AudioClip : Object { }

	/// <summary>No sound device: it keeps what it was asked to play.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		[NonSerialized] bool _playing;
		public bool isPlaying { get { return _playing && clip != null; } }
		public void Play() { _playing = true; }
		public void Stop() { _playing = false; }
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset(string name, byte[] bytes) { this.name = name; _bytes = bytes; }
		public byte[] bytes { get { return (byte[])_bytes.Clone(); } }
		public string text { get { return new System.Text.UTF8Encoding(false).GetString(_bytes); } }
	}
}
