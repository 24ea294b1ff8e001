// Stand-in for the sprite/UI library: the scroll list (UIScrollList) and its items (IUIListObject,
// UIListItem, UIListItemContainer): items made from prefabs or found as children, laid out in a row
// or column, scrolled and snapped to an item over time, clipped to a viewable area, chosen by a tap.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item of a scroll list.</summary>
public interface IUIListObject : IUIObject
{
	/// <summary>Its place in the list, kept by the list.</summary>
	int Index { get; set; }
	string Text { get; set; }
	GameObject gameObject { get; }
}

/// <summary>A tappable list item: a tap fires its own value-changed delegate, then selects it in
/// its list. Text shows in its label (see AutoSpriteControlBase.Text).</summary>
public class UIListItem : UIButton, IUIListObject
{
	[NonSerialized] int _index;
	public int Index { get { return _index; } set { _index = value; } }

	protected override void OnTap()
	{
		base.OnTap();
		for (Transform t = transform.parent; t != null; t = t.parent) {
			UIScrollList list = t.GetComponent<UIScrollList>();
			if (list != null && list.Contains(this)) { list.Select(this); return; }
		}
	}
}

/// <summary>A list item holding other objects (texts, sprites, controls). Text is its first
/// SpriteText's (or its own when it has none).</summary>
public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public string text = "";
	object _data;
	[NonSerialized] int _index;

	public int Index { get { return _index; } set { _index = value; } }
	public object Data { get { return _data; } set { _data = value; } }

	public string Text
	{
		get { SpriteText label = SpriteText.LabelOf(this); return label != null ? label.Text : text; }
		set {
			text = value ?? "";
			SpriteText label = SpriteText.LabelOf(this);
			if (label != null) label.Text = text;
		}
	}
}

/// <summary>
/// A row (HORIZONTAL, left to right) or column (VERTICAL, top down) of items, itemSpacing apart
/// from centre to centre, after extraEndSpacing. The list is scrolled so that the snapped item sits
/// at the list's origin. With clipContents and a non-zero viewableArea, items whose centre lies
/// outside the area (centred on the origin) are clipped: not shown and not touchable.
/// Items are the list's children that carry an IUIListObject when the list wakes, in child order,
/// then those added with CreateItem.
/// </summary>
public class UIScrollList : MonoBehaviour, IUIObject
{
	public enum ORIENTATION { HORIZONTAL, VERTICAL }

	public delegate void ItemSnappedDelegate(IUIListObject item);

	public ORIENTATION orientation = ORIENTATION.HORIZONTAL;
	public float itemSpacing = 100f;
	public Vector2 viewableArea;
	public float extraEndSpacing;
	public bool clipContents = true;
	object _data;

	[NonSerialized] List<IUIListObject> _items;
	[NonSerialized] float _scrollPos;
	[NonSerialized] float _scrollFrom;
	[NonSerialized] float _scrollTime;
	[NonSerialized] float _scrollElapsed;
	[NonSerialized] bool _scrolling;
	[NonSerialized] IUIListObject _scrollTarget;
	[NonSerialized] IUIListObject _snapped;
	[NonSerialized] IUIListObject _selected;
	[NonSerialized] ItemSnappedDelegate _snapDelegate;
	[NonSerialized] EZValueChangedDelegate _changeDelegate;

	public object Data { get { return _data; } set { _data = value; } }

	void Awake() { Items(); }
	void Start() { Items(); }

	/// <summary>The item list, gathered from the children on first use.</summary>
	List<IUIListObject> Items()
	{
		if (_items != null) return _items;
		_items = new List<IUIListObject>();
		foreach (Transform child in transform) {
			IUIListObject item = child.GetComponent<IUIListObject>();
			if (item != null) _items.Add(item);
		}
		Renumber();
		PositionItems();
		return _items;
	}

	public int Count { get { return Items().Count; } }
	public IUIListObject GetItem(int index) { return Items()[index]; }
	internal bool Contains(IUIListObject item) { return Items().Contains(item); }

	/// <summary>The item the list last came to rest on; null before any.</summary>
	public IUIListObject SnappedItem { get { return _snapped; } }
	/// <summary>The item last chosen; null before any.</summary>
	public IUIListObject SelectedItem { get { return _selected; } }

	public void SetValueChangedDelegate(EZValueChangedDelegate del) { _changeDelegate = del; }
	/// <summary>Called each time the list comes to rest on an item.</summary>
	public void AddItemSnappedDelegate(ItemSnappedDelegate del) { _snapDelegate += del; }

	/// <summary>Makes an item from the prefab (which must carry an IUIListObject) at the end of the list.</summary>
	public IUIListObject CreateItem(GameObject prefab) { return CreateItem(prefab, null); }
	public IUIListObject CreateItem(GameObject prefab, string text)
	{
		List<IUIListObject> items = Items();
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		IUIListObject item = go.GetComponent<IUIListObject>();
		if (item == null) {
			Debug.LogError(name + ": list item prefab '" + prefab.name + "' has no list item component");
			UnityEngine.Object.Destroy(go);
			return null;
		}
		go.transform.parent = transform;
		go.transform.localPosition = prefab.transform.localPosition;
		go.transform.localRotation = prefab.transform.localRotation;
		go.transform.localScale = prefab.transform.localScale;
		if (text != null) item.Text = text;
		items.Add(item);
		item.Index = items.Count - 1;
		PositionItems();
		return item;
	}

	/// <summary>Takes the item out of the list; destroy also destroys its object.</summary>
	public void RemoveItem(int index, bool destroy)
	{
		List<IUIListObject> items = Items();
		if (index < 0 || index >= items.Count) return;
		IUIListObject item = items[index];
		items.RemoveAt(index);
		Unclip(item);
		if (destroy) UnityEngine.Object.Destroy(item.gameObject);
		Renumber();
		if (_selected == item) _selected = null;
		if (_scrollTarget == item) _scrollTarget = null;
		if (_snapped == item) {
			_snapped = items.Count > 0 ? items[Mathf.Clamp(index, 0, items.Count - 1)] : null;
			if (_snapped != null && !_scrolling) _scrollPos = Offset(_snapped.Index);
		}
		PositionItems();
	}

	public void ClearList(bool destroy)
	{
		List<IUIListObject> items = Items();
		foreach (IUIListObject item in items.ToArray()) {
			Unclip(item);
			if (destroy) UnityEngine.Object.Destroy(item.gameObject);
		}
		items.Clear();
		// The snapped item is kept, as a reference to the removed item, until the next snap.
		_selected = _scrollTarget = null;
		_scrolling = false;
		_scrollPos = 0f;
	}

	/// <summary>Scrolls so that item `index` (kept within the list) comes to the origin over `time`
	/// seconds, then snaps to it and calls the snapped delegates; at once when time is 0.</summary>
	public void ScrollToItem(int index, float time)
	{
		List<IUIListObject> items = Items();
		if (items.Count == 0) return;
		_scrollTarget = items[Mathf.Clamp(index, 0, items.Count - 1)];
		if (time <= 0f) { Snap(); return; }
		_scrolling = true;
		_scrollFrom = _scrollPos;
		_scrollTime = time;
		_scrollElapsed = 0f;
	}

	/// <summary>Chooses item `index` as a tap on it would: it becomes SelectedItem and the list's
	/// value-changed delegate is called.</summary>
	public void SelectItem(int index)
	{
		List<IUIListObject> items = Items();
		if (index >= 0 && index < items.Count) Select(items[index]);
	}

	internal void Select(IUIListObject item)
	{
		_selected = item;
		if (_changeDelegate != null) _changeDelegate(this);
	}

	void Update()
	{
		if (!_scrolling) return;
		_scrollElapsed += Time.deltaTime;
		if (_scrollTarget == null || _scrollElapsed >= _scrollTime - 1e-4f) { Snap(); return; }
		float to = Offset(_scrollTarget.Index);
		_scrollPos = EZAnimation.quadraticOut(_scrollElapsed, _scrollFrom, to - _scrollFrom, _scrollTime);
		PositionItems();
	}

	void Snap()
	{
		_scrolling = false;
		IUIListObject target = _scrollTarget;
		_scrollTarget = null;
		if (target == null) {
			if (Items().Count == 0) return;
			target = _items[Mathf.Clamp(Mathf.RoundToInt((_scrollPos - extraEndSpacing) / (itemSpacing == 0f ? 1f : itemSpacing)), 0, _items.Count - 1)];
		}
		_scrollPos = Offset(target.Index);
		_snapped = target;
		PositionItems();
		if (_snapDelegate != null) _snapDelegate(target);
	}

	float Offset(int index) { return extraEndSpacing + index * itemSpacing; }

	/// <summary>Places each item along the list at its offset from the snapped position and clips
	/// those outside the viewable area (when clipContents is on).</summary>
	public void PositionItems()
	{
		if (_items == null) { Items(); return; }
		float view = orientation == ORIENTATION.HORIZONTAL ? viewableArea.x : viewableArea.y;
		foreach (IUIListObject item in _items) {
			if (item == null || item.gameObject == null) continue;
			float along = Offset(item.Index) - _scrollPos;
			Transform t = item.gameObject.transform;
			Vector3 p = t.localPosition;
			if (orientation == ORIENTATION.HORIZONTAL) p.x = along; else p.y = -along;
			t.localPosition = p;
			SetClipped(item, clipContents && view > 0f && Math.Abs(along) > view * 0.5f + 1e-3f);
		}
	}

	void Renumber()
	{
		for (int i = 0; i < _items.Count; i++) _items[i].Index = i;
	}

	static void Unclip(IUIListObject item)
	{
		if (item != null && item.gameObject != null) SetClipped(item, false);
	}

	static void SetClipped(IUIListObject item, bool clipped)
	{
		GameObject go = item.gameObject;
		foreach (SpriteRoot s in go.GetComponentsInChildren<SpriteRoot>(true)) s.clipped = clipped;
		foreach (SpriteText s in go.GetComponentsInChildren<SpriteText>(true)) s.clipped = clipped;
	}
}
