// One short test a job of shared/JOBS.md: each loads the example's scene, as the game would, and drives it
// with the example's commands through the Unity stand-in's frames and input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {

	/// <summary>
	/// xUnit builds a fresh instance for each test, so every test starts from Engine.reset with
	/// Program.build as the builder; the engine's state is static, which is why the assembly turns
	/// off parallel runs.
	/// </summary>
	public JobTests(){
		Engine.sceneBuilder = Program.build;
		Engine.reset();
	}

	static void run(params string[] lines){
		foreach(string line in lines){ Program.run(line); }
	}

	static StringWriter captureOutput(){
		StringWriter output = new StringWriter();
		// Console.SetOut replaces the writer for the whole process, so a later capture leaves
		// earlier writers with only what came before it.
		Console.SetOut(output);
		return output;
	}

	/// <summary> The ads shown in what was printed, the SDK's start lines left out. </summary>
	static int adsShown(StringWriter output){
		// Lines starting "[ad]" count as ads, except the Heyzap start line, which contains
		// "started".
		return output.ToString().Split('\n').Count(line => line.StartsWith("[ad]") && !line.Contains("started"));
	}

	static T find<T>(string name) where T : Component {
		// GameObject.Find returns null for a missing or inactive object, so this then throws
		// rather than returning null.
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void mainMenuButtonsAndEscape(){
		StringWriter output = captureOutput();
		run("load menu", "tap MenuButton_02");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=", output.ToString());
		// 0.4 s is 24 frames; the scene is still menu then and levelselect after 0.2 s more, so
		// the load comes between 0.4 and 0.6 s after the tap.
		run("tap MenuButton_01", "wait 0.4");
		Assert.Contains("[sound] menuTap", output.ToString());
		Assert.Equal(0.001f, GameObject.Find("MenuButton_01").transform.localScale.y);
		Assert.Equal("menu", Application.loadedLevelName);
		run("wait 0.2");
		Assert.Equal("levelselect", Application.loadedLevelName);
		run("load menu", "escape", "wait 0.6");
		Assert.Equal("quit", Application.loadedLevelName);
		// A fresh capture, so only the ads from here on are counted.
		output = captureOutput();
		// By Input.GetKeyDown's rule only the first of these back-to-back escapes reads as
		// pressed, since each of the others follows a frame with escape down.
		run("load menu", "escape", "escape", "escape", "wait 0.6");
		Assert.Equal(1, adsShown(output));
	}

	[Fact]
	public void levelSelectButtonsAndEscape(){
		run("load levelselect", "tap MenuButton_07", "wait 0.6");
		Assert.Equal("scene7", Application.loadedLevelName);
		run("load levelselect", "escape", "wait 0.6");
		Assert.Equal("menu", Application.loadedLevelName);
		StringWriter output = captureOutput();
		run("load levelselect", "escape", "escape", "escape", "wait 0.6");
		Assert.Equal(1, adsShown(output));
	}

	[Fact]
	public void unlockedLevelsHideTheirLocks(){
		// "wait 0.02" is 0.02 × 60 = 1.2, rounded to one frame, which is enough for Awake, Start
		// and one Update.
		run("pref scene1:3 1", "load levelselect", "wait 0.02");
		// GameObject.Find skips inactive objects, so this holds whether lock3 was deactivated or
		// removed.
		Assert.Null(GameObject.Find("lock3"));
		Assert.NotNull(GameObject.Find("lock2"));
		run("select 4");
		Assert.Equal("scene4", Application.loadedLevelName);
	}

	[Fact]
	public void campaignMissionSelectAndStart(){
		PlayerPrefs.SetFloat("userRecord_Level_5_Campaign_1", 3725);
		run("load campaign1", "wait 0.5", "tap __button_05");
		Assert.Equal(1, PlayerPrefs.GetInt("playerLevelForCampaign_1"));
		Assert.Equal("Select a Mission", find<TextMesh>("MissionName").text);
		// Overrides the 85 the builder gives mission 5 (60 + 5 × 5), so the gold time shown is 65
		// s, 1' : 05''.
		find<ButtonStateManager>("Mission_05").levelGoldTime = 65;
		run("wait 1", "tap __button_05");
		Assert.Equal("Operation 5 (5)", find<TextMesh>("MissionName").text);
		Assert.Equal("Gold Time: 1' : 05''", find<TextMesh>("MissionGoldTime").text);
		Assert.Equal("Your Time: 2' : 05''", find<TextMesh>("MissionYourTime").text);
		Assert.Equal(GameObject.Find("__button_05").transform.position.x, GameObject.Find("SelectionFrame").transform.position.x);
		run("tap _Lock");
		Assert.Equal("clickLock", find<AudioSource>("CampaignManager").clip.name);
		run("tap StartButton", "wait 0.6");
		Assert.Equal(65, PlayerPrefs.GetInt("tmpLevelGoldTime"));
		Assert.Equal("campaign1", PlayerPrefs.GetString("previousLevel"));
		Assert.Equal("campaign_One_level_05-c#", PlayerPrefs.GetString("levelToLoad"));
		Assert.Equal("campaign_One_level_05-c#", Application.loadedLevelName);
	}

	[Fact]
	public void campaignTwoMissionAboveNineLoadsItsLevel(){
		run("load campaign2", "wait 1.3", "tap __button_12");
		Assert.Equal("Operation 12 (12)", find<TextMesh>("MissionName").text);
		run("tap StartButton", "wait 0.6");
		Assert.Equal("campaign_Two_level_12-c#", PlayerPrefs.GetString("levelToLoad"));
		Assert.Equal("campaign_Two_level_12-c#", Application.loadedLevelName);
	}

	[Fact]
	public void gameplayTimeIsSavedEveryFiveSeconds(){
		// 11 s is 660 frames; the range leaves room for float drift from adding 1/60 s each frame.
		run("load campaign1", "wait 11");
		Assert.InRange(PlayerPrefs.GetFloat("totalGameplayTime"), 9.9f, 10.2f);
	}

	[Theory]
	[InlineData(0, 0, "Soldier [lvl 0]")]
	[InlineData(4000, 1, "Private [lvl 1]")]
	[InlineData(9000, 2, "Lieutenant [lvl 2]")]
	[InlineData(12000, 3, "Captain [lvl 3]")]
	[InlineData(16000, 4, "Colonel [lvl 4]")]
	[InlineData(20000, 5, "General [lvl 5]")]
	public void rankFollowsExperience(int experience, int rankIndex, string currentRank){
		rankManager.updateRankState(experience);
		Assert.Equal(rankIndex, PlayerPrefs.GetInt("rankIndex"));
		Assert.Equal(currentRank, PlayerPrefs.GetString("currentRank"));
	}

	[Fact]
	public void cloudsDriftInwardAndAreDestroyedPastTheEdge(){
		// The clouds start at x -20 and 20; after 60 frames each must have moved toward 0.
		run("load scene1", "wait 1");
		Assert.True(GameObject.Find("Cloud_Left").transform.position.x > -20);
		Assert.True(GameObject.Find("Cloud_Right").transform.position.x < 20);
		// Six units past the right cloud's start; one frame later it must be gone.
		GameObject.Find("Cloud_Right").transform.position = new Vector3(26, 5, 0);
		run("wait 0.02");
		Assert.Null(GameObject.Find("Cloud_Right"));
	}

	[Fact]
	public void scanLineSweepsDownAndWraps(){
		run("load scene1", "wait 1");
		Transform scanLine = GameObject.Find("ScanLine").transform;
		// Starting at z 7.5, one second of frames must move it down by between 0.9 and 1.
		Assert.InRange(scanLine.position.z, 6.5f, 6.6f);
		// Near the bottom; six frames later it must be back near the top at 7.5.
		scanLine.position = new Vector3(0, 1, -7.45f);
		run("wait 0.1");
		Assert.InRange(scanLine.position.z, 7.4f, 7.5f);
	}

	[Fact]
	public void sirenPlaneSoundsPulsesAndGoes(){
		StringWriter output = captureOutput();
		run("load scene1", "wait 0.1");
		Assert.Contains("[sound] siren", output.ToString());
		float alpha = find<Renderer>("SirenPlane").material.color.a;
		run("wait 0.2");
		Assert.NotEqual(alpha, find<Renderer>("SirenPlane").material.color.a);
		// By 7.4 s after the load the plane is still there, and by 7.6 s it is gone.
		run("wait 7.1");
		Assert.NotNull(GameObject.Find("SirenPlane"));
		run("wait 0.2");
		Assert.Null(GameObject.Find("SirenPlane"));
	}

	[Fact]
	public void troopsPlayTheirSounds(){
		run("load scene1", "wait 0.02");
		AudioSource tank = find<AudioSource>("Tank"), bomber = find<AudioSource>("Bomber");
		Assert.Equal(("tank_engine", true, 0.5f), (tank.clip.name, tank.loop, tank.volume));
		// The bomber's clip is either the looping plane engine or a taunt that doesn't loop.
		Assert.Equal(bomber.clip.name == "plane_engine", bomber.loop);
		Assert.Matches("plane_engine|taunt_", bomber.clip.name);
		Assert.Equal(1, bomber.volume);
	}

	[Fact]
	public void musicSourceIsEnabled(){
		// No frame has run yet, so no script has touched the objects the builder made.
		run("load scene1");
		Assert.False(find<AudioSource>("Music").enabled);
		run("wait 0.02");
		Assert.True(find<AudioSource>("Music").enabled);
	}

	[Fact]
	public void groundMaterialIsResetToWhite(){
		run("load scene1");
		Assert.Equal(0.5f, find<Renderer>("Ground").material.color.r);
		run("wait 0.02");
		Assert.Equal(new Color(1, 1, 1, 1), find<Renderer>("Ground").material.color);
	}

	[Fact]
	public void loadingPlaneFadesInOnceCanFadeIsSet(){
		run("load menu", "wait 0.02");
		Assert.Equal(0, find<Renderer>("Loading").material.color.a);
		nowLoading.canFade = true;
		// canFade is static and Engine.reset leaves it alone; at 2 per second alpha reaches 1
		// within 0.5 s and is then held at 1.
		run("wait 0.5");
		Assert.Equal(1, find<Renderer>("Loading").material.color.a);
		// A new loading plane's Awake clears the shared flag.
		run("load menu", "wait 0.02");
		Assert.False(nowLoading.canFade);
	}
}
