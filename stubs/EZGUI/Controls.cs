// Stand-in for the sprite/UI library: controls (UIButton, UIRadioBtn, UITextField and their base),
// control state, enabling, Data, value-changed / input / commit delegates, and the touch input the
// start program simulates through OnInput (and text typed in through UITextField.Commit).
using System;
using UnityEngine;

public interface IEZDragDrop
{
	object Data { get; set; }
}

/// <summary>What a control hands to its delegates.</summary>
public interface IUIObject : IEZDragDrop { }

/// <summary>A control that takes typed text.</summary>
public interface IKeyFocusable { }

public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZCommitDelegate(IKeyFocusable control);

/// <summary>One touch event on a control: what happened and where on the screen.</summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, DRAG, RELEASE_OFF }

	public INPUT_EVENT evt;
	public Vector3 devicePos;

	public POINTER_INFO(INPUT_EVENT evt, Vector3 devicePos) { this.evt = evt; this.devicePos = devicePos; }
}

/// <summary>A sprite that takes touches. PRESS makes it ACTIVE, RELEASE/RELEASE_OFF/TAP make it
/// NORMAL again, and a TAP (a press let go on the control) fires the value-changed delegate. The
/// input delegate sees each event first. A control that is disabled, hidden, clipped, switched off,
/// on an inactive object or with a disabled collider ignores input.</summary>
public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	[SerializeField] bool m_controlIsEnabled = true;
	[SerializeField] UIButton.CONTROL_STATE m_state = UIButton.CONTROL_STATE.NORMAL;
	/// <summary>The control's text; shown by its label, the first SpriteText on it or under it, if any.</summary>
	public string text = "";
	object _data;
	[NonSerialized] EZValueChangedDelegate _changeDelegate;
	[NonSerialized] EZInputDelegate _inputDelegate;

	/// <summary>false shows the DISABLED state and ignores input; true brings a disabled control back to NORMAL.</summary>
	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set {
			m_controlIsEnabled = value;
			if (!value) m_state = UIButton.CONTROL_STATE.DISABLED;
			else if (m_state == UIButton.CONTROL_STATE.DISABLED) m_state = UIButton.CONTROL_STATE.NORMAL;
		}
	}

	public UIButton.CONTROL_STATE controlState { get { return m_state; } }
	public void SetControlState(UIButton.CONTROL_STATE state) { m_state = state; }

	public object Data { get { return _data; } set { _data = value; } }

	public virtual string Text
	{
		get { SpriteText label = SpriteText.LabelOf(this); return label != null ? label.Text : text; }
		set {
			text = value ?? "";
			SpriteText label = SpriteText.LabelOf(this);
			if (label != null) label.Text = text;
		}
	}

	/// <summary>Hides or shows the control together with its label.</summary>
	public override void Hide(bool tf)
	{
		base.Hide(tf);
		SpriteText label = SpriteText.LabelOf(this);
		if (label != null) label.Hide(tf);
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del) { _changeDelegate = del; }
	public void AddValueChangedDelegate(EZValueChangedDelegate del) { _changeDelegate += del; }
	public void SetInputDelegate(EZInputDelegate del) { _inputDelegate = del; }

	/// <summary>Whether a touch would reach this control now.</summary>
	public bool AcceptsInput
	{
		get {
			if (this == null || !m_controlIsEnabled || IsHidden() || IsClipped() || !enabled || !gameObject.active) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
	}

	/// <summary>Entry point for simulated touches (the start program, tests).</summary>
	public void OnInput(ref POINTER_INFO ptr)
	{
		if (!AcceptsInput) return;
		if (_inputDelegate != null) _inputDelegate(ref ptr);
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.PRESS:
			if (m_state != UIButton.CONTROL_STATE.DISABLED) m_state = UIButton.CONTROL_STATE.ACTIVE;
			break;
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			if (m_state == UIButton.CONTROL_STATE.ACTIVE) m_state = UIButton.CONTROL_STATE.NORMAL;
			break;
		case POINTER_INFO.INPUT_EVENT.TAP:
			if (m_state == UIButton.CONTROL_STATE.ACTIVE) m_state = UIButton.CONTROL_STATE.NORMAL;
			if (AcceptsInput) OnTap();
			break;
		}
	}

	/// <summary>PRESS then TAP at once; false when the control takes no input.</summary>
	public bool Tap()
	{
		if (!AcceptsInput) return false;
		POINTER_INFO ptr = new POINTER_INFO(POINTER_INFO.INPUT_EVENT.PRESS, transform.position);
		OnInput(ref ptr);
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		OnInput(ref ptr);
		return true;
	}

	protected virtual void OnTap() { FireValueChanged(); }

	protected void FireValueChanged()
	{
		if (_changeDelegate != null) _changeDelegate(this);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
}

/// <summary>On or off. Radio buttons under the same parent with the same radioGroup form a group:
/// turning one on turns the others off. A tap turns it on. Each change of Value fires the button's
/// value-changed delegate.</summary>
public class UIRadioBtn : AutoSpriteControlBase
{
	public int radioGroup;
	[SerializeField] bool m_value;

	public bool Value
	{
		get { return m_value; }
		set {
			if (m_value == value) return;
			m_value = value;
			if (value && transform.parent != null)
				foreach (Transform sibling in transform.parent)
					foreach (UIRadioBtn other in sibling.GetComponents<UIRadioBtn>())
						if (other != this && other.radioGroup == radioGroup) other.Value = false;
			FireValueChanged();
		}
	}

	protected override void OnTap() { Value = true; }
}

/// <summary>A text field: Text is its content; Commit(value) types and commits text as the player
/// would, then calls the commit delegate.</summary>
public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	[NonSerialized] EZCommitDelegate _commitDelegate;

	public void SetCommitDelegate(EZCommitDelegate del) { _commitDelegate = del; }

	/// <summary>Entry point for typed text; false (nothing typed) when the field takes no input.</summary>
	public bool Commit(string value)
	{
		if (!AcceptsInput) return false;
		Text = value;
		if (_commitDelegate != null) _commitDelegate(this);
		return true;
	}

	/// <summary>A tap only focuses the field: there is no keyboard here.</summary>
	protected override void OnTap() { }
}
