/*
 * Keeps one persistent manager object that owns shared instances as its children. The first
 * manager to wake becomes main and later ones destroy their own object. Requested prefabs are
 * created once and then reused by name.
 */
using UnityEngine;

/// <summary>
/// シングルトン管理
/// </summary>
public class SingletonManager : MonoBehaviour
{
	public GameObject[] prefabs;			/// プレハブ
	public bool instantiatesWhenAwake = true;	/// インスタンスをAwakeで生成
	public string prefabPathBase = "Prefabs/";	/// プレハブパス

	private static SingletonManager _main = null;
	
	private void Awake()
	{
		if (_main == null) {
			_main = this;
		} else {
			// Returning here, before any prefab is spawned, means a duplicate never creates
			// instances.
			Destroy(gameObject);
			return;
		}
		if (instantiatesWhenAwake && prefabs != null) {
		    foreach (GameObject prefab in prefabs) {
                GetInstanceOf(prefab);
		    }
		}
		DontDestroyOnLoad(gameObject);
	}

    /// <summary>
    /// プレハブからインスタンスを取得する
    /// </summary>
    public GameObject GetInstanceOf(GameObject prefab)
    {
        var obj = gameObject.FindChild(prefab.name);
        if (obj == null) {
            obj = CreateInstance(prefab);
        }
        return obj;
    }

    /// <summary>
    /// プレハブからインスタンスを取得する
    /// </summary>
    public GameObject GetInstanceOf(string name)
    {
        var obj = gameObject.FindChild(name);
        if (obj == null) {
            // Loads from Resources at prefabPathBase plus the name, e.g. "Prefabs/Enemy".
            var prefab = Resources.Load(prefabPathBase + name, typeof(GameObject)) as GameObject;
            obj = CreateInstance(prefab);
        }
        return obj;
    }

    private GameObject CreateInstance(GameObject prefab)
    {
        var obj = Instantiate(prefab) as GameObject;
        // Dropping the "(Clone)" suffix lets later name lookups find this child, and parenting it
        // to the manager lets it survive scene loads along with the manager.
        obj.name = prefab.name;
        obj.transform.parent = transform;
        return obj; 
    }

	public static SingletonManager main
	{
		get { return _main; }
	}
}
