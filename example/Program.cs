// Plays the Unity engine's part: builds each scene's objects with the game's scripts attached, as Unity's
// scene files would, and runs frames, taps and keys from commands read on standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program {

	/// <summary> How many words each command takes after its name. </summary>
	static readonly Dictionary<string, int> commands = new Dictionary<string, int>{
		{ "load", 1 }, { "tap", 1 }, { "touch", 1 }, { "escape", 0 }, { "select", 1 }, { "wait", 1 },
		{ "rank", 1 }, { "pref", 2 }, { "prefs", 0 }, { "show", 0 } };

	public static void Main(){
		// Set before any load, since Engine.load builds a scene only through sceneBuilder; without
		// it every scene would load empty.
		Engine.sceneBuilder = build;
		Console.WriteLine("commands: " + string.Join(", ", commands.Keys));
		string line;
		while((line = Console.ReadLine()) != null){ run(line); }
	}

	/// <summary> Runs one command line, such as "tap MenuButton_01". </summary>
	public static void run(string line){
		// Empty entries are dropped, so runs of spaces make no empty words, and a blank line gives
		// none and is skipped.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0){ return; }
		if(!commands.TryGetValue(words[0], out int count)){
			Console.WriteLine("unknown command: " + words[0]);
			return;
		}
		// The length counts the name too: "pref x" has 2 words against a count of 2, so it is
		// refused.
		if(words.Length <= count){
			Console.WriteLine("missing argument: " + words[0]);
			return;
		}
		// Only a FormatException from the number parsing is caught here; any other exception
		// leaves run.
		try{
			runCommand(words);
		}
		catch(FormatException){
			Console.WriteLine("not a number: " + line);
		}
	}

	static void runCommand(string[] words){
		switch(words[0]){
		case "load":
			Engine.load(words[1]);
			break;
		case "tap":
		case "touch":
			// GameObject.Find returns the first active object with that name, so an inactive
			// button can't be tapped.
			GameObject target = GameObject.Find(words[1]);
			if(target == null){
				Console.WriteLine("no object " + words[1] + " in the scene");
				return;
			}
			Vector3 position = target.transform.position;
			if(words[0] == "tap"){ Input.queueMouseUp(new Vector3(position.x, position.z, 0)); }
			else{ Input.queueTouchEnd(new Vector2(position.x, position.z)); }
			// The one frame lets Update scripts read the queued input before Input.clear drops it
			// at the frame's end.
			Engine.frame();
			break;
		case "escape":
			// Input.GetKeyDown ignores a key that was also down the frame before, so an escape
			// straight after another, with no frame between, does not read as pressed.
			Input.queueKey(KeyCode.Escape);
			Engine.frame();
			break;
		case "select":
			LevelSelectScript levelSelect = findComponent<LevelSelectScript>();
			if(levelSelect == null){
				Console.WriteLine("no level select in the scene");
				return;
			}
			levelSelect.Selectlevel(words[1]);
			Engine.frame();
			break;
		case "wait":
			// Invariant culture, so "0.4" parses whatever the machine's locale; Engine.run rounds
			// to whole frames, so 0.4 gives 24 frames and 0.02 gives 1.
			Engine.run(float.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		case "rank":
			rankManager.updateRankState(int.Parse(words[1]));
			Console.WriteLine("rankIndex " + PlayerPrefs.GetInt("rankIndex") + ", currentRank " + PlayerPrefs.GetString("currentRank"));
			break;
		case "pref":
			// Always stored as an int, so GetFloat or GetString on that key then reads 0 or "".
			PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
			break;
		case "prefs":
			foreach(KeyValuePair<string, object> pref in PlayerPrefs.all){ Console.WriteLine(pref.Key + " = " + pref.Value); }
			break;
		case "show":
			foreach(GameObject o in Engine.objects){ Console.WriteLine(describe(o)); }
			break;
		}
	}

	/// <summary>
	/// Scans every object, active or not, in creation order; null when none has a T.
	/// </summary>
	static T findComponent<T>() where T : Component {
		foreach(GameObject o in Engine.objects){
			T component = o.GetComponent<T>();
			if(component != null){ return component; }
		}
		return null;
	}

	static string describe(GameObject o){
		string line = o.name + (o.activeSelf ? " active" : " inactive") + " at " + o.transform.position
			+ " scale " + o.transform.localScale;
		Renderer renderer = o.GetComponent<Renderer>();
		if(renderer != null){ line += " colour " + renderer.material.color; }
		TextMesh text = o.GetComponent<TextMesh>();
		if(text != null){ line += " text \"" + text.text + "\""; }
		AudioSource audio = o.GetComponent<AudioSource>();
		if(audio != null){
			line += " audio " + (audio.clip == null ? "none" : audio.clip.name) + (audio.isPlaying ? " playing" : " stopped")
				+ (audio.enabled ? " enabled" : " disabled");
		}
		return line;
	}

	/// <summary> The scene builder: creates the objects of the scene loaded by name. </summary>
	public static void build(string name){
		// Any other name builds nothing and leaves an empty scene; names such as scene7 or
		// campaign_One_level_05-c# all get the same level layout.
		if(name == "menu"){ buildMenu(); }
		else if(name == "levelselect"){ buildLevelSelect(); }
		else if(name == "campaign1" || name == "campaign2"){ buildCampaign(name == "campaign1" ? 1 : 2); }
		else if(name.StartsWith("scene") || name.StartsWith("campaign_")){ buildLevel(); }
	}

	/// <summary>
	/// The GameObject constructor adds the object to Engine.objects, so everything made here
	/// belongs to the current scene.
	/// </summary>
	static GameObject make(string name, float x, float y, float z){
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	static GameObject button(string name, float x, float y, float z, float width, float depth){
		GameObject o = make(name, x, y, z);
		// Scale x and z are the width and depth of the box that Physics.Raycast tests against a
		// tap's x and z.
		o.transform.localScale = new Vector3(width, 1, depth);
		o.AddComponent<Collider>();
		return o;
	}

	/// <summary> The camera and the full-screen loading plane of the menu scenes. </summary>
	static void buildCommon(){
		make("Main Camera", 0, 20, 0).AddComponent<Camera>();
		// The loading plane gets no Collider, so taps pass through it to the buttons below.
		GameObject loading = make("Loading", 0, 10, 0);
		loading.transform.localScale = new Vector3(40, 1, 24);
		loading.AddComponent<Renderer>();
		loading.AddComponent<nowLoading>();
	}

	static void buildMenu(){
		buildCommon();
		GameObject manager = make("MenuManager", 0, 0, 0);
		manager.AddComponent<AudioSource>();
		manager.AddComponent<menuManager>().menuTapSfx = new AudioClip("menuTap", 0.3f);
		// Button i sits at z = 6 - 3i: 3, 0, -3 and -6 for buttons 1 to 4; each is 2 deep, so the
		// boxes don't overlap.
		for(int i = 1; i <= 4; i++){ button("MenuButton_0" + i, 0, 0, 6 - 3 * i, 6, 2); }
	}

	static void buildLevelSelect(){
		buildCommon();
		GameObject manager = make("LevelSelectManager", 0, 0, 0);
		manager.AddComponent<AudioSource>();
		manager.AddComponent<levelselectmanager>().menuTapSfx = new AudioClip("menuTap", 0.3f);
		manager.AddComponent<LevelSelectScript>();
		for(int i = 1; i <= 10; i++){
			// Two rows of five: x is -16, -8, 0, 8 or 16 by column and z is 2 or -2 by row, using
			// integer division; button 7 lands at (-8, -2).
			float x = (i - 1) % 5 * 8 - 16, z = (i - 1) / 5 * -4 + 2;
			button("MenuButton_" + i.ToString("00"), x, 0, z, 6, 2);
			// Levels 2 to 10 get a lock object above their button; it has no Collider, so taps
			// still reach the button.
			if(i > 1){ make("lock" + i, x, 1, z); }
		}
	}

	static GameObject text(string name, float z){
		GameObject o = make(name, 0, 0, z);
		o.AddComponent<TextMesh>();
		return o;
	}

	static void buildCampaign(int campaignID){
		buildCommon();
		GameObject manager = make("CampaignManager", 0, 0, 0);
		manager.AddComponent<AudioSource>();
		EpisodeSelectionManager episodes = manager.AddComponent<EpisodeSelectionManager>();
		episodes.campaignID = campaignID;
		episodes.clickOpen = new AudioClip("clickOpen", 0.3f);
		episodes.clickStart = new AudioClip("clickStart", 0.5f);
		episodes.clickLock = new AudioClip("clickLock", 0.3f);
		episodes.selectionFrame = make("SelectionFrame", 0, 1, 6);
		episodes.selectionFrame.AddComponent<Renderer>();
		episodes.missionName = text("MissionName", 8);
		episodes.missionGoldTimeText = text("MissionGoldTime", 7);
		episodes.missionYourTimeText = text("MissionYourTime", 6);
		button("StartButton", 0, 0, -6, 6, 2);
		for(int k = 0; k < 10; k++){
			// Campaign 1 numbers its missions 1 to 10 and campaign 2 numbers them 11 to 20; k = 1
			// in campaign 2 gives 12.
			int number = (campaignID - 1) * 10 + k + 1;
			float x = k % 5 * 4 - 8, z = k < 5 ? 2 : -2;
			GameObject mission = make("Mission_" + number.ToString("00"), x, 0, z);
			ButtonStateManager state = mission.AddComponent<ButtonStateManager>();
			state.levelName = "Operation " + number;
			// Mission n gets 60 + 5n as its gold time, so mission 5 starts at 85.
			state.levelGoldTime = 60 + number * 5;
			// Transform has no hierarchy arithmetic, so the child button is given the mission's x
			// and z itself; parent only links the two.
			button("__button_" + number.ToString("00"), x, 0, z, 3, 3).transform.parent = mission.transform;
			// The tenth mission's lock sits at y 1, above its button at y 0, so Physics.Raycast,
			// which keeps the highest hit, returns the lock.
			if(k == 9){ button("_Lock", x, 1, z, 3, 3); }
		}
	}

	static void buildLevel(){
		make("Main Camera", 0, 20, 0).AddComponent<Camera>();
		GameObject ground = make("Ground", 0, -1, 0);
		ground.AddComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 1);
		ground.AddComponent<resetMaterialColor>();
		make("Cloud_Left", -20, 5, 3).AddComponent<CloudMover>();
		make("Cloud_Right", 20, 5, -3).AddComponent<CloudMover>();
		make("ScanLine", 0, 1, 7.5f).AddComponent<ScanLineMover>();
		GameObject siren = make("SirenPlane", 0, 2, 0);
		siren.AddComponent<Renderer>();
		siren.AddComponent<AudioSource>();
		siren.AddComponent<sirenPlaneManager>().sirenSfx = new AudioClip("siren", 3);
		buildTroop("Bomber", troopMover.troopType.strong, troopMover.troopType.aerial, 4);
		buildTroop("Tank", troopMover.troopType.weak, troopMover.troopType.grounded, -4);
		GameObject music = make("Music", 0, 0, 0);
		AudioSource musicSource = music.AddComponent<AudioSource>();
		musicSource.clip = new AudioClip("music", 60);
		musicSource.enabled = false;
		music.AddComponent<musicPlayer>();
	}

	static void buildTroop(string name, troopMover.troopType alliance, troopMover.troopType appliance, float x){
		GameObject troop = make(name, x, 0, 0);
		troopMover mover = troop.AddComponent<troopMover>();
		mover.troopAlliance = alliance;
		mover.troopAppliance = appliance;
		troop.AddComponent<AudioSource>();
		troopAudioManager audio = troop.AddComponent<troopAudioManager>();
		// Clip lengths feed AudioSource.isPlaying: a clip started with Play counts as playing
		// until that many seconds of game time have passed, unless it loops.
		audio.tauntArray = new AudioClip[]{ new AudioClip("taunt_1", 2), new AudioClip("taunt_2", 2) };
		audio.defaultPlaneSfx = new AudioClip[]{ new AudioClip("plane_engine", 4) };
		audio.defaultTankSfx = new AudioClip[]{ new AudioClip("tank_engine", 4) };
	}
}
