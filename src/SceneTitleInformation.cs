/*
 * Shows a single information screen whose Next button plays the decision sound and returns to the
 * title scene.
 */
using UnityEngine;

public class SceneTitleInformation : MonoBehaviour
{
	// #====================================
	// Controller
	// #------------------------------------
	public UIButton			btnNext;
	
	private WorkerManager	_worker = new WorkerManager();

	// #====================================
	// Main
	// #------------------------------------
	private void Start()
	{
		// Next is the only input here; nothing runs per frame.
		btnNext.SetValueChangedDelegate(BtnNextDelegate);
	}

	private void Update()
	{
	}
	
	// #====================================
	// Events
	// #------------------------------------
	private void BtnNextDelegate(IUIObject uiobj)
	{
		AudioManager.main.PlaySe("se_decision");
		Application.LoadLevel("Title");
	}
}
