using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;

public class EpisodeSelectionManager : MonoBehaviour {

	/// <summary> ID Of Campaign Mode </summary>
	public int campaignID;

	/// <summary> Selection frame sprite. </summary>
	public GameObject selectionFrame;

	public GameObject missionName;
	
	public GameObject missionYourTimeText;
	
	public GameObject missionGoldTimeText;
	
	
	/// <summary> Audio snd that plays when a button press. </summary>
	public AudioClip clickOpen;
	
	/// <summary> Audio sound that plays when the 'start' button is pressed. </summary>
	public AudioClip clickStart;
	
	/// <summary> Audio sound for a locked button. </summary>
	public AudioClip clickLock;
	
	/// <summary> Tmp player level. </summary>
	public static int playerAdvancedLevel;
	
	/// <summary> Current selected level to play. </summary>
	private int selectedLevel;
	
	/// <summary> Current selected level string. </summary>
	private string selectedLevelString;
	
	/// <summary> Temporary holder for level gold time. </summary>
	private int tmpLevelGoldTime;
	
	/// <summary> Boolean to block taps for a moment after start. </summary>
	private bool tmpDisableTap = true;
	
	/// <summary> Player hit object. </summary>
	private GameObject objectHit;
	
	/// <summary> Contains information about what stuff ray has hit. </summary>
	private RaycastHit hitInfo;
	
	/// <summary> Contains information about ray. </summary>
	private Ray ray;
	
	/// <summary> Reminder of user record. </summary>
	private float userRecord;
	
	/// <summary> Contains previous code data for fetching certain value. </summary>
	private string fetchString;
	
	private float totalGameTimePassed;
	
	private float lastSaveTime;
	
	private float previousSavedTime;
	
	private bool save = true;
	

	
	void Awake() {
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1.0f;			// reset from possible paused
		AudioListener.volume = 1.0f; 	// reset from possible pause
		
		// Any campaignID other than 1 is treated as campaign 2.
		if( campaignID == 1 ){ initCampaign(1); }
		else { initCampaign(2); }
		
		if( campaignID == 1 ){	selectedLevel = 1; }
		else { selectedLevel = 11; }
		
		
		// These defaults are used if Start is pressed before any mission button is chosen.
		selectedLevelString = "01";
		missionName.GetComponent<TextMesh>().text = "Select a Mission";
		missionGoldTimeText.GetComponent<TextMesh>().text = "Gold Time: ---";
		missionYourTimeText.GetComponent<TextMesh>().text = "Your Time: ---";
		// Default gold time of 1200 seconds, shown as 20' : 00''.
		tmpLevelGoldTime = 1200;
		
	}
	
	
	
	
	string formatTime( int _time, string _initString ){
		string response;
		float time = Mathf.CeilToInt( _time );    
		// Whole seconds within the minute, padded to two digits, so 65 gives "05".
		float seconds = Mathf.FloorToInt(time % 60);
	 
		string strSeconds;
		if (seconds < 10){
		    strSeconds = "0" + seconds.ToString();
		}
		else{
		    strSeconds = seconds.ToString();
		}
	 
		// The value wraps at 60 minutes, so 3725 seconds shows as 2' : 05''.
		int minutes = Mathf.FloorToInt((time / 60) % 60);
		
		// Values of 0 or 1 are shown as "---", so a record that was never saved (read back as 0)
		// shows no time.
		if( _time > 1 ){
			response = string.Format("{0:00} : {1:00}", minutes + "'", strSeconds + "''");
		}
		else{
			response = "---";
		}
		
		return _initString + response;
	}
	
	
	
	string convertLevelIntNumberToFormattedString( int _levelIntNumber ){
		string response = string.Empty;
		if( _levelIntNumber < 10 ){
			response = "0" + _levelIntNumber.ToString();
		}
		else{
			response = _levelIntNumber.ToString();
		}
		return response;
	}
	
	
	/// <summary>
	/// The first run for a campaign stores level 1 as its advanced level. After that, the stored
	/// value is read back into the static playerAdvancedLevel.
	/// </summary>
	void initCampaign( int _campaignID ){
		
		if( !PlayerPrefs.HasKey("playerLevelForCampaign_" + _campaignID ) ){		// run for the first time
			PlayerPrefs.SetInt("playerLevelForCampaign_" + _campaignID, 1);
			print("First run initiated successfully");
		}
		else{																// continue running old game
			print("Continue old game...");
		}
		
		playerAdvancedLevel = PlayerPrefs.GetInt("playerLevelForCampaign_" + _campaignID);
		print ("Player Advanced Level is: " + playerAdvancedLevel);
		
	}
	
	
	
	IEnumerator Start(){

		// Taps stay ignored for 1.2 seconds after the scene starts.
		yield return new WaitForSeconds (1.2f);
		tmpDisableTap = false;
		
	}
	
	
	
	
	
	void Update () {

		// A new coroutine is started every frame once taps are enabled; it exits at once unless a
		// touch ended or the mouse button was released this frame.
		if( !tmpDisableTap ){ StartCoroutine( touchManager() ); }
		animateFrame();
		StartCoroutine( keepTimeTrack() );
	}
	
	
	IEnumerator touchManager(){
					
		if( Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended ) { ray = Camera.main.ScreenPointToRay(Input.touches[0].position); }
		else if ( Input.GetMouseButtonUp (0) ){ ray = Camera.main.ScreenPointToRay(Input.mousePosition); }
		else{ yield break; }

		
		if( Physics.Raycast (ray, out hitInfo) ){
				
			objectHit = hitInfo.transform.gameObject;
			string output = string.Empty;
			// Buttons are named "__button_01" to "__button_19" and then "__button_20"; the loop
			// builds those names and stops at the first match.
			for( int i = 1; i < 21; i++ ){
				
				// Same padding rule as convertLevelIntNumberToFormattedString: a leading zero is
				// added below 10, so 9 becomes "09" while 12 and 20 stay "12" and "20".
				if( i < 10 ){ output = "0" + i.ToString(); }
				else{ output = i.ToString(); }
			
				if( objectHit.name == "__button_" + output ){
					
					// Formatting -------------------
					selectedLevel = convertToInt(output);
					
					selectedLevelString = output;		// used to load certain level
					
					selectionFrame.transform.position = new Vector3(objectHit.transform.position.x, 
						objectHit.transform.position.y, objectHit.transform.position.z);
					
					missionName.GetComponent<TextMesh>().text = 
						objectHit.transform.parent.GetComponent<ButtonStateManager>().levelName + " " + "(" + selectedLevel + ")";
					
					tmpLevelGoldTime = objectHit.transform.parent.GetComponent<ButtonStateManager>().levelGoldTime;
					
					missionGoldTimeText.GetComponent<TextMesh>().text = 
						formatTime( tmpLevelGoldTime, "Gold Time: " );
					
					// The record key uses the unpadded level number, such as
					// "userRecord_Level_3_Campaign_1".
					fetchString = ("userRecord_Level_" + selectedLevel.ToString() + "_Campaign_" + campaignID.ToString());
					userRecord = PlayerPrefs.GetFloat( fetchString );
					missionYourTimeText.GetComponent<TextMesh>().text = 
						formatTime( (int)userRecord, "Your Time: " );
					playSfx( clickOpen );
					//-------------------------------
					yield break;
				}
			}
			
			if( objectHit.name == "_Lock" ){
				playSfx ( clickLock );
			}
			
			if( objectHit.name == "StartButton" ){
				
				playSfx( clickStart );
				nowLoading.canFade = true;
				// This half-second wait lets the start sound play and the fade begin before the
				// level changes.
				yield return new WaitForSeconds (0.5f);
				
				// Formatting -------------------
				PlayerPrefs.DeleteKey("tmpLevelGoldTime");
				PlayerPrefs.SetString("previousLevel", 
					Application.loadedLevelName);
				// The chosen level's gold time is passed to the next scene through PlayerPrefs.
				PlayerPrefs.SetInt("tmpLevelGoldTime", tmpLevelGoldTime);
				string currentCampaignIdString =  string.Empty;
				
				
				
				if( campaignID == 1 ){
					currentCampaignIdString = "One";
					// The scene name is built from the campaign word and the two-digit level
					// string, such as "campaign_One_level_05-c#".
					string tmpLevelToLoad = "campaign_" + currentCampaignIdString + 
						"_level_" + selectedLevelString + "-c#";
					PlayerPrefs.SetString("levelToLoad", tmpLevelToLoad );
						
					// One ad is tried in order: a Heyzap video, then a preloaded AppLovin
					// interstitial, then a Heyzap interstitial. The level load follows right
					// after.
					if ( Heyzap.HZVideoAd.IsAvailable() ) // Check for video ad
					{
						Heyzap.HZVideoAd.Show(); // Show Video Ad
					}
					else if ( AppLovin.HasPreloadedInterstitial() )
					{
						AppLovin.ShowInterstitial(); // Show an AppLovin Interstitial
					}
					else 
					{
						Heyzap.HZInterstitialAd.Show(); // Show Interstitial Ad
					}
					
					Application.LoadLevel(tmpLevelToLoad);
				}
				
				
				if( campaignID == 2 ){
					currentCampaignIdString = "Two";
					string tmpLevelToLoad = "campaign_" + currentCampaignIdString + 
						"_level_" + selectedLevelString + "-c#";
					PlayerPrefs.SetString("levelToLoad", tmpLevelToLoad );
					if ( Heyzap.HZVideoAd.IsAvailable() ) // Check for video ad
					{
						Heyzap.HZVideoAd.Show(); // Show Video Ad
					}
					else if ( AppLovin.HasPreloadedInterstitial() )
					{
						AppLovin.ShowInterstitial(); // Show an AppLovin Interstitial
					}
					else 
					{
						Heyzap.HZInterstitialAd.Show(); // Show Interstitial Ad
					}
					
					Application.LoadLevel(tmpLevelToLoad);
					
				}
				
				
				//-------------------------------
				
				yield break;
				
			}
			
		}	// ray
		
	}
	
	
	void playSfx( AudioClip _sfx ){
		GetComponent<AudioSource>().clip = _sfx;
		// A new clip is only started when nothing is playing. If a sound is already playing, the
		// clip is swapped but not restarted.
		if( !GetComponent<AudioSource>().isPlaying ){	
			GetComponent<AudioSource>().Play();
		}
	}
	
	void animateFrame(){
		// Each colour channel pulses between 0.4 and 1.0, while the alpha is kept.
		selectionFrame.GetComponent<Renderer>().material.color = 
			new Color( 0.4f + Mathf.PingPong(Time.time * 1.6f, 0.6f),
			0.4f + Mathf.PingPong(Time.time * 1.6f, 0.6f),
			0.4f + Mathf.PingPong(Time.time * 1.6f, 0.6f),
			selectionFrame.GetComponent<Renderer>().material.color.a
			);
	}
	
	
	/// <summary>
	/// Drops every character that is not a digit before parsing, so "07" gives 7. An input with no
	/// digits leaves an empty string, which Convert.ToInt32 cannot parse.
	/// </summary>
	int convertToInt( string stringContainingNumber ){
				return Convert.ToInt32( Regex.Replace(stringContainingNumber, @"[^0-9]+", String.Empty) );
	}
	
	
	IEnumerator keepTimeTrack(){
		if( save ){
				
			totalGameTimePassed = Time.timeSinceLevelLoad;
			// Update starts this coroutine every frame; clearing the flag before the wait means
			// only one save runs per five seconds.
			save = false;
			previousSavedTime = PlayerPrefs.GetFloat("totalGameplayTime");
			// Adds only the time since the previous save in this scene, so each interval is
			// counted once. For example, saves at 0s, 5.1s and 10.2s add 0, 5.1 and 5.1 seconds to
			// the stored total.
			previousSavedTime += totalGameTimePassed - lastSaveTime;
			PlayerPrefs.SetFloat("totalGameplayTime", previousSavedTime );
			
			lastSaveTime = Time.timeSinceLevelLoad;
			yield return new WaitForSeconds( 5.0f );
			save = true;
			
		}
	}
	
	
	
}
