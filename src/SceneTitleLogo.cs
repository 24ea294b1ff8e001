/*
 * Plays the startup logo sequence once as a coroutine that Update pumps through _worker. It first
 * sends a track call through AdStoreConnect unless DebugPrefs disables it, counts and saves the
 * application start, then fades in logo 1, holds it, cross-fades through white to logo 2, holds,
 * and fades out. The full version on iPhone then starts Game Center sign-in before the title scene
 * loads.
 */
using UnityEngine;
using System.Collections;

public class SceneTitleLogo : MonoBehaviour
{
	public GameObject	logo1;
	public GameObject	logo2;
	
	private WorkerManager _worker = new WorkerManager();
	
	void Start()
	{
		_worker.AddWorker(WorkerMain());
	}
	
	void Update()
	{
		_worker.Update();
	}
	
	private IEnumerator WorkerMain()
	{
		if (DebugPrefs.disableAdstore == false)
		{
			AdStoreConnect	adstore = AdStoreConnect.GetInstance();
			adstore.SendTrack(SaveData.main.GetAdStoreAccessCode(), SaveData.main.GetUrlScheme());
		}
		SaveData.main.extraIntData[(int)ExtraDataItem.ApplicationStartCount]++;
		SaveData.main.Save();
	
		ScreenFader	fader = ScreenFader.main;

		logo1.SetActiveRecursively(true);
		logo2.SetActiveRecursively(false);
		fader.PlayFadeIn(0.5f);
		yield return Worker.WaitForTrue(delegate() {
			return fader.completed;
		});
		
		yield return Worker.WaitForSeconds(1.0f);

		// Each fade is awaited on fader.completed before the next step, so the logo swap below
		// happens while the screen is fully white.
		fader.PlayFade(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), 0.25f);
		yield return Worker.WaitForTrue(delegate() {
			return fader.completed;
		});
		
		logo1.SetActiveRecursively(false);
		logo2.SetActiveRecursively(true);
		fader.PlayFade(new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.5f);
		yield return Worker.WaitForTrue(delegate() {
			return fader.completed;
		});

		yield return Worker.WaitForSeconds(1.0f);

		fader.PlayFadeOut(0.25f);
		yield return Worker.WaitForTrue(delegate() {
			return fader.completed;
		});

		if ((SaveData.main.IsTrialVersion() == false) &&
			(Application.platform == RuntimePlatform.IPhonePlayer))
		{
			GameCenterBinding.authenticateLocalPlayer();
		}
		Application.LoadLevel("Title");
	}
}
