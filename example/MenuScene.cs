/*
 * Builds the menu scene's object tree in code, named as the menu script expects, then drives it as
 * a player would and prints what it shows. Get finds objects by name, inactive ones included.
 * Click and Slide stand in for the UI kit's input: they act on the named object and send the
 * script the message the Handlers table lists for it. Play walks the intro splash, clicks Play,
 * Normal and level 01, and reads back the level grid. Build must therefore have run, and the
 * script must have had frames to set up, before any of these are used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The menu scene ("LM_Menu"), built in code as the scene file would hold it.</summary>
public static class MenuScene
{
	/// <summary>
	/// Shared with the menu script's start and fly-to fields so the camera begins where the script
	/// expects.
	/// </summary>
	public static readonly Vector3 CameraStartPos = new Vector3(0, 1, -12);
	public static readonly Vector3 CameraFlyToPos = new Vector3(0, 1, -5);

	/// <summary>
	/// The message each button or slider sends to the menu camera's MainMenuScript when clicked or
	/// moved (the kit's button and slider targets). Buttons not listed here carry the script's own
	/// UIEventListener, whose delegate runs on the click.
	/// </summary>
	public static readonly Dictionary<string, string> Handlers = new Dictionary<string, string>
	{
		{ "PlayButton", "ShowModeSelection" }, { "NormalModeButton", "NormalModeClicked" }, { "HCModeButton", "HCModeClicked" },
		{ "OptionsButton", "OptionsButtonClicked" }, { "SkinsButton", "MarbleSkinsClicked" }, { "ExitButton", "ExitButtonClicked" },
		{ "BuyButton", "BuyGameNow" }, { "GreenlightButton", "GreenlightButton" },
		{ "LoginUserBtn", "Before_LoginClicked" }, { "NewUserBtn", "Before_NewUserClicked" },
		{ "LoginOkBtn", "UserButtonClicked" }, { "LoginCancelBtn", "Login_CancelClicked" }, { "CreateCancelBtn", "Login_CancelClicked" },
		{ "LevelSelectBackButton", "LeaveLevelSelect" }, { "SkinsBackButton", "LeaveMarbleSkinsMenu" },
		{ "ApplyButton", "ApplyVideoChanges" }, { "OptionsBackButton", "LeaveOptionsMenu" },
		{ "CreditsButton", "Credits_EnterClicked" }, { "CreditsBackButton", "Credits_ExitClicked" },
		{ "MusicVolumeSlider", "MusicVolumeSliderChanged" }, { "SoundVolumeSlider", "SoundVolumeSliderChanged" },
		{ "MenuMusicVolumeSlider", "MenuMusicVolumeSliderChanged" }, { "MenuSoundVolumeSlider", "MenuSoundVolumeSliderChanged" },
		{ "BrightnessSlider", "BrightnessSliderChanged" }, { "HorSensSlider", "HorSensSliderChanged" }, { "VertSensSlider", "VertSensSliderChanged" },
	};

	/// <summary>
	/// Creates each parent before its children and places the camera with MainMenuScript last, once
	/// the marbles and skin materials it is handed exist.
	/// </summary>
	public static void Build()
	{
		// The display's modes, as the engine lists them
		if (Screen.resolutions.Length == 0)
			Screen.resolutions = new Resolution[] { Res(800, 600), Res(1024, 768), Res(1280, 720), Res(1366, 768), Res(1920, 1080) };

		// Scenery: chapter 1 (green), chapter 2 (brown, dusk, birds), chapter 3 (blue, space)
		foreach (string s in new[] { "SkyDome", "_GameTilesGreen", "_CubeBoxRotating", "_GameTilesBlue", "_CubeBoxDusk", "_GameTilesBrown" })
			Node(s, null).AddComponent<MeshRenderer>().material = Blank(s);
		// GameObject.Find succeeds here because _CubeBoxDusk was created just above and is active.
		Node("BirdFlock", GameObject.Find("_CubeBoxDusk")).tag = "Bird";

		// The three showcase marbles, each with its skins
		Material[] paper = Skins("Paper"), rubber = Skins("Rubber"), metal = Skins("Metal");
		GameObject paperMarble = Marble("Paper Marble", -1.5f, paper[0]);
		GameObject rubberMarble = Marble("Rubber Marble", 0, rubber[0]);
		GameObject metalMarble = Marble("Metal Marble", 1.5f, metal[0]);

		// NGUI, far from the marbles so the skin menu's raycast meets only them
		GameObject ui = Node("UI Root (2D)", null);
		ui.transform.position = new Vector3(1000, 1000, 0);
		Node("Camera", ui).AddComponent<UICamera>();
		// Play reads IntroBG's alpha to follow the intro fade.
		Widgets<UISlicedSprite>(Node("_Splash", ui), "Intro0", "Intro1", "IntroBinary", "IntroTakeover", "IntroBEffect", "IntroTEffect", "IntroBG");
		Widgets<UISlicedSprite>(ui, "DlProgressIcon");
		Widgets<UILabel>(ui, "DlProgressLabel", "DlProgressLabel2");

		GameObject main = Node("UIMainMenu", ui);
		Buttons(main, "PlayButton", "OptionsButton", "SkinsButton", "ExitButton", "BuyButton", "GreenlightButton", "NormalModeButton", "HCModeButton");
		Widgets<UISlicedSprite>(main, "SlicedSprite (modeSelectBG)");
		Widgets<UILabel>(main, "HCModeDetails", "Username");
		Node("ModeSelectCollider", main).AddComponent<BoxCollider>().enabled = false;
		// The sign-in panels lie under the "before user" panel, which hides them until a choice is made
		GameObject login = Node("LoginPanel", main);
		Widgets<UIInput>(login, "Login_Username");
		Buttons(login, "LoginOkBtn", "LoginCancelBtn");
		GameObject create = Node("NewUserPanel", main);
		Widgets<UIInput>(create, "Create_Username");
		Buttons(create, "CreateCancelBtn");
		Buttons(Node("BeforeUser", main), "LoginUserBtn", "NewUserBtn");

		GameObject select = Node("UILevelSelect", ui);
		Widgets<UITiledSprite>(select, "TitleGlowColor", "BackgroundColor");
		Widgets<UILabel>(select, "ChapterTitle", "Label_UnlockLevels");
		// The labels' text as laid out for chapter 1; the script rewrites them on a chapter switch
		Get("ChapterTitle").GetComponent<UILabel>().text = "Chapter 1: Rolling Solo";
		Get("Label_UnlockLevels").GetComponent<UILabel>().text = "Learn the basics of the game as well as each marbles' strengths and weaknesses.";
		Widgets<UISlicedSprite>(select, "XboxLBSelect", "XboxRBSelect");
		Buttons(select, "ChapterBackButton", "ChapterForwardButton", "LevelSelectBackButton");
		GameObject panel = Node("UIPanel (Level Grid)", select);
		panel.AddComponent<UIDraggablePanel>();
		GameObject grid = Node("LevelSelectGrid", panel);
		// Cells are 60 apart for the buttons the script clones into the grid.
		grid.AddComponent<UIGrid>().cellHeight = 60;
		// The template level button, which the script clones for the other levels
		GameObject button = Node("LevelButton01", grid);
		Buttons(button, "LoadLevelButton");
		Widgets<UILabel>(button, "LabelLevelName", "LabelLevelTime", "LabelLevelParTime");
		Widgets<UISlicedSprite>(button, "LevelButtonGlow", "LevelButtonGlowWhite");
		// The coloured glow starts invisible.
		button.transform.Find("LevelButtonGlow").GetComponent<UISlicedSprite>().alpha = 0;
		Node("UIPanel (Scroll Bar)", select).AddComponent<UIScrollBar>();
		Widgets<UISlicedSprite>(select, "LevelLoadFade", "LevelLoadIcon");
		Node("LoadCollider", select).AddComponent<BoxCollider>().enabled = false;

		GameObject options = Node("OptionsPanel", Node("UIOptionsMenu", ui));
		Buttons(options, "AudioTabButton", "VideoTabButton", "ControlsTabButton", "OptionsBackButton", "CreditsButton");
		Sliders(Node("AudioElements", options), "MusicVolumeSlider", "SoundVolumeSlider", "MenuMusicVolumeSlider", "MenuSoundVolumeSlider");
		GameObject video = Node("VideoElements", options);
		Sliders(video, "BrightnessSlider");
		Widgets<UILabel>(video, "ResolutionLabel", "AAQualityLabel");
		Buttons(video, "ResolutionBackButton", "ResolutionForwardButton", "AAQualityBackButton", "AAQualityForwardButton", "ApplyButton");
		Checkboxes(video, "FullscreenCheckBox", "VsyncCheckBox");
		GameObject controls = Node("ControlsElements", options);
		Checkboxes(controls, "HoldMouseCheckBox", "InvertVertCheckBox", "InvertHorCheckBox");
		Sliders(controls, "HorSensSlider", "VertSensSlider");
		// The credits menu sits beside OptionsPanel under UIOptionsMenu, reached through the
		// panel's parent.
		Buttons(Node("UICreditsMenu", options.transform.parent.gameObject), "CreditsBackButton");

		GameObject skins = Node("UISkinsMenu", ui);
		Buttons(skins, "SkinsBackButton");
		GameObject details = Node("SkinUnlockDetails", skins);
		Widgets<UILabel>(details, "labelHowToUnlock1", "labelSkinStatus", "labelWhatSkin");
		// i runs 3, 4 and 5, giving nine labels from labelHowToUnlockMetal3 to
		// labelHowToUnlockPaper5.
		for (int i = 3; i < 6; i++) Widgets<UILabel>(details, "labelHowToUnlockMetal" + i, "labelHowToUnlockRubber" + i, "labelHowToUnlockPaper" + i);

		// The menu camera with the menu's script and its inspector values
		GameObject cam = Node("Main Camera", null);
		cam.tag = "MainCamera";
		cam.transform.position = CameraStartPos;
		cam.AddComponent<Camera>();
		// Click and Slide send their handler messages to this camera, since Script is found by
		// type and its gameObject is this object.
		MainMenuScript menu = cam.AddComponent<MainMenuScript>();
		menu.m_LostMarblesLogo = new Texture2D { name = "LostMarblesLogo" };
		menu.m_OptionsBG = new Texture2D { name = "OptionsBG" };
		menu.m_GuiSkin = new GUISkin { name = "MenuSkin" };
		menu.m_LargeFont = new Font { name = "LargeFont" };
		menu.m_LockTexture = new Texture2D { name = "Lock" };
		menu.m_SelectionArrowRight = new Texture2D { name = "ArrowRight" };
		menu.m_SelectionArrowLeft = new Texture2D { name = "ArrowLeft" };
		menu.m_PaperMarble = paperMarble;
		menu.m_RubberMarble = rubberMarble;
		menu.m_MetalMarble = metalMarble;
		menu.m_SkinLockedMaterial = new Material(Shader.Find("Transparent/Diffuse")) { name = "BlackTransparent" };
		menu.m_PaperMaterials = paper;
		menu.m_RubberMaterials = rubber;
		menu.m_MetalMaterials = metal;
		menu.m_CameraStartPos = CameraStartPos;
		menu.m_CameraFlyToPos = CameraFlyToPos;
		// A 120-second clip set to loop; Play reports whether it is playing once the main menu
		// shows.
		menu.m_MenuSong = Sound("MenuSong", cam, 0.8f, 120);
		menu.m_MenuSong.loop = true;
		menu.m_UnlockLevelsSound = Sound("UnlockLevels", cam, 1, 2);
		menu.m_ChapterChangeSound = Sound("ChapterChange", cam, 1, 1);
		menu.m_SplashScreenSound = Sound("SplashScreen", cam, 1, 5);
		// One thumbnail per level scene, Level01Thumb to Level30Thumb, matching the 30 levels
		// Program lists after the menu.
		menu.m_LevelThumbnails = new Texture[30];
		for (int i = 0; i < 30; i++) menu.m_LevelThumbnails[i] = new Texture2D { name = "Level" + (i + 1).ToString("00") + "Thumb" };
	}

	/// <summary>The scene's object of that name, active or not; "parent/child" finds a child.</summary>
	public static GameObject Get(string path)
	{
		// Splits at the first slash only, so "a/b/c" looks for "a" and passes "b/c" to
		// Transform.Find as a path.
		string[] parts = path.Split(new[] { '/' }, 2);
		// Scans every built object instead of calling GameObject.Find, so hidden objects are found
		// too; when several objects share the first name, the first one that has the child wins.
		foreach (GameObject go in Host.Objects)
		{
			if (go.name != parts[0]) continue;
			if (parts.Length == 1) return go;
			Transform child = go.transform.Find(parts[1]);
			if (child != null) return child.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Calls FindObjectOfType on every read, so it follows whichever script is in the loaded scene.
	/// </summary>
	public static MainMenuScript Script { get { return (MainMenuScript)UnityEngine.Object.FindObjectOfType(typeof(MainMenuScript)); } }

	/// <summary>
	/// Clicks a shown button as the kit does: only an active object whose collider is on takes the
	/// click; a checkbox toggles, the object gets OnClick, and a listed handler is sent to the script.
	/// </summary>
	public static bool Click(string path)
	{
		GameObject go = Get(path);
		// A missing, inactive or collider-off object refuses the click and returns false; an
		// object with no collider at all still takes it.
		if (go == null || !go.active || (go.collider != null && !go.collider.enabled)) return false;
		UICheckbox box = go.GetComponent<UICheckbox>();
		// Toggled before OnClick, so receivers see the new state.
		if (box != null) box.isChecked = !box.isChecked;
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		string handler;
		// RequireReceiver makes a listed handler that is absent from the script an error rather
		// than a silent skip; unlisted names get only OnClick.
		if (Handlers.TryGetValue(go.name, out handler)) Script.gameObject.SendMessage(handler, SendMessageOptions.RequireReceiver);
		return true;
	}

	/// <summary>Sets a slider's value; as in the kit, the slider tells its handler of every change, shown or not.</summary>
	public static void Slide(string name, float value)
	{
		// The slider is not checked for being shown, and a name missing from Handlers throws
		// KeyNotFoundException.
		Get(name).GetComponent<UISlider>().sliderValue = value;
		Script.gameObject.SendMessage(Handlers[name], SendMessageOptions.RequireReceiver);
	}

	/// <summary>Runs the menu as a player would and prints what it shows.</summary>
	public static void Play()
	{
		GameObject mainMenu = Get("UIMainMenu"), splash = Get("_Splash");
		UISlicedSprite introBG = Get("IntroBG").GetComponent<UISlicedSprite>();
		Console.WriteLine("Menu scene \"LM_Menu\": " + Host.Objects.Count + " objects built, MainMenuScript on the menu camera");
		// The first frame, stepped at 60 frames a second.
		Host.Step(1f / 60);
		Console.WriteLine(At() + "intro splash " + Shown(splash) + ", main menu " + Shown(mainMenu) + ", IntroBG alpha " + introBG.alpha.ToString("0.00"));
		// Samples the fade at 3.5 and 4.0 seconds, stepping whole frames until Time.time reaches
		// each.
		foreach (float t in new[] { 3.5f, 4.0f })
		{
			while (Time.time < t) Host.Step(1f / 60);
			Console.WriteLine(At() + "intro fading, IntroBG alpha " + introBG.alpha.ToString("0.00") + ", main menu " + Shown(mainMenu));
		}
		while (!mainMenu.active) Host.Step(1f / 60);
		Console.WriteLine(At() + "main menu " + Shown(mainMenu) + ", intro splash " + Shown(splash) + ", selected: " + UICamera.selectedObject.name
			+ ", menu song " + (Script.m_MenuSong.isPlaying ? "playing" : "silent"));

		Click("PlayButton");
		Host.Step(1f / 60);
		Console.WriteLine("Click Play: mode select " + Shown(Get("NormalModeButton")) + " (Normal, Hardcore)");
		Click("NormalModeButton");
		Host.Step(1f / 60);
		Console.WriteLine("Click Normal: level select " + Shown(Get("UILevelSelect")) + ", " + Get("ChapterTitle").GetComponent<UILabel>().text);
		List<string> open = new List<string>(), openLater = new List<string>();
		// Buttons 02 to 30 are the script's clones of the template, so they exist only once the
		// script has filled the grid.
		for (int i = 1; i <= 30; i++)
		{
			GameObject level = Get("LevelButton" + i.ToString("00"));
			// A button counts as open when its load collider is on; levels 1 to 10 fall in chapter
			// 1 and the rest in later chapters, whether or not their button is shown.
			if (level.transform.Find("LoadLevelButton").GetComponent<BoxCollider>().enabled) (i <= 10 ? open : openLater).Add(i.ToString());
			if (!level.active) continue;
			string name = level.transform.Find("LabelLevelName").GetComponent<UILabel>().text;
			string par = level.transform.Find("LabelLevelParTime").GetComponent<UILabel>().text;
			string best = level.transform.Find("LabelLevelTime").GetComponent<UILabel>().text;
			// The lock texture is looked up by name and may be absent, in which case the level
			// counts as unlocked.
			bool bLocked = level.transform.Find("LockTexture") != null && level.transform.Find("LockTexture").GetComponent<UITexture>().enabled;
			Console.WriteLine("  " + i.ToString("00") + " " + name.PadRight(16) + (bLocked ? "[locked]" : par + "  " + best));
		}
		Console.WriteLine("Open in the demo: " + string.Join(", ", open) + " in chapter 1 (and " + string.Join(", ", openLater) + " in chapters 2-3); the rest locked");

		Click("LevelButton01/LoadLevelButton");
		Console.WriteLine("Click level 01: load icon alpha " + Get("LevelLoadIcon").GetComponent<UISlicedSprite>().alpha.ToString("0.0")
			+ ", the engine is asked to load scene " + Host.PendingLevel);
		// One step lets the pending load happen before loadedLevel is printed.
		Host.Step(1f / 60);
		Console.WriteLine("Frame ends: scene " + Application.loadedLevel + " loaded");
	}

	/// <summary>
	/// One decimal, padded to four characters, so 3.5 prints as " 3.5 s  ".
	/// </summary>
	static string At() { return Time.time.ToString("0.0").PadLeft(4) + " s  "; }
	static string Shown(GameObject go) { return go.active ? "shown" : "hidden"; }

	static Resolution Res(int w, int h) { return new Resolution { width = w, height = h }; }

	/// <summary>
	/// A child takes its parent's layer as well as its transform, so the whole UI tree shares the
	/// root's layer.
	/// </summary>
	static GameObject Node(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.layer = parent.layer;
			go.transform.parent = parent.transform;
		}
		return go;
	}

	static void Widgets<T>(GameObject parent, params string[] names) where T : Component
	{
		foreach (string name in names) Node(name, parent).AddComponent<T>();
	}

	/// <summary>A clickable button: a sprite with a collider.</summary>
	static void Buttons(GameObject parent, params string[] names)
	{
		foreach (string name in names)
		{
			GameObject go = Node(name, parent);
			go.AddComponent<BoxCollider>();
			// Every button shares the same sprite name.
			go.AddComponent<UISlicedSprite>().spriteName = "Un-Selected_Tab";
		}
	}

	static void Sliders(GameObject parent, params string[] names)
	{
		foreach (string name in names)
		{
			GameObject go = Node(name, parent);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UISlider>();
		}
	}

	static void Checkboxes(GameObject parent, params string[] names)
	{
		foreach (string name in names)
		{
			GameObject go = Node(name, parent);
			go.AddComponent<BoxCollider>();
			go.AddComponent<UICheckbox>();
		}
	}

	static Material Blank(string name) { return new Material(Shader.Find("Diffuse")) { name = name }; }

	/// <summary>Five skins, outlined so the marble's Glow can pulse them.</summary>
	static Material[] Skins(string type)
	{
		// Five materials named after the type plus "Skin" plus 0 to 4, for example PaperSkin0 to
		// PaperSkin4.
		Material[] skins = new Material[5];
		for (int i = 0; i < 5; i++)
		{
			skins[i] = new Material(Shader.Find("Outlined/Silhouetted Diffuse")) { name = type + "Skin" + i };
			skins[i].SetFloat("_Outline", 0.002f);
			skins[i].SetColor("_OutlineColor", Color.black);
		}
		return skins;
	}

	/// <summary>
	/// Unlike a level marble, it has no Rigidbody: it is a display piece with a collider for the
	/// skin menu's raycast, plus a Glow.
	/// </summary>
	static GameObject Marble(string name, float x, Material skin)
	{
		GameObject go = Node(name, null);
		go.transform.position = new Vector3(x, 1, 0);
		go.AddComponent<MeshRenderer>().material = skin;
		go.AddComponent<SphereCollider>();
		go.AddComponent<Glow>();
		return go;
	}

	static AudioSource Sound(string name, GameObject parent, float volume, float length)
	{
		AudioSource source = Node(name, parent).AddComponent<AudioSource>();
		// The clip's name and length are set directly; for example, MenuSong gets 120 and
		// SplashScreen gets 5.
		source.clip = new AudioClip { name = name, length = length };
		source.volume = volume;
		return source;
	}
}
