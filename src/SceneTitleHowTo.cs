/*
 * Shows the how-to pages as a snapping scroll list with back, previous and next arrow, and
 * optional Next buttons. Start replaces placeholder texts, wires the buttons, starts the list
 * early and jumps to page 0; each later snap updates which arrows are enabled. The static
 * showNextButton is set by the title scene before loading this one and decides whether Next, which
 * leads to stage select, is wired or deactivated.
 */
using UnityEngine;

public class SceneTitleHowTo : MonoBehaviour
{
	// #====================================
	// Variables
	// #------------------------------------
	public UIScrollList			listMain;
	public UIButton				btnBack;
	public UIButton				btnArrowNext;
	public UIButton				btnArrowPrev;
	public UIButton[]			btnDebug;
	public UIButton				btnNext;

	private	WorkerManager		_worker = new WorkerManager();
	/// <summary>
	/// Static, so it keeps its value across scene loads; SceneTitle sets it before loading this
	/// scene.
	/// </summary>
	public static bool showNextButton = true;

	// #====================================
	// Main
	// #------------------------------------
	private void Start()
	{
		// 本文中の固定文字列 '$XXXXX'を置換
		TransformAllTexts();
	
		btnBack.SetValueChangedDelegate(BtnBackDelegate);
		btnArrowNext.SetValueChangedDelegate(BtnArrowDelegate);
		btnArrowPrev.SetValueChangedDelegate(BtnArrowDelegate);

		// When the scene has no btnNext, neither branch runs.
		if (btnNext != null)
		{
			if (showNextButton)
			{
				btnNext.SetValueChangedDelegate(BtnNextDelegate);
			}
			else
			{
				btnNext.gameObject.active = false;
			}
		}

		listMain.SendMessage("Start");	// 先にListのイベント受付を有効にする
		listMain.AddItemSnappedDelegate(ListItemSnappedDelegate);
		// Jumps to page 0 with no scroll time.
		listMain.ScrollToItem(0, 0f);
	}
	
	private void Update()
	{
		_worker.Update();
	}

	// #====================================
	// extra
	// #------------------------------------
	private void BtnBackDelegate(IUIObject uiobj)
	{
		AudioManager.main.PlaySe("se_cancel");
		Application.LoadLevel("Title");
	}

	private void BtnNextDelegate(IUIObject uiobj)
	{
		AudioManager.main.PlaySe("se_decision");
		if (SaveData.main.IsTrialVersion())
		{
			Application.LoadLevel("StageSelectTrial");
		}
		else
		{
			Application.LoadLevel("StageSelect");
		}
	}

	private void BtnArrowDelegate(IUIObject uiobj)
	{
		int	index = 0;
		// Starts from the snapped page, or 0 when nothing is snapped; the result stays within
		// pages 0 to 12, so Next on page 12 stays on 12.
		if (listMain.SnappedItem != null)
		{
			index = listMain.SnappedItem.Index;
		}
		if (uiobj == btnArrowPrev)
		{
			index--;
			index = Mathf.Clamp(index, 0, 12);
		}
		else if (uiobj == btnArrowNext)
		{
			index++;
			index = Mathf.Clamp(index, 0, 12);
		}
		listMain.ScrollToItem(index, 0.5f);
		AudioManager.main.PlaySe("se_cursor");
	}
	
	private void BtnDebugDelegate(IUIObject uiobj)
	{
		if (uiobj == btnDebug[0])
		{
			AudioManager.main.PlaySe("se_setup");
		}
		else if (uiobj == btnDebug[1])
		{
			AudioManager.main.PlaySe("se_setup");
		}
		else if (uiobj == btnDebug[2])
		{
			GameCenterBinding.resetAchievements();
			AudioManager.main.PlaySe("se_setup");
		}
		else if (uiobj == btnDebug[3])
		{
			SaveData.main.extraIntData[25] = 1;
			AudioManager.main.PlaySe("se_setup");
		}
	}

	private void ListItemSnappedDelegate(IUIListObject item)
	{
		int	index = item.Index;
		// Prev works from page 1 on and Next up to the second-to-last page: on page 0 of 6 only
		// Next is enabled.
		btnArrowPrev.controlIsEnabled = (index-1 >= 0);
		btnArrowNext.controlIsEnabled = (index+1 <= listMain.Count-1);

		//-------------------------
		// trial check
		//-------------------------
		if (SaveData.main.IsTrialVersion())
		{
			// AR演出画面を非表示に
			if (!DebugPrefs.enableDebugMenu && listMain.Count == 7)
			{
				// Drops the last page, index 6 of 7 in trial or 10 of 11 in full, unless the debug
				// menu is on; after removal the count no longer matches, so this happens once.
				listMain.RemoveItem(6, true);
			}
		}
		else
		{
			// AR演出画面を非表示に
			if (!DebugPrefs.enableDebugMenu && listMain.Count == 11)
			{
				listMain.RemoveItem(10, true);
			}
		}
	}
	
	private void TransformAllTexts()
	{
		// Passing true also collects texts on inactive children.
		SpriteText[]	texts = gameObject.GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText text in texts)
		{
			// A text such as "$01234" is replaced by TextMaster text 1234: the five characters
			// after the $ are parsed, and text that does not parse is left as it is.
			if (text.Text.StartsWith("$"))
			{
				int textId = 0;
				if (int.TryParse(text.Text.Substring(1, 5), out textId))
				{
					text.Text = TextMaster.GetText(textId);
				}
			}
		}
	}
}
