/*
 * Menu puts the menu statics, the display, the UI selection and the prefs into the state a new run
 * starts with, then builds the menu scene. Unless the intro is wanted, it steps past the splash.
 * The tests then drive the main menu, level select, options, skins, sign-in and link buttons
 * through clicks, button presses and stick steps. MenuManager with MenuScript, and SplashScreen,
 * are each checked on their own in a bare world.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Starts the menu scene with the menu's statics and the display as a new run of the game has them.</summary>
static class Menu
{
	/// <summary>
	/// Path of the temp prefs file from the latest Open, which tests read back to check what was
	/// saved.
	/// </summary>
	public static string Prefs;

	public static MainMenuScript Open(Action savedPrefs = null, bool bIntro = false)
	{
		MainMenuScript.m_bMouseLastMoved = MainMenuScript.m_bControllerLastMoved = false;
		MainMenuScript.m_fGlobalMusicVolume = MainMenuScript.m_fGlobalMenuMusicVolume = 1;
		MainMenuScript.m_fGlobalEffectsVolume = 0.8f;
		MainMenuScript.m_fGlobalMenuEffectsVolume = 0.4f;
		MainMenuScript.m_fCameraXSensitivity = MainMenuScript.m_fCameraYSensitivity = 0.5f;
		MainMenuScript.m_bHoldMouseForCameraMove = MainMenuScript.m_bInvertCamVertical = MainMenuScript.m_bInvertCamHorizontal = false;
		MainMenuScript.m_bOnMainMenu = true;
		MainMenuScript.m_bOnLevelSelectMenu = MainMenuScript.m_bHardcoreModeActive = false;
		MainMenuScript.m_iPaperSkinIndex = MainMenuScript.m_iRubberSkinIndex = MainMenuScript.m_iMetalSkinIndex = 0;
		MainMenuScript.m_iCurrentSelectScreenPage = 1;
		MainMenuScript.m_LevelParTimes.Clear();
		MainMenuScript.SplashTimer = 3.5f;
		// The intro shows once a run; a new run has not shown it yet (no public way back to that)
		typeof(MainMenuScript).GetField("shownSplashScreen", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		// The options labels show these display values on entry: 1280x720 and 2x MSAA.
		Screen.SetResolution(1280, 720, false);
		QualitySettings.antiAliasing = 2;
		QualitySettings.vSyncCount = 1;
		UICamera.selectedObject = null;
		UICamera.mHighlighted.Clear();
		// The world and prefs are reset before savedPrefs runs, and savedPrefs runs before the
		// scene is built, so the menu's start reads those values.
		World.Reset(0);
		PlayerPrefs.UseFile(Prefs = Path.GetTempFileName());
		if (savedPrefs != null) savedPrefs();
		MenuScene.Build();
		World.Frames(1);
		// Without the intro, Host.Step(4), which exceeds the 3.5 set in SplashTimer, plus one
		// frame leave the tests on the main menu.
		if (!bIntro) { Host.Step(4); World.Frames(1); }
		return MenuScene.Script;
	}

	public static void LevelSelect()
	{
		MenuScene.Click("PlayButton");
		MenuScene.Click("NormalModeButton");
	}

	public static GameObject Get(string path) { return MenuScene.Get(path); }
	public static bool Shown(string path) { return Get(path).active; }
	public static UILabel Label(string path) { return Get(path).GetComponent<UILabel>(); }
	/// <summary>
	/// The selected object is a level's LoadLevelButton, so its parent's name gives the level
	/// button, for example LevelButton07.
	/// </summary>
	public static string Selected() { return UICamera.selectedObject.transform.parent.name; }
	public static void Press(string button) { Host.PressButton(button); World.Frames(1); }
	/// <summary>
	/// The axis returns to 0 with a frame in between, so each call makes a single step.
	/// </summary>
	public static void Stick(float value) { Host.SetAxis("Xbox_LeftStick_Hor", value); World.Frames(1); Host.SetAxis("Xbox_LeftStick_Hor", 0); World.Frames(1); }
}

public class MenuTests
{
	[Fact]
	public void MenuStartLoadsPrefsBuildsLevelButtonsAndFadesTheIntroIntoTheMainMenu()
	{
		// MusicVolume 0.3 is stored before start and appears in both the static and the slider.
		// ScreenWidth and Level1Unlocked are written by the start itself.
		MainMenuScript menu = Menu.Open(() => PlayerPrefs.SetFloat("MusicVolume", 0.3f), true);
		Assert.Equal(1280, PlayerPrefs.GetInt("ScreenWidth"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level1Unlocked"));
		Assert.Equal(0.3f, MainMenuScript.m_fGlobalMusicVolume);
		Assert.Equal(0.3f, Menu.Get("MusicVolumeSlider").GetComponent<UISlider>().sliderValue);
		// Thirty buttons are built, and button 12 takes thumbnail index 11, so thumbnails are
		// indexed from zero.
		Assert.Equal(30, Menu.Get("LevelSelectGrid").transform.childCount);
		Assert.Equal("Now You See It", Menu.Label("LevelButton12/LabelLevelName").text);
		Assert.Same(menu.m_LevelThumbnails[11], Menu.Get("LevelButton12/LoadLevelButton/Texture").GetComponent<UITexture>().material.mainTexture);
		Assert.Equal("Par Time: 00:11.50", Menu.Label("LevelButton01/LabelLevelParTime").text);
		Assert.Equal("Best: None", Menu.Label("LevelButton01/LabelLevelTime").text);

		// The intro plays its sound while the main menu is hidden. It is still shown after 201
		// frames and gone after 281. By then the main menu, the sign-in panel and the menu song
		// are up, and PlayButton is selected.
		Assert.True(Menu.Shown("_Splash") && menu.m_SplashScreenSound.isPlaying);
		Assert.False(Menu.Shown("UIMainMenu"));
		World.Frames(200);
		Assert.True(Menu.Shown("_Splash"));
		World.Frames(80);
		Assert.False(Menu.Shown("_Splash"));
		Assert.True(Menu.Shown("UIMainMenu") && Menu.Shown("BeforeUser") && menu.m_MenuSong.isPlaying);
		Assert.False(Menu.Shown("NormalModeButton"));
		Assert.Equal("PlayButton", UICamera.selectedObject.name);
	}

	[Fact]
	public void PlayGoesThroughModeSelectToLevelSelectWhereAnOpenLevelLoads()
	{
		Menu.Open();
		MenuScene.Click("PlayButton");
		Assert.True(Menu.Shown("NormalModeButton") && Menu.Shown("HCModeButton"));
		MenuScene.Click("NormalModeButton");
		Assert.False(Menu.Shown("UIMainMenu") || MainMenuScript.m_bHardcoreModeActive);
		Assert.True(Menu.Shown("UILevelSelect") && Menu.Shown("LevelButton10"));
		Assert.False(Menu.Shown("LevelButton11") || Menu.Shown("ChapterBackButton"));

		// Hovering level 2's button brings its glow to full within 15 frames, while level 1's glow
		// stays at 0.
		Menu.Get("LevelButton02/LoadLevelButton").SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
		World.Frames(15);
		Assert.Equal(1, Menu.Get("LevelButton02/LevelButtonGlow").GetComponent<UISlicedSprite>().alpha);
		Assert.Equal(0, Menu.Get("LevelButton01/LevelButtonGlow").GetComponent<UISlicedSprite>().alpha);

		Menu.Press("MenuGoBack");
		Assert.True(Menu.Shown("UIMainMenu"));
		Assert.False(Menu.Shown("UILevelSelect"));
		Menu.LevelSelect();
		// Click returns false for locked level 3 and true for open level 7, which queues scene 7.
		Assert.False(MenuScene.Click("LevelButton03/LoadLevelButton"));
		Assert.True(MenuScene.Click("LevelButton07/LoadLevelButton"));
		Assert.Equal(7, Host.PendingLevel);
		// Scene 0 rebuilds the menu, so coming back from the level opens level select, and the
		// splash already shown in this run is skipped.
		Host.SceneBuilder = i => { if (i == 0) MenuScene.Build(); };
		World.Frames(1);
		Assert.Equal(7, Application.loadedLevel);
		Host.LoadScene(0);
		World.Frames(1);
		Assert.True(Menu.Shown("UILevelSelect"));
		Assert.False(Menu.Shown("_Splash"));
	}

	[Fact]
	public void OptionsSyncOnEntryThenTabsSlidersCheckboxesAndCreditsWork()
	{
		MainMenuScript menu = Menu.Open();
		// The static is set before Options opens and the checkbox reflects it, so the options read
		// the statics on entry.
		MainMenuScript.m_bInvertCamVertical = true;
		MenuScene.Click("OptionsButton");
		Assert.True(Menu.Get("InvertVertCheckBox").GetComponent<UICheckbox>().isChecked);
		Assert.False(Menu.Get("HoldMouseCheckBox").GetComponent<UICheckbox>().isChecked);
		Assert.Equal("1280x720", Menu.Label("ResolutionLabel").text);
		Assert.Equal("2x MSAA", Menu.Label("AAQualityLabel").text);
		Assert.True(Menu.Shown("AudioElements"));
		// Audio is the tab shown on entry, and clicking its own tab returns false.
		Assert.False(Menu.Shown("VideoElements") || MenuScene.Click("AudioTabButton"));

		MenuScene.Slide("MenuMusicVolumeSlider", 0.5f);
		// A menu music slide to 0.5 sets the song volume to 0.4 and saves 0.5.
		Assert.Equal(0.4f, menu.m_MenuSong.volume, 4);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MenuMusicVolume"));
		MenuScene.Click("ControlsTabButton");
		Assert.True(Menu.Shown("ControlsElements"));
		Assert.False(Menu.Shown("AudioElements"));
		MenuScene.Click("HoldMouseCheckBox");
		Assert.True(MainMenuScript.m_bHoldMouseForCameraMove);
		Assert.Equal(1, PlayerPrefs.GetInt("HoldMouseCam"));

		// Credits replace the options panel. The credits back button returns to options on the
		// audio tab, while the menu back button pressed from credits goes to the main menu.
		MenuScene.Click("CreditsButton");
		Assert.True(Menu.Shown("UICreditsMenu"));
		Assert.False(Menu.Shown("OptionsPanel"));
		MenuScene.Click("CreditsBackButton");
		Assert.True(Menu.Shown("OptionsPanel") && Menu.Shown("AudioElements"));
		MenuScene.Click("CreditsButton");
		Menu.Press("MenuGoBack");
		Assert.True(Menu.Shown("UIMainMenu"));
		Assert.False(Menu.Shown("UIOptionsMenu") || Menu.Shown("UICreditsMenu"));
		Assert.Contains("f\tMenuMusicVolume\t0.5", File.ReadAllText(Menu.Prefs));
	}

	[Fact]
	public void SkinsMenuFliesInSpinsAndTheMouseHighlightsAndSwitchesAMarble()
	{
		MainMenuScript menu = Menu.Open();
		MenuScene.Click("SkinsButton");
		// After 60 frames the camera has reached CameraFlyToPos and the metal marble has turned to
		// about 50 degrees.
		World.Frames(60);
		Assert.True(Menu.Shown("UISkinsMenu"));
		Assert.True(Vector3.Distance(menu.transform.position, MenuScene.CameraFlyToPos) < 0.01f);
		Assert.InRange(menu.m_MetalMarble.transform.eulerAngles.y, 49, 51);

		// The mouse at (450,360) highlights paper and at (830,360) highlights metal. Clicking
		// paper without an owned skin 1 shows that skin as locked.
		Input.mousePosition = new Vector3(450, 360, 0);
		World.Frames(1);
		Assert.True(menu.m_PaperMarble.GetComponent<Glow>().hilite);
		Assert.False(menu.m_RubberMarble.GetComponent<Glow>().hilite);
		Assert.Equal("Skin: Paper", Menu.Label("labelWhatSkin").text);
		Menu.Press("mouse0");
		Assert.Equal("BlackTransparent", menu.m_PaperMarble.renderer.sharedMaterial.name);
		Assert.Equal("LOCKED", Menu.Label("labelSkinStatus").text);
		Input.mousePosition = new Vector3(830, 360, 0);
		World.Frames(1);
		Assert.True(menu.m_MetalMarble.GetComponent<Glow>().hilite);
		Assert.False(menu.m_PaperMarble.GetComponent<Glow>().hilite);

		// Escape followed by 60 frames returns the camera to CameraStartPos and puts paper skin 0
		// back.
		Menu.Press("Escape");
		World.Frames(60);
		Assert.True(Menu.Shown("UIMainMenu"));
		Assert.StartsWith("PaperSkin0", menu.m_PaperMarble.renderer.material.name);
		Assert.True(Vector3.Distance(menu.transform.position, MenuScene.CameraStartPos) < 0.01f);
	}

	[Fact]
	public void TheDemoOpensOnlyItsLevelsGrantsNoSkinsAndLinksToTheStore()
	{
		Menu.Open(() =>
		{
			// Every level is written as unlocked with a 1 s time, yet after start only levels 1,
			// 2, 7, 9, 11 and 28 read 1 and the rest read 0.
			for (int i = 1; i <= 30; i++)
			{
				PlayerPrefs.SetInt("Level" + i + "Unlocked", 1);
				PlayerPrefs.SetFloat("Level" + i + "Time", 1);
			}
		});
		int[] open = { 1, 2, 7, 9, 11, 28 };
		for (int i = 1; i <= 30; i++) Assert.Equal(Array.IndexOf(open, i) >= 0 ? 1 : 0, PlayerPrefs.GetInt("Level" + i + "Unlocked"));
		MenuScene.Click("SkinsButton");
		// Even with a 1 s time on every level, none of these skins is granted.
		foreach (string skin in new[] { "MetalSkin2", "PaperSkin3", "RubberSkin3" }) Assert.False(PlayerPrefs.HasKey(skin));
		MenuScene.Click("SkinsBackButton");

		// The buy and greenlight buttons open two URLs without quitting, and only Exit asks the
		// host to quit.
		MenuScene.Click("BuyButton");
		MenuScene.Click("GreenlightButton");
		Assert.Equal(2, Host.OpenedURLs.Count);
		Assert.False(Host.QuitRequested);
		MenuScene.Click("ExitButton");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void SignInButtonsShowAndHideTheirPanels()
	{
		Menu.Open();
		Assert.True(Menu.Shown("BeforeUser"));
		// m_bControllerLastMoved is set before each click whose selection is checked. With it set,
		// login selects the username input and cancel selects the login button again.
		MainMenuScript.m_bControllerLastMoved = true;
		MenuScene.Click("LoginUserBtn");
		Assert.False(Menu.Shown("BeforeUser"));
		Assert.Equal("Login_Username", UICamera.selectedObject.name);
		Assert.True(Menu.Get("Login_Username").GetComponent<UIInput>().selected);
		// OK puts TEST into the Username label.
		MenuScene.Click("LoginOkBtn");
		Assert.Equal("TEST", Menu.Label("Username").text);
		MenuScene.Click("LoginCancelBtn");
		Assert.True(Menu.Shown("BeforeUser"));
		Assert.Equal("LoginUserBtn", UICamera.selectedObject.name);
		MainMenuScript.m_bControllerLastMoved = true;
		MenuScene.Click("NewUserBtn");
		Assert.False(Menu.Shown("BeforeUser"));
		Assert.True(Menu.Get("Create_Username").GetComponent<UIInput>().selected);
	}

	[Fact]
	public void KeyboardMenuMovesTheSelectedButtonOutAndWrapsAtBothEnds()
	{
		World.Reset(0);
		// Three MenuScript buttons sit under a MenuManager. After 60 frames the selected button
		// has moved out to z 0.5 and the others stay at 0.
		GameObject[] buttons = { World.Make("Play"), World.Make("Options"), World.Make("Exit") };
		foreach (GameObject b in buttons) b.AddComponent<MenuScript>();
		World.Add<MenuManager>("MenuManager");
		World.Frames(60);
		Assert.InRange(buttons[0].transform.position.z, 0.49f, 0.5f);
		// Up from the first button wraps to the last, and Down from the last wraps back to the
		// first.
		Menu.Press("MenuUp");
		World.Frames(60);
		Assert.InRange(buttons[2].transform.position.z, 0.49f, 0.5f);
		Assert.InRange(buttons[0].transform.position.z, 0, 0.01f);
		Menu.Press("MenuDown");
		World.Frames(60);
		Assert.InRange(buttons[0].transform.position.z, 0.49f, 0.5f);
		Assert.InRange(buttons[2].transform.position.z, 0, 0.01f);
	}

	[Fact]
	public void SplashSceneWaitsItsTimeThenLoadsTheMenu()
	{
		World.Reset(0);
		// With the scenes Splash and LM_Menu, the splash stays on scene 0 for 115 frames and has
		// loaded scene 1 by frame 125.
		Host.Reset(new[] { "Splash", "LM_Menu" });
		World.Add<SplashScreen>("Splash");
		World.Frames(115);
		Assert.Equal(0, Application.loadedLevel);
		World.Frames(10);
		Assert.Equal(1, Application.loadedLevel);
	}
}
