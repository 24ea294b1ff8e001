using UnityEngine;

/// <summary>
/// The shared message dialog: shows message with an Ok button, or Yes and No buttons, and the
/// rider in a style; completed turns true once a button is pressed, with its result, and the dialog
/// hides (several callers never hide it themselves).
/// </summary>
public class SceneDialogBox : MonoBehaviour
{
	public enum DialogType {
		Ok,
		YesNo,
	}

	public enum Result {
		None,
		Ok,
		Cancel,
	}

	[SerializeField]
	private SpriteText txtMessage;
	[SerializeField]
	private UIButton btnOk;
	[SerializeField]
	private UIButton btnYes;
	[SerializeField]
	private UIButton btnNo;
	[SerializeField]
	private PackedSprite sprRider;
	[SerializeField]
	private PackedSprite sprCaution;

	public string message = string.Empty;

	private bool _completed;
	private Result _result = Result.None;

	private static SceneDialogBox _main = null;

	void Awake()
	{
		if (_main == null) {
			_main = this;
		}
		btnOk.SetValueChangedDelegate(BtnOkDelegate);
		btnYes.SetValueChangedDelegate(BtnOkDelegate);
		btnNo.SetValueChangedDelegate(BtnCancelDelegate);
		Hide();
	}

	public void Show(DialogType type)
	{
		Show(type, false);
	}

	public void Show(DialogType type, bool caution)
	{
		Show(type, caution, GamePlayer.Style.Flame);
	}

	/// <summary>
	/// caution adds the caution mark; style picks the rider's look.
	/// </summary>
	public void Show(DialogType type, bool caution, GamePlayer.Style style)
	{
		_completed = false;
		_result = Result.None;
		gameObject.SetActiveForChildren(true);
		txtMessage.Text = message;
		btnOk.gameObject.SetActiveRecursively(type == DialogType.Ok);
		btnYes.gameObject.SetActiveRecursively(type == DialogType.YesNo);
		btnNo.gameObject.SetActiveRecursively(type == DialogType.YesNo);
		sprCaution.gameObject.SetActiveRecursively(caution);
		sprRider.PlayAnim((int)style);
	}

	public void Hide()
	{
		gameObject.SetActiveForChildren(false);
	}

	private void BtnOkDelegate(IUIObject uiobj)
	{
		AudioManager.main.PlaySe("se_decision");
		_result = Result.Ok;
		_completed = true;
		Hide();
	}

	private void BtnCancelDelegate(IUIObject uiobj)
	{
		AudioManager.main.PlaySe("se_cancel");
		_result = Result.Cancel;
		_completed = true;
		Hide();
	}

	public bool completed {
		get { return _completed; }
	}

	public Result result {
		get { return _result; }
	}

	public static SceneDialogBox main {
		get { return _main; }
	}
}
