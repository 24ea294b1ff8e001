/*
 * Lists the wallpaper downloads: each button is enabled only when its wallpaper is unlocked, and
 * pressing one opens a download page in the browser and then returns to the title scene. Back also
 * returns to the title.
 */
using System;
using UnityEngine;
using System.Collections;

public class SceneTitlePresent : MonoBehaviour
{

	public UIButton			btnBack;
	public UIButton[]		btnWallpaper;
	public PackedSprite		sprPlease;
	
	private WorkerManager _worker = new WorkerManager();

	void Start()
	{
		_worker.SetWorker(WorkerMain());
		btnBack.SetValueChangedDelegate(BtnDelegate);
		for (int i=0; i < btnWallpaper.Length; i++)
		{
			// Data is 1-based while the unlock check uses the 0-based index: button 0 carries id 1
			// but checks unlock 0.
			btnWallpaper[i].Data = (i+1);
			btnWallpaper[i].SetValueChangedDelegate(BtnWallpaperDelegate);
			btnWallpaper[i].controlIsEnabled = SaveData.main.CheckWallPaperUnlock(i);
		}
		Debug.Log("total:"+SaveData.main.extraIntData[(int)ExtraDataItem.TotalMileage]);		
	}
	
	void Update()
	{
		_worker.Update();
	}
	
	private IEnumerator WorkerMain()
	{
		yield break;
	}
	
	#region Delegate EventHandlers
	private void BtnDelegate(IUIObject uiobj)
	{
		AudioManager.main.PlaySe("se_decision");
		if (uiobj == btnBack)
		{
			Application.LoadLevel("Title");
		}
	}
	
	
	private void BtnWallpaperDelegate(IUIObject uiobj)
	{
		
		AudioManager.main.PlaySe("se_decision");
		string uidParam = SaveData.main.rankingUid;
		// The query joins the saved ranking uid with the button's id as text, such as "2" for the
		// second button.
		string wallpaperIdParam = "" + ((IEZDragDrop)uiobj).Data;
		string url = "http://wallpaper.example/dl_wallpaper.php?id="+uidParam+"&wpid="+wallpaperIdParam;
		Application.OpenURL(url);
		Application.LoadLevel("Title");
	
	}
	#endregion
}
