/*
 * Checks menu rules through the built menu scene. Menu.Open starts the scene with run-start
 * statics and fresh prefs, and MenuScene.Click and Slide act on named widgets. The asserts read
 * labels, colours, enabled colliders, texture alphas, saved prefs and display settings. Prefs that
 * must exist before the menu builds are written in the callback passed to Open. In normal mode
 * only levels 1, 2, 7, 9, 11 and 28 are open, whatever the prefs say, and the chapter and stick
 * expectations follow from that.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuRulesTests
{
	[Fact]
	public void FormatLevelTimeWritesMinutesSecondsAndHundredths()
	{
		// Minutes and seconds take two digits each, with hundredths after the dot. For example,
		// 725 s gives 12:05.00 and 62.0625 s gives 01:02.06.
		Assert.Equal("01:15.50", MainMenuScript.FormatLevelTime(75.5f));
		Assert.Equal("00:07.25", MainMenuScript.FormatLevelTime(7.25f));
		Assert.Equal("12:05.00", MainMenuScript.FormatLevelTime(725f));
		Assert.Equal("01:02.06", MainMenuScript.FormatLevelTime(62.0625f));
	}

	[Fact]
	public void LevelButtonsShowLockOrTimesColouredAgainstParForTheCurrentMode()
	{
		// These prefs are written before the menu builds, so the level buttons are set up from
		// them.
		Menu.Open(() =>
		{
			foreach (int i in new[] { 2, 3, 7 }) PlayerPrefs.SetInt("Level" + i + "Unlocked", 1);
			PlayerPrefs.SetFloat("Level2Time", 8);
			PlayerPrefs.SetFloat("Level3Time", 5);
			PlayerPrefs.SetFloat("Level7Time", 30);
			PlayerPrefs.SetInt("Level2UnlockedHC", 1);
		});
		Menu.LevelSelect();
		// Level 2, open with 8 s, shows its best time in green. Level 7 at 30 s is red, and level
		// 9, open with no time, stays white.
		Assert.Equal("Best: 00:08.00", Menu.Label("LevelButton02/LabelLevelTime").text);
		Assert.Equal(Color.green, Menu.Label("LevelButton02/LabelLevelTime").color);
		Assert.Equal(Color.red, Menu.Label("LevelButton07/LabelLevelTime").color);
		Assert.Equal(Color.white, Menu.Label("LevelButton09/LabelLevelTime").color);
		Assert.False(Menu.Get("LevelButton02/LockTexture").GetComponent<UITexture>().enabled);
		Assert.Equal(1, Menu.Get("LevelButton02/LoadLevelButton/Texture").GetComponent<UITexture>().alpha);
		// Level 3 stays locked even though its unlock pref is set. Its lock is shown, its button
		// collider is off, its thumbnail is at half alpha and both time labels are empty.
		Assert.True(Menu.Get("LevelButton03/LockTexture").GetComponent<UITexture>().enabled);
		Assert.False(Menu.Get("LevelButton03/LoadLevelButton").GetComponent<BoxCollider>().enabled);
		Assert.Equal(0.5f, Menu.Get("LevelButton03/LoadLevelButton/Texture").GetComponent<UITexture>().alpha);
		Assert.Equal("", Menu.Label("LevelButton03/LabelLevelTime").text + Menu.Label("LevelButton03/LabelLevelParTime").text);

		// In hardcore the buttons follow the HC unlock prefs. Level 1 is clickable, level 2 is
		// clickable through Level2UnlockedHC, and level 7 is not, even though its normal unlock is
		// set.
		Menu.Press("MenuGoBack");
		MenuScene.Click("PlayButton");
		MenuScene.Click("HCModeButton");
		Assert.True(MainMenuScript.m_bHardcoreModeActive);
		Assert.True(Menu.Get("LevelButton01/LoadLevelButton").GetComponent<BoxCollider>().enabled);
		Assert.True(Menu.Get("LevelButton02/LoadLevelButton").GetComponent<BoxCollider>().enabled);
		Assert.False(Menu.Get("LevelButton07/LoadLevelButton").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void ResolutionAndAntiAliasingCycleAndWrapBothWays()
	{
		Menu.Open();
		MenuScene.Click("OptionsButton");
		MenuScene.Click("VideoTabButton");
		// The list starts at 1280x720. Two steps forward reach 1920x1080, the last entry, and a
		// third wraps to 800x600, the first. Back wraps the other way.
		MenuScene.Click("ResolutionForwardButton");
		MenuScene.Click("ResolutionForwardButton");
		Assert.Equal("1920x1080", Menu.Label("ResolutionLabel").text);
		MenuScene.Click("ResolutionForwardButton");
		Assert.Equal("800x600", Menu.Label("ResolutionLabel").text);
		MenuScene.Click("ResolutionBackButton");
		Assert.Equal("1920x1080", Menu.Label("ResolutionLabel").text);
		// Anti-aliasing starts at 2x. Two steps reach 8x, the next wraps to 2x, and Back wraps to
		// 8x.
		MenuScene.Click("AAQualityForwardButton");
		MenuScene.Click("AAQualityForwardButton");
		Assert.Equal("8x MSAA", Menu.Label("AAQualityLabel").text);
		MenuScene.Click("AAQualityForwardButton");
		Assert.Equal("2x MSAA", Menu.Label("AAQualityLabel").text);
		MenuScene.Click("AAQualityBackButton");
		Assert.Equal("8x MSAA", Menu.Label("AAQualityLabel").text);
	}

	[Fact]
	public void ApplyVideoChangesReadsTheLabelsBackAndSavesWhileLeavingDropsAnUnappliedResolution()
	{
		Menu.Open();
		MenuScene.Click("OptionsButton");
		MenuScene.Click("VideoTabButton");
		// One step from each default gives 1366x768 and 4x. The two checkboxes turn fullscreen on
		// and change vsync from 1 to 0.
		MenuScene.Click("ResolutionForwardButton");
		MenuScene.Click("AAQualityForwardButton");
		MenuScene.Click("FullscreenCheckBox");
		MenuScene.Click("VsyncCheckBox");
		MenuScene.Click("ApplyButton");
		Assert.Equal(1366, Screen.width);
		Assert.Equal(768, Screen.height);
		Assert.True(Screen.fullScreen);
		Assert.Equal(4, QualitySettings.antiAliasing);
		Assert.Equal(0, QualitySettings.vSyncCount);
		// Each saved entry puts tabs between its parts, so every key with its value is matched as
		// a substring.
		string saved = File.ReadAllText(Menu.Prefs);
		foreach (string pref in new[] { "ScreenWidth\t1366", "ScreenHeight\t768", "AAQuality\t4", "FullScreen\t1", "Vsync\t0" }) Assert.Contains(pref, saved);

		// Stepping on to index 4 without applying and then leaving puts m_iCurrentResolutionIndex
		// back to the applied 3, and the screen keeps 1366.
		MenuScene.Click("ResolutionForwardButton");
		Assert.Equal(4, MainMenuScript.m_iCurrentResolutionIndex);
		Menu.Press("MenuGoBack");
		Assert.Equal(3, MainMenuScript.m_iCurrentResolutionIndex);
		Assert.Equal(1366, Screen.width);
	}

	[Fact]
	public void SliderHandlersIgnoreChangesWhileTheOptionsMenuIsClosed()
	{
		Menu.Open();
		// With the options menu closed, the slides change nothing. Brightness stays 0.5 in the
		// static, in the pref and in the ambient light, and music volume stays 1.
		MenuScene.Slide("BrightnessSlider", 0.9f);
		MenuScene.Slide("MusicVolumeSlider", 0.1f);
		Assert.Equal(0.5f, MainMenuScript.m_fCurrentBrightness);
		Assert.Equal(1, MainMenuScript.m_fGlobalMusicVolume);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Brightness"));
		Assert.Equal(0.5f * 100 / 255, RenderSettings.ambientLight.r, 4);
		MenuScene.Click("OptionsButton");
		MenuScene.Click("VideoTabButton");
		MenuScene.Slide("BrightnessSlider", 0.9f);
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("Brightness"));
		// Ambient red is brightness times 100/255, so a brightness of 0.9 gives about 0.353.
		Assert.Equal(0.9f * 100 / 255, RenderSettings.ambientLight.r, 4);
		Menu.Press("MenuGoBack");
		// After leaving options, a slide to 0.2 is again ignored.
		MenuScene.Slide("BrightnessSlider", 0.2f);
		Assert.Equal(0.9f, MainMenuScript.m_fCurrentBrightness);
	}

	[Fact]
	public void ChaptersSwitchByButtonsAndBumpersWithTheirLevelsSceneryAndScrollPosition()
	{
		MainMenuScript menu = Menu.Open();
		Menu.LevelSelect();
		// Chapter 2 shows buttons 11 to 20 along with the brown tiles and the birds, and hides
		// chapter 1's green tiles. It selects level 11, its only open level.
		MenuScene.Click("ChapterForwardButton");
		Assert.Equal("Chapter 2: Dynamic Duos", Menu.Label("ChapterTitle").text);
		Assert.True(Menu.Shown("LevelButton11") && Menu.Shown("LevelButton20") && Menu.Shown("ChapterBackButton"));
		Assert.False(Menu.Shown("LevelButton10") || Menu.Shown("LevelButton21") || Menu.Shown("_GameTilesGreen"));
		Assert.True(Menu.Shown("_GameTilesBrown") && Menu.Shown("BirdFlock"));
		Assert.Equal("LevelButton11", Menu.Selected());
		// Chapter 3 selects level 28, its only open level, and moves the scroll bar to a fixed
		// value. Its forward button and the birds are hidden.
		MenuScene.Click("ChapterForwardButton");
		Assert.Equal("LevelButton28", Menu.Selected());
		Assert.Equal(0.7618319f, Menu.Get("UIPanel (Scroll Bar)").GetComponent<UIScrollBar>().scrollValue);
		Assert.False(Menu.Shown("ChapterForwardButton") || Menu.Shown("BirdFlock"));
		Assert.True(Menu.Shown("LevelButton30") && Menu.Shown("_GameTilesBlue"));

		// The right bumper on the last chapter leaves the page at 3 and plays no change sound. The
		// left bumper moves to page 2, plays the sound and sets the title.
		Menu.Press("XboxRightBumper");
		Assert.Equal(3, MainMenuScript.m_iCurrentSelectScreenPage);
		Assert.False(menu.m_ChapterChangeSound.isPlaying);
		Menu.Press("XboxLeftBumper");
		Assert.Equal(2, MainMenuScript.m_iCurrentSelectScreenPage);
		Assert.True(menu.m_ChapterChangeSound.isPlaying);
		Assert.Equal("Chapter 2: Dynamic Duos", Menu.Label("ChapterTitle").text);
		Menu.Press("XboxLeftBumper");
		Assert.Equal("Chapter 1: Rolling Solo", Menu.Label("ChapterTitle").text);
		Assert.False(Menu.Shown("ChapterBackButton") || Menu.Shown("LevelButton11"));
	}

	[Fact]
	public void TheStickStepsAmongOpenLevelsWithinItsChapter()
	{
		Menu.Open();
		Menu.LevelSelect();
		// Open levels in chapter 1 are 1, 2, 7 and 9, and each step skips the locked ones. A stick
		// held for 5 frames moves only one step, from 2 to 7.
		Menu.Stick(1);
		Assert.Equal("LevelButton02", Menu.Selected());
		Host.SetAxis("Xbox_LeftStick_Hor", 1);
		World.Frames(5);
		Assert.Equal("LevelButton07", Menu.Selected());
		// Stick(0) releases the held axis. Two taps from 7 stop at 9, the last open level in the
		// chapter, and a left tap returns to 7.
		Menu.Stick(0);
		Menu.Stick(1);
		Menu.Stick(1);
		Assert.Equal("LevelButton09", Menu.Selected());
		Menu.Stick(-1);
		Assert.Equal("LevelButton07", Menu.Selected());

		MenuScene.Click("ChapterForwardButton");
		// Level 11 is the only open level in chapter 2, so a tap in either direction stays on it.
		Menu.Stick(1);
		Assert.Equal("LevelButton11", Menu.Selected());
		Menu.Stick(-1);
		Assert.Equal("LevelButton11", Menu.Selected());

		// in hardcore only level 1 is open in the demo
		Menu.Open();
		MenuScene.Click("PlayButton");
		MenuScene.Click("HCModeButton");
		// The bumper does not move the selection away from level 1 either.
		Menu.Stick(1);
		Assert.Equal("LevelButton01", Menu.Selected());
		Menu.Press("XboxRightBumper");
		Assert.Equal("LevelButton01", Menu.Selected());
	}

	[Fact]
	public void SwitchingSkinsShowsALockedSkinUnsavedAndLeavingRestoresTheOwnedOne()
	{
		MainMenuScript menu = Menu.Open(() => PlayerPrefs.SetInt("PaperSkin1", 1));
		MenuScene.Click("SkinsButton");
		// The first select highlights the metal marble. A stick step moves the highlight to paper,
		// and later selects then cycle paper's skins.
		Menu.Press("MenuItemSelect");
		Assert.True(menu.m_MetalMarble.GetComponent<Glow>().hilite);
		Menu.Stick(1);
		Assert.True(menu.m_PaperMarble.GetComponent<Glow>().hilite);
		// The owned skin 1 shows as Orange Paper. The next skin is locked and is shown in
		// BlackTransparent with a red status and its unlock hint, while the saved PaperSkinIndex
		// stays 1.
		Menu.Press("MenuItemSelect");
		Assert.StartsWith("PaperSkin1", menu.m_PaperMarble.renderer.sharedMaterial.name);
		Assert.Equal("Skin: Orange Paper", Menu.Label("labelWhatSkin").text);
		Assert.Equal("UNLOCKED", Menu.Label("labelSkinStatus").text);
		Menu.Press("MenuItemSelect");
		Assert.Equal("BlackTransparent", menu.m_PaperMarble.renderer.sharedMaterial.name);
		Assert.Equal(Color.red, Menu.Label("labelSkinStatus").color);
		Assert.True(Menu.Shown("labelHowToUnlockPaper3"));
		Assert.False(Menu.Shown("labelHowToUnlock1"));
		Assert.Equal(1, PlayerPrefs.GetInt("PaperSkinIndex"));

		// Leaving puts the owned skin 1 back on paper, keeps rubber on skin 0 and clears the
		// highlight.
		MenuScene.Click("SkinsBackButton");
		Assert.StartsWith("PaperSkin1", menu.m_PaperMarble.renderer.sharedMaterial.name);
		Assert.Equal(1, MainMenuScript.m_iPaperSkinIndex);
		Assert.StartsWith("RubberSkin0", menu.m_RubberMarble.renderer.sharedMaterial.name);
		Assert.False(menu.m_PaperMarble.GetComponent<Glow>().hilite);
	}
}
