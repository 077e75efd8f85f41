/*
 * Runs the level-select screen. Each frame, a finished touch or a left-mouse release becomes a ray
 * from the main camera. A hit on MenuButton_01 to MenuButton_10 shows an ad and loads scene1 to
 * scene10. Escape shows an ad and returns to the menu scene. The ad is a Heyzap video if one is
 * ready, else a preloaded AppLovin interstitial, else a Heyzap interstitial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class levelselectmanager : MonoBehaviour {

	public AudioClip menuTapSfx;

	private GameObject objectTapped;
	private RaycastHit hitInfo;
	private Ray ray;

	/// <summary>
	/// Resets time scale and global volume on each entry, clears the tapped object and forces the
	/// soundEnabled preference to 1.
	/// </summary>
	void Awake(){
		Time.timeScale=1f;
		AudioListener.volume=1f;
		objectTapped=null;
		PlayerPrefs.SetInt("soundEnabled",1);
	}

	void Start(){
		// Starting the ad SDK and fetching a video here lets a video be ready when Escape or a
		// button later checks IsAvailable.
		Heyzap.HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		Heyzap.HZVideoAd.Fetch();
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
	}

	void Update () {
		inputManager();

		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Heyzap.HZVideoAd.IsAvailable())
			{Heyzap.HZVideoAd.Show();}
			else if(AppLovin.HasPreloadedInterstitial())
			{AppLovin.ShowInterstitial();}
			else{Heyzap.HZInterstitialAd.Show();}
			StartCoroutine(quitLevel("menu"));
		}
	}

	void inputManager(){
		// Only the first touch is read, and only on the frame it ends; with no touch end or mouse
		// release the method returns before raycasting.
		if(Input.touches.Length>0 && Input.touches[0].phase == TouchPhase.Ended){
			ray=Camera.main.ScreenPointToRay(Input.touches[0].position);}
		else if(Input.GetMouseButtonUp(0)){
			ray=Camera.main.ScreenPointToRay(Input.mousePosition);
		}
		else{return;}

		if(Physics.Raycast(ray,out hitInfo)){
			objectTapped=hitInfo.transform.gameObject;
			// Buttons are matched by GameObject name and any other hit is ignored; for example,
			// MenuButton_03 loads scene3.
			switch (objectTapped.name){
			case "MenuButton_01":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene1"));
				break;
			case "MenuButton_02":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene2"));
				break;
			case "MenuButton_03":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene3"));
				break;
			case "MenuButton_04":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene4"));
				break;
			case "MenuButton_05":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene5"));
				break;
			case "MenuButton_06":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene6"));
				break;
			case "MenuButton_07":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene7"));
				break;
			case "MenuButton_08":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene8"));
				break;
			case "MenuButton_09":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene9"));
				break;
			case "MenuButton_10":
				if(Heyzap.HZVideoAd.IsAvailable())
				{Heyzap.HZVideoAd.Show();}
				else if(AppLovin.HasPreloadedInterstitial())
				{AppLovin.ShowInterstitial();}
				else{Heyzap.HZInterstitialAd.Show();}
				StartCoroutine(loadLevel("scene10"));
				break;
			}
		}
	}
	
	IEnumerator loadLevel(string _level){
		playSfx(menuTapSfx);
		// Flattens the tapped button to a y scale of 0.001 as press feedback; objectTapped was set
		// by inputManager just before this coroutine started.
		objectTapped.transform.localScale=new Vector3(6.8f,0.001f,2.2f);
		nowLoading.canFade=true;
		// The half-second wait lets the tap sound play before LoadScene replaces the scene.
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene (_level);
	}

	/// <summary>
	/// Serves Escape, so unlike loadLevel it rescales no button.
	/// </summary>
	IEnumerator quitLevel(string _level){
		playSfx(menuTapSfx);
		nowLoading.canFade=true;
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene (_level);
	}

	void playSfx(AudioClip _sfx){
		GetComponent<AudioSource>().clip = _sfx;
		// Playback starts only when the source is idle, so a sound already playing is not
		// restarted.
		if(!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().Play();
		}
	}
	

}
