// Menu scenes: start screen, first-run overlay, box, settings, level picker, level buttons, help.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// The link the help page's link item is expected to open.
	/// </summary>
	const string StoreUrl = "https://play.google.com/store/apps/details?id=com.example.FiretruckParking3D";

	/// <summary>
	/// Unlike Game.Load it resets nothing, so the PlayerPrefs and GameData the test set since then
	/// are what the reloaded scene starts with.
	/// </summary>
	static void Reload (string scene) {
		Engine.Load(scene);
		Engine.Frame();
	}

	/// <summary>
	/// Waits up to 300 frames for the scene to load, then runs one frame in it before the test
	/// checks anything.
	/// </summary>
	static void Arrive (string scene) {
		Game.RunUntil(() => Application.loadedLevelName == scene, 300);
		Engine.Frame();
	}

	/// <summary>
	/// A mouse drag at height 240 from fromX to toX over three frames, released on the last one,
	/// then 0.3 s for the pages to settle; the tests drag 60 or 100 pixels.
	/// </summary>
	static void Flick (float fromX, float toX) {
		Input.SetMouse(new Vector3(fromX, 240, 0), true);
		Engine.Frame();
		Input.SetMouse(new Vector3((fromX + toX) / 2, 240, 0), true);
		Engine.Frame();
		Input.SetMouse(new Vector3(toX, 240, 0), false);
		Engine.Frame();
		Engine.Run(0.3f);
	}

	static LevelButtonControl Level (int n) {
		return Game.Find<LevelButtonControl>("Button_" + n);
	}

	/// <summary>
	/// A star is lit when its sprite id is that of the LightStar sprite.
	/// </summary>
	static bool Light (tk2dSprite star) {
		return star.spriteId == star.GetSpriteIdByName("LightStar");
	}

	/// <summary>
	/// Saved values of 0 for both mute the main camera's music and clear both GameData flags on the
	/// next load.
	/// </summary>
	[Fact]
	public void StartScreenAppliesSavedSoundAndMusic () {
		Game.Load("StartSurface");
		PlayerPrefs.SetFloat("BgmValue", 0);
		PlayerPrefs.SetFloat("SoundValue", 0);
		Reload("StartSurface");
		Assert.True(Camera.main.audio.mute);
		Assert.False(GameData.isOnBgm);
		Assert.False(GameData.isOnSound);
	}

	/// <summary>
	/// The click sound plays at once, yet the scene is still the start screen after 1.4 s and
	/// changes within the next 10 frames.
	/// </summary>
	[Fact]
	public void StartButtonPlaysClickThenLoadsChooseLevel () {
		Game.Load("StartSurface");
		Game.Find<tk2dUIItem>("StartButton").Click();
		Assert.True(GameObject.Find("StartButton").audio.isPlaying);
		Engine.Run(1.4f);
		Assert.Equal("StartSurface", Application.loadedLevelName);
		Game.RunUntil(() => Application.loadedLevelName == "ChooseLevel", 10);
	}

	[Theory]
	[InlineData("SettingButton", "Setting")]
	[InlineData("HelpButton", "Help")]
	public void StartScreenButtonLoadsItsScene (string button, string scene) {
		Game.Load("StartSurface");
		Game.Find<tk2dUIItem>(button).Click();
		Engine.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
	}

	/// <summary>
	/// Quitting happens on the frame the key is released, not while it is held.
	/// </summary>
	[Fact]
	public void EscapeOnAndroidQuits () {
		Game.Load("StartSurface");
		Application.platform = RuntimePlatform.Android;
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame();
		Assert.False(Application.hasQuit);
		Input.SetKey(KeyCode.Escape, false);
		Engine.Frame();
		Assert.True(Application.hasQuit);
	}

	/// <summary>
	/// The first click hides Widget1 and shows Widget2, the second removes the overlay, and a
	/// reload does not bring it back, so closing it outlasts the scene.
	/// </summary>
	[Fact]
	public void FirstRunOverlaySwapsWidgetsThenCloses () {
		Game.Load("StartSurface");
		tk2dUIItem button = Game.Find<tk2dUIItem>("WidgetButton");
		button.Click();
		Engine.Frame();
		Assert.Equal(Vector3.zero, GameObject.Find("Widget1").transform.localScale);
		Assert.Equal(Vector3.one, GameObject.Find("Widget2").transform.localScale);
		button.Click();
		Engine.Frame();
		Assert.Null(GameObject.Find("DisplayWidgetsControl"));
		Reload("StartSurface");
		Assert.Null(GameObject.Find("DisplayWidgetsControl"));
	}

	/// <summary>
	/// OpenBox plays the Open clip; BoxText appears between 0.46 and 0.52 s, while BoxPic is still
	/// hidden at 0.46 s and full size by 1.52 s.
	/// </summary>
	[Fact]
	public void OpenBoxPlaysOpenAndShowsPictureHalfway () {
		Game.Load("StartSurface");
		Game.Find<StartSurfaceButtonControl>("StartSurfaceButtonControl").OpenBox(1);
		Assert.Equal("Open", Game.Find<tk2dSpriteAnimator>("StartSurfaceButtonControl").playing);
		Engine.Run(0.46f);
		Assert.Equal(Vector3.zero, GameObject.Find("BoxText").transform.localScale);
		Assert.Equal(Vector3.zero, GameObject.Find("BoxPic").transform.localScale);
		Engine.Run(0.06f);
		Assert.Equal(Vector3.one, GameObject.Find("BoxText").transform.localScale);
		Engine.Run(1);
		Assert.Equal(Vector3.one, GameObject.Find("BoxPic").transform.localScale);
	}

	/// <summary>
	/// The sound toggle starts off because isOnSound was false at load. Turning music off saves
	/// BgmValue 0 and mutes the camera; two clicks on sound turn it on and then off again, saving
	/// SoundValue 0 and switching the audio manager off. The start screen stays muted on arrival
	/// and after a reload, which reads the saved values.
	/// </summary>
	[Fact]
	public void SettingsTogglesStoreAndApplySoundAndMusic () {
		Game.Load("Setting");
		GameData.isOnSound = false;
		Reload("Setting");
		tk2dUIToggleButton sound = Game.Find<tk2dUIToggleButton>("SoundButton");
		tk2dUIToggleButton music = Game.Find<tk2dUIToggleButton>("MusicButton");
		Assert.False(sound.IsOn);
		Assert.True(music.IsOn);
		music.Click();
		Assert.Equal(0f, PlayerPrefs.GetFloat("BgmValue", 2));
		Assert.False(GameData.isOnBgm);
		Assert.True(Camera.main.audio.mute);
		sound.Click();
		Assert.True(tk2dUIAudioManager.Instance.soundOn);
		sound.Click();
		Assert.Equal(0f, PlayerPrefs.GetFloat("SoundValue", 2));
		Assert.False(tk2dUIAudioManager.Instance.soundOn);
		Assert.False(GameData.isOnSound);
		Game.Find<tk2dUIItem>("BackButton").Click();
		Arrive("StartSurface");
		Assert.True(Camera.main.audio.mute);
		Reload("StartSurface");
		Assert.True(Camera.main.audio.mute);
	}

	/// <summary>
	/// A 60-pixel flick to the left moves the pages to x -3.5 and enlarges Dot2 to 2 while Dot1
	/// goes back to 1; a 100-pixel flick to the right returns them to 0.
	/// </summary>
	[Fact]
	public void LevelPickerFlicksBetweenPagesAndGoesBack () {
		Game.Load("ChooseLevel");
		Flick(400, 340);
		Assert.Equal(-3.5f, GameObject.Find("Pages").transform.position.x, 3);
		Assert.Equal(2f, GameObject.Find("Dot2").transform.localScale.x);
		Assert.Equal(1f, GameObject.Find("Dot1").transform.localScale.x);
		Flick(300, 400);
		Assert.Equal(0f, GameObject.Find("Pages").transform.position.x, 3);
		Assert.Equal(2f, GameObject.Find("Dot1").transform.localScale.x);
		Game.Find<tk2dUIItem>("BackButton").Click();
		Arrive("StartSurface");
	}

	/// <summary>
	/// A saved grade of 2 on Level1 lights two of its stars and unlocks Level2 only; clicking the
	/// locked Level3 leaves the picker in place for at least 3 s.
	/// </summary>
	[Fact]
	public void LevelButtonsShowStarsAndLocksFromSavedGrades () {
		Game.Load("ChooseLevel");
		PlayerPrefs.SetInt("Level1", 2);
		Reload("ChooseLevel");
		Assert.True(Light(Level(1).star1) && Light(Level(1).star2));
		Assert.False(Light(Level(1).star3));
		Assert.False(Level(2).lockLevel.renderer.enabled);
		Assert.True(Level(3).lockLevel.renderer.enabled);
		Level(3).button.Click();
		Engine.Run(3);
		Assert.Equal("ChooseLevel", Application.loadedLevelName);
	}

	/// <summary>
	/// A grade of 1 on Level2 unlocks Level3; the click shows the loading overlay at once, then
	/// goes through LoadLevelScene to Level3 and sets currentLevel.
	/// </summary>
	[Fact]
	public void OpenLevelButtonLoadsItsLevelThroughLoadingScene () {
		Game.Load("ChooseLevel");
		PlayerPrefs.SetInt("Level2", 1);
		Reload("ChooseLevel");
		Level(3).button.Click();
		Assert.NotNull(GameObject.Find("Loading(Clone)"));
		Game.RunUntil(() => Application.loadedLevelName == "LoadLevelScene", 200);
		Game.RunUntil(() => Application.loadedLevelName == "Level3", 50);
		Assert.Equal(3, GameData.currentLevel);
	}

	/// <summary>
	/// The link item pulses above 1.09 by 2 s and shrinks by more than 0.04 a second later. Title2
	/// is lit on the first two pages, at x 0 and -3.5, and on the third, at -7, Title1 replaces it;
	/// the dot of the current page has scale 2.
	/// </summary>
	[Fact]
	public void HelpPagesTitlesLinkAndBack () {
		Game.Load("Help");
		Transform link = GameObject.Find("LinkItem").transform;
		Engine.Run(2);
		float peak = link.localScale.x;
		Engine.Run(1);
		Assert.True(peak > 1.09f && link.localScale.x < peak - 0.04f);
		Assert.True(GameObject.Find("Title2").renderer.enabled);
		Flick(400, 300);
		Assert.True(GameObject.Find("Title2").renderer.enabled);
		Assert.Equal(-3.5f, GameObject.Find("HelpPages").transform.position.x, 3);
		Assert.Equal(new float[] { 1, 2, 1 }, new[] { "Dot1", "Dot2", "Dot3" }.Select(d => GameObject.Find(d).transform.localScale.x));
		Flick(400, 300);
		Assert.Equal(-7f, GameObject.Find("HelpPages").transform.position.x, 3);
		Assert.True(GameObject.Find("Title1").renderer.enabled);
		Assert.False(GameObject.Find("Title2").renderer.enabled);
		link.GetComponent<tk2dUIItem>().Click();
		Assert.Equal(StoreUrl, Application.lastURL);
		Game.Find<tk2dUIItem>("BackButton").Click();
		Arrive("StartSurface");
	}

	/// <summary>
	/// Grade 0 on Level1 keeps Level2 locked, so a star is needed. In the debug version Level20 is
	/// unlocked and the stars come from DebugLevel keys instead.
	/// </summary>
	[Fact]
	public void UnlockNeedsAStarOnThePreviousLevelUnlessDebug () {
		Game.Load("ChooseLevel");
		Assert.False(Level(1).lockLevel.renderer.enabled);
		Assert.True(Level(2).lockLevel.renderer.enabled);
		PlayerPrefs.SetInt("Level1", 0);
		Reload("ChooseLevel");
		Assert.True(Level(2).lockLevel.renderer.enabled);
		GameData.isDebugVersion = true;
		PlayerPrefs.SetInt("DebugLevel2", 3);
		Reload("ChooseLevel");
		Assert.False(Level(20).lockLevel.renderer.enabled);
		Assert.True(Light(Level(2).star3));
	}

	/// <summary>
	/// Level 21 goes straight back to the picker and leaves changeSceneName at the value Game.Load
	/// set, while level 20 goes to the loading scene with Level20 as the scene to load.
	/// </summary>
	[Theory]
	[InlineData(21, "ChooseLevel", "sad")]
	[InlineData(20, "LoadLevelScene", "Level20")]
	public void WaitAndLoadLevelPastTwentyReturnsToPicker (int level, string scene, string loading) {
		Game.Load("StartSurface");
		GameData.currentLevel = level;
		Game.Find<StartSurfaceControl>("StartSurfaceControl").StartCoroutine(GameData.WaitAndLoadLevel(0));
		Game.RunUntil(() => Application.loadedLevelName != "StartSurface", 5);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(loading, changeScene.changeSceneName);
	}
}
