/*
 * Helpers over a GameObject's Transform hierarchy: finding children, descendants and siblings by
 * name, fetching their components, and toggling active, visible or enabled state across a subtree.
 * Lookups return null when nothing matches. Recursive helpers walk Transform children depth-first.
 */
using UnityEngine;

public static class GameObjectEx
{
	public static GameObject FindChild(this GameObject obj, string name)
	{
		// Transform.Find matches a direct child's name, or a slash-separated path below this
		// object.
		Transform child = obj.transform.Find(name);
		if(child != null)
		{
			return child.gameObject;
		}
		return null;
	}
	
	public static GameObject FindChildRecursively(GameObject obj, string name)
	{
		// Depth-first: each child is checked by name and then its own subtree is searched before
		// the next sibling, so the first match in that order is returned.
		foreach(Transform child in obj.transform) {
			if(child.gameObject.name == name) {
				return child.gameObject;
			}
			GameObject result = FindChildRecursively(child.gameObject, name);
			if(result != null) {
				return result;
			}
		}
		return null;
	}
	
	public static GameObject FindSibling(GameObject obj, string name)
	{
		Transform parent = obj.transform.parent;
		if(parent == null) {
			return null;
		}
		
		// The search runs under the parent, so obj itself is returned if its own name matches.
		Transform sibling = parent.transform.Find(name);
		if(sibling != null) {
			return sibling.gameObject;
		}
		return null;
	}
	
	public static T FindChildComponent<T>(this GameObject obj, string name) where T:Component
	{
		GameObject child = FindChild(obj, name);
		if(child != null) {
			return child.GetComponent<T>();
		}
		return default(T);
	}
	
	public static T FindSiblingComponent<T>(GameObject obj, string name) where T:Component
	{
		GameObject sibling = FindSibling(obj, name);
		if(sibling != null) {
			return sibling.GetComponent<T>();
		}
		return default(T);
	}
	
	public static GameObject InstantiateAndAppend(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate (prefab) as GameObject;
		// Setting parent this way keeps the clone's world position, rotation and scale.
		go.transform.parent = parent.transform;
		return go;
	}
	
	public static void DestroyAllChildren(this GameObject root)
	{
		// Only direct children are destroyed, and their descendants go with them. Destroy takes
		// effect at the end of the frame.
		foreach(Transform child in root.transform) {
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}
	
	public static void SetVisibleRecursively(GameObject root, bool state)
	{
		if (root.renderer != null) root.renderer.enabled = state;
		foreach(Transform child in root.transform) {
			SetVisibleRecursively(child.gameObject, state);
		}
	}
	
	public static void SetActiveForChildren(this GameObject root, bool state)
	{
		foreach(Transform child in root.transform) {
			child.gameObject.SetActiveRecursively(state);
		}
	}
	
	public static void SetEnableAll(GameObject obj, bool state)
	{
		Component[] components = obj.GetComponents<Component>();
		foreach(Component com in components) {
			// Renderer does not derive from Behaviour, so it needs its own cast. Other component
			// types are left alone.
			Behaviour b = com as Behaviour;
			if(b != null) {
				b.enabled = state;
			}
			else {
				Renderer r = com as Renderer;
				if(r != null) {
					r.enabled = state;
				}
			}
		}
	}
	
	public static void SetEnableAllChildren(GameObject obj, bool state)
	{
		// Children are handled before obj itself, so the subtree is toggled bottom-up.
		foreach(Transform child in obj.transform) {
			SetEnableAllChildren(child.gameObject, state);
		}
		SetEnableAll(obj, state);
	}
	
	public static void ForEachChildIn(GameObject obj, bool recursive, System.Action<GameObject> del)
	{
		if(recursive) {
			// The result includes obj itself and inactive objects, so the callback also runs on
			// obj. The non-recursive branch visits only direct children.
			Transform[] trans = obj.GetComponentsInChildren<Transform>(true);
			foreach(Transform tf in trans) {
				del (tf.gameObject);
			}
		}
		else {
			foreach(Transform tf in obj.transform) {
				del (tf.gameObject);
			}
		}
	}
	
	public static void ForEachChildComponentIn<T>(this GameObject obj, bool recursive, System.Action<T> del) where T:Component
	{
		if(recursive) {
			Transform[] trans = obj.GetComponentsInChildren<Transform>(true);
			foreach(Transform tf in trans) {
				T tobj = tf.GetComponent<T>();
				if(tobj != null) {
					del (tobj);
				}
			}
		}
		else {
			foreach(Transform tf in obj.transform) {
				T tobj = tf.GetComponent<T>();
				if(tobj != null) {
					del (tobj);
				}
			}
		}
	}
}
