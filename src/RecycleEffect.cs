/*
 * Pools plain GameObjects. GetObject returns the first inactive one in the list, or creates a new
 * empty GameObject, adds it to the list and returns it.
 */
using UnityEngine;
using System.Collections;

public class RecycleEffect : MonoBehaviour
{
    ArrayList _list;


    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // The list is created here, so GetObject needs Awake to have run.
        _list = new ArrayList();
    }

    // Use this for initialization
    void Start ()
    {
	}

    public GameObject GetObject(EffectFactory factory)
    {
        GameObject obj = null;

        // リストの中に使われていないエフェクトがあるかチェック
        for (int i = 0; i < _list.Count; i++) {
            if ((_list[i] as GameObject).active == true) continue;
            obj = _list[i] as GameObject;
            break;
        }

        // リストの中に使われていないエフェクトがなかった場合
        if (obj == null) {
            // オブジェクトを作り、リストに追加
            obj = new GameObject();
            _list.Add(obj);
        }

        return obj;
    }
}
