/*
 * Runs the game's front-end scene: the splash intro, the main menu, the chapter-based level select
 * grid, the tabbed options screen and the marble skin viewer. Start loads each setting from
 * PlayerPrefs, or seeds it with a default when the key is missing. It also seeds the per-level
 * unlock and best-time keys, clones one level button per playable scene from a template, and hides
 * every panel except the splash or the main menu. Button handlers switch which panel is active and
 * write changed settings back to PlayerPrefs. Update drives the splash fade, gamepad and mouse
 * navigation, chapter switching, camera fly-in and the skin raycasts each frame. Static fields
 * keep settings, menu flags and the chapter page across reloads of this scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuScript : MonoBehaviour {

	/// <summary>
	/// When true, Start sets every level's "Unlocked" key to 1 after the normal seeding, so all
	/// buttons in normal mode become playable.
	/// </summary>
	private bool m_bIsReviewVersion = false; 
	/// <summary>
	/// Demo mode changes several paths. Start skips seeding the per-skin keys, forces all three
	/// skin indices back to 0 and overwrites the level unlock keys with a fixed set (levels 1, 2,
	/// 7, 9, 11 and 28). MarbleSkinsClicked also skips the skin unlock check.
	/// </summary>
	public static bool g_bIsDemoVersion = true;
	public static float g_fVersionNumber = 1.0f;

	private bool m_bOnWindows;
	private bool m_bOnMac = false;

	private enum eMainMenuStates {USER_BEFORE = 0, USER_LOGIN, USER_NEW, USER_ACTIVE, USER_LEADERBOARDS, LEVELSELECT, OPTIONS};
	private eMainMenuStates nCurrMainMenuState;

	public Texture2D m_LostMarblesLogo;
	public Texture2D m_OptionsBG;
	public GUISkin m_GuiSkin;
	public Font m_LargeFont;
	public Texture m_LockTexture;
	public Texture2D m_SelectionArrowRight;
	public Texture2D m_SelectionArrowLeft;

	/// <summary>
	/// Set on entering the skin menu and cleared on leaving it. Update uses it to gate marble
	/// spinning, raycast picking and controller skin cycling.
	/// </summary>
	private bool m_bOnMarbleSkinMenu = false;
	/// <summary>
	/// Every slider handler returns immediately while this is false, so slider values set outside
	/// the options screen are never written to PlayerPrefs.
	/// </summary>
	private bool m_bOnOptionsMenu = false;

	public GameObject m_PaperMarble;
	public GameObject m_RubberMarble;
	public GameObject m_MetalMarble;

	public Material m_SkinLockedMaterial;

	/// <summary>
	/// Update sets exactly one of these two flags each frame that input is seen: mouse motion sets
	/// the mouse flag, stick motion or the select button sets the controller flag. Many handlers
	/// force a UI selection only when the controller flag is set, so gamepad users always have a
	/// focused element.
	/// </summary>
	public static bool m_bMouseLastMoved = false;
	public static bool m_bControllerLastMoved = false;

	/// <summary>
	/// For each marble type, the array index is the skin number used in the PlayerPrefs keys
	/// "&lt;Type&gt;Skin&lt;n&gt;" (unlock state) and "&lt;Type&gt;SkinIndex" (the chosen skin).
	/// </summary>
	public Material[] m_RubberMaterials;
	public Material[] m_PaperMaterials;
	public Material[] m_MetalMaterials;

	/// <summary>
	/// Update lerps the camera toward m_CameraFlyToPos while the forward flag is set, and toward
	/// m_CameraStartPos while the back flag is set. The skin menu handlers flip the two flags, and
	/// both stay set after the camera arrives.
	/// </summary>
	private bool m_bCameraFlyForward = false;
	private bool m_bCameraFlyBack = false;
	public Vector3 m_CameraStartPos;
	public Vector3 m_CameraFlyToPos;
	public AudioSource m_MenuSong;
	/// <summary>
	/// These are defaults used only when PlayerPrefs has no saved value. Start overwrites them from
	/// saved keys and the slider handlers update them live.
	/// </summary>
	public static float m_fGlobalMusicVolume = 1.0f;
	public static float m_fGlobalEffectsVolume = 0.8f;
	public static float m_fGlobalMenuMusicVolume = 1.0f;
	public static float m_fGlobalMenuEffectsVolume = 0.4f;
	public static float m_fCameraXSensitivity = 0.5f;
	public static float m_fCameraYSensitivity = 0.5f;
	public static bool m_bHoldMouseForCameraMove = false;
	public static bool m_bInvertCamVertical = false;
	public static bool m_bInvertCamHorizontal = false;
	/// <summary>
	/// Both flags are static, so if m_bOnLevelSelectMenu is still true when the scene reloads,
	/// Start reopens the level select directly instead of the main menu.
	/// </summary>
	public static bool m_bOnMainMenu = true;
	public static bool m_bOnLevelSelectMenu = false;

	/// <summary>
	/// When true, level locks are read from the "Level&lt;n&gt;UnlockedHC" keys instead of
	/// "Level&lt;n&gt;Unlocked", both in the grid and in stick navigation.
	/// </summary>
	public static bool m_bHardcoreModeActive = false;

	public static int m_iMetalSkinIndex = 0; // default
	public static int m_iPaperSkinIndex = 0; // default
	public static int m_iRubberSkinIndex = 0; // default

	/// <summary>
	/// Holds the chapter page, 1 to 3. Start and later visits to PlayGameClicked decrement it and
	/// then call SwitchChapter(null), which increments it again. This reapplies the stored page;
	/// for example, page 2 becomes 1, then 2 again.
	/// </summary>
	public static int m_iCurrentSelectScreenPage = 1;
	/// <summary>
	/// Set on the first PlayGameClicked. Because it is static, the one-time grid setup is skipped
	/// on every later visit in the session, including after scene reloads.
	/// </summary>
	private static bool m_bPlayButtonHit = false;

	/// <summary>
	/// Par times in seconds, where index n belongs to level n+1. Start clears and refills the list.
	/// CheckSkinUnlockStatus treats an empty list as "no par-time skin unlocked".
	/// </summary>
	public static List<float> m_LevelParTimes = new List<float>();
	
	/// <summary>
	/// The chapter sizes split the level button list into index ranges [0,10), [10,20) and [20,30).
	/// These ranges drive chapter visibility, default selection, stick navigation bounds and the
	/// skin unlock level ranges.
	/// </summary>
	private static int m_iLevelsInChapter1 = 10;
	private static int m_iLevelsInChapter2 = 10;
	private static int m_iLevelsInChapter3 = 10;

	/// <summary>
	/// Seconds the splash stays before fading. It is static, so once it drops below zero it stays
	/// there for the session.
	/// </summary>
	public static float SplashTimer = 3.5f;
	/// <summary>
	/// Static. Once Update sets it at the end of the fade, later loads of this scene skip the
	/// splash entirely.
	/// </summary>
	private static bool shownSplashScreen = false;
	private static bool isLoggedIn = false;

	private Glow m_PaperGlowScript;
	private Glow m_RubberGlowScript;
	private Glow m_MetalGlowScript;
	private bool m_bMetalHighlighted = false;
	private bool m_bPaperHighlighted = false;
	private bool m_bRubberHighlighted = false;

	/// <summary>
	/// Level buttons in level order: index i is level i+1, and its scene build index is also i+1.
	/// </summary>
	private List<GameObject> m_LevelSelectButtons = new List<GameObject>();
	private List<GameObject> m_UserNewsItems = new List<GameObject>();

	private GameObject m_UISplashScreen;
	private GameObject m_UIMainMenu;
	private GameObject m_UISkinsMenu;
	private GameObject m_UIOptionsMenu;
	private GameObject m_UILevelSelect;
	private GameObject m_UICreditsMenu;
	private GameObject m_UIOptionsPanel;

	private GameObject m_UserBeforeMenu;
	private GameObject m_LoadLevelIcon;

	private GameObject m_PlayButton;
	private GameObject m_OptionsButton;
	private GameObject m_ExitButton;
	private GameObject m_LoginUserButton;
	private GameObject m_NewUserButton;

	private UILabel m_CurrentErrorLabel;

	private GameObject m_ChapterBackButton;
	private GameObject m_ChapterForwardButton;

	private GameObject m_ChapterBackButtonXbox;
	private GameObject m_ChapterForwardButtonXbox;

	private GameObject m_LevelButton;
	private GameObject m_LevelSelectGrid;
	private GameObject m_NewsListContents;
	private GameObject m_NewsListTable;

	private List<string> m_LevelNames = new List<string>();
	/// <summary>
	/// One scroll bar value per level button index, read whenever a button becomes active.
	/// </summary>
	private List<float> m_ChapterScrollPosValues = new List<float>();

	public Texture[] m_LevelThumbnails;

	private GameObject m_AudioTabButton;
	private GameObject m_VideoTabButton;
	private GameObject m_ControlsTabButton;
	private GameObject m_AudioElements;
	private GameObject m_VideoElements;
	private GameObject m_ControlsElements;

	/// <summary>
	/// The glow sprite of the hovered level button. Update raises its alpha each frame until it
	/// reaches 1, and the hover exit path zeroes it.
	/// </summary>
	private UISlicedSprite m_CurrentGlow = null;

	private GameObject m_DlProgressIcon;
	private GameObject m_DlProgressLabel;
	private GameObject m_DlProgressLabel2;

	/// <summary>
	/// Static video state. m_ResolutionsUserHas lists the modes reported by Screen.resolutions.
	/// m_iCurrentResolutionIndex is the entry shown on the options label. m_iResolutionIndexGoingIn
	/// is the index when the options screen opened, which LeaveOptionsMenu restores if nothing was
	/// applied.
	/// </summary>
	public static Resolution m_CurrentResolution;
	private float m_fOriginalSongVolume = 1.0f;
	public static List<Resolution> m_ResolutionsWeSupport = new List<Resolution>();
	public static List<Resolution> m_ResolutionsUserHas = new List<Resolution>();
	public static float m_fCurrentBrightness = 0.5f;
	public static int m_iCurrentResolutionIndex = 0;
	public static int m_iResolutionIndexGoingIn = 0;

	/// <summary>
	/// Static, so the saved vsync, anti-aliasing and resolution are pushed to the engine only on
	/// the first Start of the session. Later Starts keep whatever was applied through
	/// ApplyVideoChanges.
	/// </summary>
	private static bool m_bFirstStart = true;

	private GameObject m_SkyDome;
	private GameObject m_GreenTiles;
	private GameObject m_CubeBoxSpace;
	private GameObject m_BlueTiles;
	private GameObject m_CubeBoxDusk;
	private GameObject m_BrownTiles;
	/// <summary>
	/// Filled lazily from objects tagged "Bird" the first time chapter 2 scenery is shown, then
	/// toggled with the chapter.
	/// </summary>
	private List<GameObject> m_BirdFlocks = new List<GameObject>();

	public AudioSource m_UnlockLevelsSound;
	public AudioSource m_ChapterChangeSound;
	public AudioSource m_SplashScreenSound;

	private int createTabCycle;

	private GameObject m_LevelSelectPanel;

	private GameObject m_Intro0;
	private GameObject m_Intro1;
	private GameObject m_IntroBinary;
	private GameObject m_IntroTakeover;
	private GameObject m_IntroBEffect;
	private GameObject m_IntroTEffect;
	private GameObject m_IntroBG;

	private GameObject m_NormalModeButton;
	private GameObject m_HCModeButton;
	private GameObject m_ModeSelectBG;
	private GameObject m_HCModeDetails;

	private List<GameObject> m_SkinDetailLabels = new List<GameObject>();
	private GameObject m_SkinDetails;
	private GameObject m_SkinUnlockStatusLabel;
	private GameObject m_CurrentSkinLabel;

	/// <summary>
	/// bScrollBarSet is a one-shot latch for the scroll reset in Update. bCanGoForward and
	/// bCanGoBack are edge latches: one stick push past ±0.75 moves one step. They reset only when
	/// the stick comes back inside that threshold.
	/// </summary>
	private bool bScrollBarSet = false;
	private bool bCanGoForward = true;
	private bool bCanGoBack = true;

	/// <summary>
	/// Static: the LoadLevelButton child that is currently highlighted, used for gamepad selection
	/// and scroll positioning.
	/// </summary>
	private static GameObject m_ActiveLevelButton = null;

	public static string m_sUpdateData = string.Empty;
	
	// Use this for initialization
	void Start () {

		m_bOnWindows = true;

 		Screen.showCursor = true;

		m_DlProgressIcon = GameObject.Find("DlProgressIcon");
		m_DlProgressLabel = GameObject.Find("DlProgressLabel");
		m_DlProgressLabel2 = GameObject.Find("DlProgressLabel2");

		// On the first visit the splash sound plays and Update later starts the menu song.
		// Otherwise the splash is hidden at once and the song starts here.
		m_UISplashScreen = GameObject.Find("_Splash");
		if(!shownSplashScreen) {
			m_SplashScreenSound.Play();
		}
		else {
			m_UISplashScreen.SetActiveRecursively(false);
			m_MenuSong.Play();
		}

		// set the values for the chapter scroll bars
		m_ChapterScrollPosValues.Add(0);
		// Together with the entry above, this fills the list with thirty entries, one per level
		// button index. Each chapter of ten repeats the same five values in pairs, so neighbouring
		// buttons 0–1, 2–3 and so on share a scroll position.
		m_ChapterScrollPosValues.Add(0);
		m_ChapterScrollPosValues.Add(0.2491328f);
		m_ChapterScrollPosValues.Add(0.2491328f);
		m_ChapterScrollPosValues.Add(0.5054916f);
		m_ChapterScrollPosValues.Add(0.5054916f);
		m_ChapterScrollPosValues.Add(0.7618319f);
		m_ChapterScrollPosValues.Add(0.7618319f);
		m_ChapterScrollPosValues.Add(1);
		m_ChapterScrollPosValues.Add(1);
		m_ChapterScrollPosValues.Add(0);
		m_ChapterScrollPosValues.Add(0);
		m_ChapterScrollPosValues.Add(0.2491328f);
		m_ChapterScrollPosValues.Add(0.2491328f);
		m_ChapterScrollPosValues.Add(0.5054916f);
		m_ChapterScrollPosValues.Add(0.5054916f);
		m_ChapterScrollPosValues.Add(0.7618319f);
		m_ChapterScrollPosValues.Add(0.7618319f);
		m_ChapterScrollPosValues.Add(1);
		m_ChapterScrollPosValues.Add(1);
		m_ChapterScrollPosValues.Add(0);
		m_ChapterScrollPosValues.Add(0);
		m_ChapterScrollPosValues.Add(0.2491328f);
		m_ChapterScrollPosValues.Add(0.2491328f);
		m_ChapterScrollPosValues.Add(0.5054916f);
		m_ChapterScrollPosValues.Add(0.5054916f);
		m_ChapterScrollPosValues.Add(0.7618319f);
		m_ChapterScrollPosValues.Add(0.7618319f);
		m_ChapterScrollPosValues.Add(1);
		m_ChapterScrollPosValues.Add(1);

		m_UserBeforeMenu = GameObject.Find("BeforeUser");

		m_Intro0 = GameObject.Find("Intro0");
		m_Intro1 = GameObject.Find("Intro1");
		m_IntroBinary = GameObject.Find("IntroBinary");
		m_IntroTakeover = GameObject.Find("IntroTakeover");
		m_IntroBEffect = GameObject.Find("IntroBEffect");
		m_IntroTEffect = GameObject.Find("IntroTEffect");

		m_IntroBG = GameObject.Find("IntroBG");

		// The pre-login panel is shown only when no user is logged in. The same check is repeated
		// whenever the main menu reappears.
		if(isLoggedIn) {
			m_UserBeforeMenu.SetActiveRecursively(false);
		}
		else {
			m_UserBeforeMenu.SetActiveRecursively(true);
		}

		m_LevelSelectPanel = GameObject.Find ("UIPanel (Level Grid)");
		// Scrolls the level grid panel to its far end before any chapter is applied.
		m_LevelSelectPanel.GetComponent<UIDraggablePanel>().Scroll(1.0f);

		// always start at default level
		QualitySettings.SetQualityLevel(5);

		// All three chapter sceneries are looked up here, but only chapter 1's green tiles and sky
		// dome stay active. SwitchChapter later picks the set for the current page.
		m_SkyDome = GameObject.Find ("SkyDome");
		m_GreenTiles = GameObject.Find ("_GameTilesGreen");		
		m_CubeBoxSpace = GameObject.Find ("_CubeBoxRotating");
		m_BlueTiles = GameObject.Find ("_GameTilesBlue");
		m_CubeBoxDusk = GameObject.Find ("_CubeBoxDusk");
		m_BrownTiles = GameObject.Find ("_GameTilesBrown");

		m_CubeBoxSpace.SetActiveRecursively(false);
		m_BlueTiles.SetActiveRecursively(false);
		m_CubeBoxDusk.SetActiveRecursively(false);
		m_BrownTiles.SetActiveRecursively(false);

		// Both resolution lists are static and filled only when empty, so reloading the scene does
		// not append duplicates.
		if(m_ResolutionsUserHas.Count==0) {
			foreach (Resolution r in Screen.resolutions) {
				m_ResolutionsUserHas.Add(r);
			}
		}

		if(m_ResolutionsWeSupport.Count==0) {
			Resolution resTemp = new Resolution();

			resTemp.width = 1024;
			resTemp.height = 768;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1152;
			resTemp.height = 864;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1280;
			resTemp.height = 720;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1280;
			resTemp.height = 768;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1280;
			resTemp.height = 800;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1280;
			resTemp.height = 960;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1280;
			resTemp.height = 1024;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1360;
			resTemp.height = 768;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1366;
			resTemp.height = 768;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1400;
			resTemp.height = 1050;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1440;
			resTemp.height = 900;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1600;
			resTemp.height = 900;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1600;
			resTemp.height = 1024;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1600;
			resTemp.height = 1200;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1680;
			resTemp.height = 1050;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1920;
			resTemp.height = 1080;
			m_ResolutionsWeSupport.Add(resTemp);
		
			resTemp.width = 1920;
			resTemp.height = 1200;
			m_ResolutionsWeSupport.Add(resTemp);
		}

		// The back and forward buttons share one handler, which tells them apart by object name.
		UIEventListener.Get(GameObject.Find("ResolutionBackButton")).onClick += ChangeResolutionText;
		UIEventListener.Get(GameObject.Find("ResolutionForwardButton")).onClick += ChangeResolutionText;
		UIEventListener.Get(GameObject.Find("AAQualityBackButton")).onClick += ChangeAAQualityText;
		UIEventListener.Get(GameObject.Find("AAQualityForwardButton")).onClick += ChangeAAQualityText;

		// The par list is static and must be cleared before refilling, or each reload would append
		// thirty more. The names list is per instance and starts empty. Both are indexed by level
		// number minus 1.
		m_LevelParTimes.Clear();
		m_LevelNames.Add("Hello World"); m_LevelParTimes.Add(11.50f);
		m_LevelNames.Add("Time to Bounce"); m_LevelParTimes.Add(9.25f);
		m_LevelNames.Add("Real Danger"); m_LevelParTimes.Add(11.00f);
		m_LevelNames.Add("Heating Up"); m_LevelParTimes.Add(9.25f);
		m_LevelNames.Add("Check Please"); m_LevelParTimes.Add(21.00f);
		m_LevelNames.Add("Getting Wet"); m_LevelParTimes.Add(18.00f);
		m_LevelNames.Add("The Little Guy"); m_LevelParTimes.Add(25.00f);
		m_LevelNames.Add("A Gentle Breeze"); m_LevelParTimes.Add(50.00f);
		m_LevelNames.Add("Ball of Steel"); m_LevelParTimes.Add(35.00f);
		m_LevelNames.Add("Balancing Act"); m_LevelParTimes.Add(35.00f);

		m_LevelNames.Add("Double Trouble"); m_LevelParTimes.Add(85.00f);
		m_LevelNames.Add("Now You See It"); m_LevelParTimes.Add(55.00f);
		m_LevelNames.Add("Above it All"); m_LevelParTimes.Add(90.00f);
		m_LevelNames.Add("Fatal Attraction"); m_LevelParTimes.Add(90.00f);
		m_LevelNames.Add("Flipping Mad"); m_LevelParTimes.Add(55.00f);
		m_LevelNames.Add("Quick Decisions"); m_LevelParTimes.Add(100.00f);
		m_LevelNames.Add("Wading Pool"); m_LevelParTimes.Add(120.00f);
		m_LevelNames.Add("Swing Swing"); m_LevelParTimes.Add(75.00f);
		m_LevelNames.Add("It's a Trap"); m_LevelParTimes.Add(55.00f);
		m_LevelNames.Add("Perfect Strangers"); m_LevelParTimes.Add(60.00f);

		m_LevelNames.Add("Shock Value"); m_LevelParTimes.Add(105.00f);
		m_LevelNames.Add("Mini Hops"); m_LevelParTimes.Add(45.00f);
		m_LevelNames.Add("Just a Hair"); m_LevelParTimes.Add(105.00f);
		m_LevelNames.Add("Deep End"); m_LevelParTimes.Add(105.00f);
		m_LevelNames.Add("Danger Zone"); m_LevelParTimes.Add(150.00f);
		m_LevelNames.Add("Helping Hand"); m_LevelParTimes.Add(240.00f);
		m_LevelNames.Add("Fan Maze"); m_LevelParTimes.Add(165.00f);
		m_LevelNames.Add("Going Up"); m_LevelParTimes.Add(105.00f);
		m_LevelNames.Add("Blown Away"); m_LevelParTimes.Add(165.00f);
		m_LevelNames.Add("Order of Operations"); m_LevelParTimes.Add(120.00f);

		// These are the defaults stored in PlayerPrefs when a key is missing. They are also the
		// values applied on the first start.
		bool bFullscreen = false;
		int nWidth = 1024;
		int nHeight = 768;
		int nVsync = 1;
		int nAAQualityValue = 2;
		float fBrightness = 0.5f;

		// figure out our default resolution that we check against if there is a maintained one to set
		for(int i = 0; i<m_ResolutionsUserHas.Count; i++) {
			if(m_ResolutionsUserHas[i].width >= 1280) {
				if(m_ResolutionsUserHas[i].height >= 720) {
					nWidth = 1280;
					nHeight = 720;
					break;
				}
			}
		}

		// Each setting below follows the same pattern: if the key is missing, store the default;
		// if it exists, read it back into the local value or static field.
		if(!PlayerPrefs.HasKey("ScreenWidth")) {
			PlayerPrefs.SetInt("ScreenWidth", nWidth);
		}
		else {
			nWidth = PlayerPrefs.GetInt("ScreenWidth");
		}
		if(!PlayerPrefs.HasKey("ScreenHeight")) {
			PlayerPrefs.SetInt("ScreenHeight", nHeight);
		}
		else {
			nHeight = PlayerPrefs.GetInt("ScreenHeight");
		}
		if(!PlayerPrefs.HasKey("FullScreen")) {
			PlayerPrefs.SetInt("FullScreen", 0);
		}
		else {
			int nTemp = PlayerPrefs.GetInt("FullScreen");
			if(nTemp==1)
				bFullscreen = true;
		}
		if(!PlayerPrefs.HasKey("Vsync")) {
			PlayerPrefs.SetInt("Vsync", nVsync);
		}
		else {
			nVsync = PlayerPrefs.GetInt("Vsync");
		}
		if(!PlayerPrefs.HasKey("AAQuality")) {
			PlayerPrefs.SetInt("AAQuality", nAAQualityValue);
		}
		else {
			nAAQualityValue = PlayerPrefs.GetInt("AAQuality");
			// Only 2, 4 and 8 are accepted as MSAA sample counts. Any other saved value falls back
			// to 2 for this session, though the stored key is left unchanged.
			if(nAAQualityValue != 2 && nAAQualityValue != 4 && nAAQualityValue != 8) {
				nAAQualityValue = 2;
			}
		}
		if(!PlayerPrefs.HasKey("Brightness")) {
			PlayerPrefs.SetFloat("Brightness", 0.5f);
			m_fCurrentBrightness = 0.5f;
		}
		else {
			// Saved brightness is clamped to the 0..1 slider range before use, for example 1.3
			// becomes 1.0.
			fBrightness = PlayerPrefs.GetFloat("Brightness");
			if(fBrightness>1.0f) {
				fBrightness =1.0f;
			}
			else if(fBrightness<0.0f) {
				fBrightness = 0.0f;
			}
			m_fCurrentBrightness = fBrightness;
		}

		// Brightness maps to a grey ambient light of brightness × 100/255 per channel. For
		// example, 0.5 gives about 0.196 and 1.0 gives about 0.392. BrightnessSliderChanged
		// applies the same formula.
		float fAmbientColor = m_fCurrentBrightness*100.0f/255.0f;
		RenderSettings.ambientLight = new Color(fAmbientColor, fAmbientColor, fAmbientColor, 1);

		// Applied only once per session, so returning to the menu does not reset a resolution the
		// player changed in-game.
		if(m_bFirstStart) {
			m_bFirstStart = false;
			QualitySettings.vSyncCount = nVsync;
			if(QualitySettings.antiAliasing != nAAQualityValue) {
				QualitySettings.antiAliasing = nAAQualityValue;
			}
			Screen.SetResolution(nWidth, nHeight, bFullscreen);
		}

		// The width and height come from Screen rather than Screen.currentResolution, so in
		// windowed mode they reflect the window size, not the desktop mode.
		m_CurrentResolution = Screen.currentResolution;
		m_CurrentResolution.width = Screen.width;
		m_CurrentResolution.height = Screen.height;

		// Finds the saved size in the reported modes. If there is no match, the static index keeps
		// its previous value, which starts at 0.
		for(int i = 0; i<m_ResolutionsUserHas.Count; i++) {
			if(m_ResolutionsUserHas[i].width==nWidth) {
				if(m_ResolutionsUserHas[i].height == nHeight) {
					m_iCurrentResolutionIndex = i;
					break;
				}
			}
		}

		if(m_iCurrentResolutionIndex == -1) {
			m_iCurrentResolutionIndex = 0;
		}

		// checkbox values
		if(!PlayerPrefs.HasKey("HoldMouseCam")) {
			PlayerPrefs.SetInt("HoldMouseCam", 0);
		}
		else {
			int nTemp = PlayerPrefs.GetInt("HoldMouseCam");
			if(nTemp == 0) {
				m_bHoldMouseForCameraMove = false;
			}
			else {
				m_bHoldMouseForCameraMove = true;
			}
		}

		if(!PlayerPrefs.HasKey("InvertCamVert")) {
			PlayerPrefs.SetInt("InvertCamVert", 0);
		}
		else {
			int nTemp = PlayerPrefs.GetInt("InvertCamVert");
			if(nTemp == 0) {
				m_bInvertCamVertical = false;
			}
			else {
				m_bInvertCamVertical = true;
			}
		}

		if(!PlayerPrefs.HasKey("InvertCamHor")) {
			PlayerPrefs.SetInt("InvertCamHor", 0);
		}
		else {
			int nTemp = PlayerPrefs.GetInt("InvertCamHor");
			if(nTemp == 0) {
				m_bInvertCamHorizontal = false;
			}
			else {
				m_bInvertCamHorizontal = true;
			}
		}

		// Sensitivities are loaded as stored, with no clamping, and shown on sliders later in
		// Start.
		if(!PlayerPrefs.HasKey("CameraSensX")) {
			PlayerPrefs.SetFloat("CameraSensX", 0.5f);
		}
		else {
			m_fCameraXSensitivity = PlayerPrefs.GetFloat("CameraSensX");
		}
		if(!PlayerPrefs.HasKey("CameraSensY")) {
			PlayerPrefs.SetFloat("CameraSensY", 0.5f);
		}
		else {
			m_fCameraYSensitivity = PlayerPrefs.GetFloat("CameraSensY");		
		}

		// checknif PlayerPrefs has global audio keys
		// if not, set them with the default volume
		if(!PlayerPrefs.HasKey("MusicVolume")) {
			PlayerPrefs.SetFloat("MusicVolume", 1.0f);
		}
		else {
			m_fGlobalMusicVolume = PlayerPrefs.GetFloat("MusicVolume");		
		}

		if(!PlayerPrefs.HasKey("MenuMusicVolume")) {
			PlayerPrefs.SetFloat("MenuMusicVolume", 1.0f);
		}
		else {
			m_fGlobalMenuMusicVolume = PlayerPrefs.GetFloat("MenuMusicVolume");		
		}
		// Keeps the song's inspector volume so the menu music setting always scales that base
		// value instead of compounding. For example, a base of 0.6 with a setting of 0.5 plays at
		// 0.3.
		m_fOriginalSongVolume = m_MenuSong.volume;
		m_MenuSong.volume = m_fOriginalSongVolume*m_fGlobalMenuMusicVolume;
		
		if(!PlayerPrefs.HasKey("EffectsVolume")) {
			PlayerPrefs.SetFloat("EffectsVolume", 0.8f);
		}
		else {
			m_fGlobalEffectsVolume = PlayerPrefs.GetFloat("EffectsVolume");		
		}
		
		if(!PlayerPrefs.HasKey("MenuEffectsVolume")) {
			PlayerPrefs.SetFloat("MenuEffectsVolume", 0.4f);
		}
		else {
			m_fGlobalMenuEffectsVolume = PlayerPrefs.GetFloat("MenuEffectsVolume");		
		}

		// checknif PlayerPrefs has metal skin keys
		// if not, set them with the default unlock state
		if(!g_bIsDemoVersion) {
			// New skin keys mark skins 0 and 1 unlocked and every higher index locked. Existing
			// keys are never touched, so earned unlocks persist.
			for(int i = 0; i<m_MetalMaterials.Length; i++) {
				if(!PlayerPrefs.HasKey("MetalSkin" + i.ToString())) {
					if(i==0 || i==1) {
						PlayerPrefs.SetInt("MetalSkin" + i.ToString(), 1);
					}
					else {
						PlayerPrefs.SetInt("MetalSkin" + i.ToString(), 0);
					}
				}
			}
		
			for(int i = 0; i<m_RubberMaterials.Length; i++) {
				if(!PlayerPrefs.HasKey("RubberSkin" + i.ToString())) {
					if(i==0 || i==1) {
						PlayerPrefs.SetInt("RubberSkin" + i.ToString(), 1);
					}
					else {
						PlayerPrefs.SetInt("RubberSkin" + i.ToString(), 0);
					}
				}
			}
		
			for(int i = 0; i<m_PaperMaterials.Length; i++) {
				if(!PlayerPrefs.HasKey("PaperSkin" + i.ToString())) {
					if(i==0 || i==1) {
						PlayerPrefs.SetInt("PaperSkin" + i.ToString(), 1);
					}
					else {
						PlayerPrefs.SetInt("PaperSkin" + i.ToString(), 0);
					}
				}
			}
		}
		// just in case we have saved off the index but not the key
		if(!PlayerPrefs.HasKey("RubberSkinIndex")) {
			PlayerPrefs.SetInt("RubberSkinIndex", m_iRubberSkinIndex);
		}
		else if(!g_bIsDemoVersion) {
			m_iRubberSkinIndex = PlayerPrefs.GetInt("RubberSkinIndex");
			m_RubberMarble.renderer.material = m_RubberMaterials[m_iRubberSkinIndex];
		}
		else if(g_bIsDemoVersion) {
			m_iRubberSkinIndex = 0;
			m_RubberMarble.renderer.material = m_RubberMaterials[0];
		}

		if(!PlayerPrefs.HasKey("PaperSkinIndex")) {
			PlayerPrefs.SetInt("PaperSkinIndex", m_iPaperSkinIndex);
		}
		else if(!g_bIsDemoVersion) {
			m_iPaperSkinIndex = PlayerPrefs.GetInt("PaperSkinIndex");
			m_PaperMarble.renderer.material = m_PaperMaterials[m_iPaperSkinIndex];
		}
		else if(g_bIsDemoVersion) {
			m_iPaperSkinIndex = 0;
			m_PaperMarble.renderer.material = m_PaperMaterials[0];
		}

		if(!PlayerPrefs.HasKey("MetalSkinIndex")) {
			PlayerPrefs.SetInt("MetalSkinIndex", m_iMetalSkinIndex);
		}
		else if(!g_bIsDemoVersion) {
			m_iMetalSkinIndex = PlayerPrefs.GetInt("MetalSkinIndex");
			m_MetalMarble.renderer.material = m_MetalMaterials[m_iMetalSkinIndex];
		}
		else if(g_bIsDemoVersion) {
			m_iMetalSkinIndex = 0;
			m_MetalMarble.renderer.material = m_MetalMaterials[0];
		}

		// Initial preference Setup for Unlocked levels
		for(int i = 1; i<Application.levelCount; i++) {

			// initially set up all the preferences
			if(!PlayerPrefs.HasKey("Level" + i + "Unlocked")) {
				// First-time seeding: level 1 starts unlocked, every other level starts locked,
				// and each gets a best time of 0, meaning "no time".
				if(i==1) {
					PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 1);
				}
				else {
					PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 0);
				}
				PlayerPrefs.SetFloat("Level" + i.ToString() + "Time", 0.0f);
			}
			else if(!g_bIsDemoVersion) {
				// need to set the 2nd level unlock here if the key already exists
				if(i==2) {
					// For existing keys in the full version, certain levels are relocked and their
					// time cleared when their prerequisite is not met. Level 2 needs a time on
					// level 1; level 7 needs level 6 unlocked; level 9 needs level 8; level 11
					// needs level 10; level 19 needs level 18; and level 28 needs level 27. Other
					// levels keep their stored state.
					if(PlayerPrefs.GetFloat("Level" + (1).ToString() + "Time") <= 0.0f) {
						PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 0);
						PlayerPrefs.SetFloat("Level" + i.ToString() + "Time", 0.0f);
					}
				}
				else if(i==7) {
					if(PlayerPrefs.GetInt("Level" + (6).ToString() + "Unlocked") <= 0) {
						PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 0);
						PlayerPrefs.SetFloat("Level" + i.ToString() + "Time", 0.0f);
					}	
				}
				else if(i==9) {
					if(PlayerPrefs.GetInt("Level" + (i-1).ToString() + "Unlocked") <= 0) {
						PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 0);
						PlayerPrefs.SetFloat("Level" + i.ToString() + "Time", 0.0f);
					}	
				}
				else if(i==11) {
					if(PlayerPrefs.GetInt("Level" + (i-1).ToString() + "Unlocked") <= 0) {
						PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 0);
						PlayerPrefs.SetFloat("Level" + i.ToString() + "Time", 0.0f);
					}	
				}
				else if(i==19) {
					if(PlayerPrefs.GetInt("Level" + (18).ToString() + "Unlocked") <= 0) {
						PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 0);
						PlayerPrefs.SetFloat("Level" + i.ToString() + "Time", 0.0f);
					}
				}
				else if(i==28) {
					if(PlayerPrefs.GetInt("Level" + (27).ToString() + "Unlocked") <= 0) {
						PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 0);
						PlayerPrefs.SetFloat("Level" + i.ToString() + "Time", 0.0f);
					}
				}
			}

			// Hardcore keys are seeded only in the full version, with level 1 unlocked. In the
			// demo they stay absent, and GetInt then reads them as 0, so hardcore levels look
			// locked.
			if(!PlayerPrefs.HasKey("Level" + i + "UnlockedHC") && !g_bIsDemoVersion) {
				if(i==1&& !g_bIsDemoVersion) {
					PlayerPrefs.SetInt("Level" + i.ToString() + "UnlockedHC", 1);
				}
				else {
					PlayerPrefs.SetInt("Level" + i.ToString() + "UnlockedHC", 0);
				}
			}

		}

		// if it's a review version, unlock all levels
		if(m_bIsReviewVersion) {
			for(int i = 1; i<Application.levelCount; i++) {
				PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 1);
			}
		}

		// special case for the demo version
		if(g_bIsDemoVersion) {
			// This runs after all other seeding and overwrites it, so the demo always shows
			// exactly this set of unlocked levels whatever was saved before.
			for(int i = 1; i<Application.levelCount; i++) {
				if(i==1||i==2||i==7 || i == 9 || i == 11 || i == 28) {
					PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 1);
				}
				else {
					PlayerPrefs.SetInt("Level" + i.ToString() + "Unlocked", 0);
				}
			}
		}

		// Flushes the seeded keys to disk before the UI is built.
		PlayerPrefs.Save();

		// set the sliders
		UISlider soundV = GameObject.Find("MusicVolumeSlider").GetComponent<UISlider>();
		// The slider handlers ignore changes while m_bOnOptionsMenu is false, which holds during
		// Start.
		soundV.sliderValue = m_fGlobalMusicVolume;
		UISlider effectsV = GameObject.Find("SoundVolumeSlider").GetComponent<UISlider>();
		effectsV.sliderValue = m_fGlobalEffectsVolume;

		UISlider menuSoundV = GameObject.Find("MenuMusicVolumeSlider").GetComponent<UISlider>();
		menuSoundV.sliderValue = m_fGlobalMenuMusicVolume;
		UISlider menuEffectsV = GameObject.Find("MenuSoundVolumeSlider").GetComponent<UISlider>();
		menuEffectsV.sliderValue = m_fGlobalMenuEffectsVolume;

		UISlider brightnessS = GameObject.Find("BrightnessSlider").GetComponent<UISlider>();
		brightnessS.sliderValue = m_fCurrentBrightness;

		UISlider horSensS = GameObject.Find("HorSensSlider").GetComponent<UISlider>();
		horSensS.sliderValue = m_fCameraXSensitivity;
		UISlider vertSensS = GameObject.Find("VertSensSlider").GetComponent<UISlider>();
		vertSensS.sliderValue = m_fCameraYSensitivity;

		// LevelButton01 serves both as level 1's button and as the template the other buttons are
		// cloned from. This is why its handlers are attached here and its thumbnail is added only
		// after the loop, so the clones do not copy an extra widget.
		m_LevelButton = GameObject.Find("LevelButton01");
		m_LevelSelectGrid = GameObject.Find("LevelSelectGrid");

		UIEventListener.Get(m_LevelButton.transform.FindChild("LoadLevelButton").gameObject).onClick += LoadLevelButtonClicked; 
		UIEventListener.Get(m_LevelButton.transform.FindChild("LoadLevelButton").gameObject).onHover += LoadLevelButtonHover; 

		m_LevelSelectButtons.Add(m_LevelButton);

// set and populate the other buttons
		for(int i = 1; i<Application.levelCount; i++) {
			GameObject obj = null;
			UILabel lblLevelName = null;
			UILabel lblBestTime = null;
			UILabel lblParTime = null;

			if(i!=1) {
				obj = (GameObject) Object.Instantiate(m_LevelButton);
				obj.transform.parent = m_LevelSelectGrid.transform;
				obj.transform.localScale = Vector3.one;

				Vector3 temp = obj.transform.localPosition;
				temp.z = 0;
				// The z offset is reset so clones sit in the grid's plane whatever the template's
				// depth.
				obj.transform.localPosition = temp;

				UITexture t = NGUITools.AddWidget<UITexture>(obj.transform.FindChild("LoadLevelButton").gameObject);

				t.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				// Level i uses thumbnail i-1 when the array is long enough, and thumbnail 0
				// otherwise. For example, with 20 thumbnails, level 25 shows thumbnail 0.
				if(i<m_LevelThumbnails.Length+1) {
					t.material.mainTexture = m_LevelThumbnails[i-1];
				}
				else {
					t.material.mainTexture = m_LevelThumbnails[0];
				}
				t.transform.localScale = new Vector3(230.0f,38.0f, 1.0f);
				t.transform.localPosition = new Vector3(-3.8f, t.transform.localPosition.y, t.transform.localPosition.z);

				t = NGUITools.AddWidget<UITexture>(obj);
				t.name = "LockTexture";
				t.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				t.material.mainTexture = m_LockTexture;
				t.transform.localScale = new Vector3(100.0f,100.0f, 1.0f);
				// The lock widget is named "LockTexture" so CheckLevelUnlockStatus can find it.
				// Its z of -1 places it in front of the button.
				t.transform.localPosition = new Vector3(0, 0, -1.0f);

				UIEventListener.Get(obj.transform.FindChild("LoadLevelButton").gameObject).onClick += LoadLevelButtonClicked; 
				UIEventListener.Get(obj.transform.FindChild("LoadLevelButton").gameObject).onHover += LoadLevelButtonHover; 

				// The name must keep the "LevelButton" prefix plus two digits.
				// LoadLevelButtonClicked parses the level number from character 11 on, so
				// "LevelButton07" loads scene 7.
				if(i<10) {
					obj.name = "LevelButton0" + i.ToString();
				}
				else {
					obj.name = "LevelButton" + i.ToString();
				}

				lblLevelName = obj.transform.FindChild("LabelLevelName").GetComponent<UILabel>();
				// Indexes m_LevelNames by i-1, so there must be at least levelCount-1 names;
				// thirty are listed above.
				lblLevelName.text = m_LevelNames[i-1];
				lblBestTime = obj.transform.FindChild("LabelLevelTime").GetComponent<UILabel>();
				lblBestTime.text = string.Empty;
				lblParTime = obj.transform.FindChild("LabelLevelParTime").GetComponent<UILabel>();
				lblParTime.text = string.Empty;

			}
			else {
				lblLevelName = m_LevelButton.transform.FindChild("LabelLevelName").GetComponent<UILabel>();
				lblLevelName.text = m_LevelNames[i-1];
				lblBestTime = m_LevelButton.transform.FindChild("LabelLevelTime").GetComponent<UILabel>();
				lblBestTime.text = string.Empty;
				lblParTime = m_LevelButton.transform.FindChild("LabelLevelParTime").GetComponent<UILabel>();
				lblParTime.text = string.Empty;
			}

			// This first labelling pass uses the normal "Unlocked" key. Best times at or under par
			// are green, times over par are red, and 0 shows "Best: None" in white. Locked levels
			// get no text here.
			float fTimeValue = PlayerPrefs.GetFloat("Level" + i.ToString() + "Time", 0.0f);

			if(PlayerPrefs.GetInt("Level" + i + "Unlocked")>0 || i==1) {
				lblParTime.text = "Par Time: " + FormatLevelTime(m_LevelParTimes[i-1]);
				if(fTimeValue>0) {
					lblBestTime.text = "Best: " + FormatLevelTime(fTimeValue);
					if(fTimeValue<=m_LevelParTimes[i-1]) {
						lblBestTime.color = Color.green;
					}
					else {
						lblBestTime.color = Color.red;
					}
				}
				else {
					lblBestTime.color = Color.white;
					lblBestTime.text = "Best: None";
				}
			}

			// obj is set only for cloned buttons, and the template was already added, so each
			// level appears exactly once in button order.
			if(i!=1 && obj!=null) {
				m_LevelSelectButtons.Add(obj);
			}
		}

		// Relabels every button and sets locks for the active mode, replacing the first pass where
		// the mode is hardcore.
		CheckLevelUnlockStatus(m_bHardcoreModeActive);

		// lastly, take care of the thumbnail for the first level (give it default texture)
		UITexture t1 = NGUITools.AddWidget<UITexture>(m_LevelButton.transform.FindChild("LoadLevelButton").gameObject);
		
		// Uses the same shader, scale and x offset as the cloned thumbnails so level 1's button
		// matches the others.
		t1.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		t1.material.mainTexture = m_LevelThumbnails[0];
		t1.transform.localScale = new Vector3(230.0f,38.0f, 1.0f);
		t1.transform.localPosition = new Vector3(-3.8f, t1.transform.localPosition.y, t1.transform.localPosition.z);


		// Both chapter buttons share SwitchChapter, which reads the clicked object's name. The
		// gamepad bumper hints are toggled alongside them.
		m_ChapterBackButton = GameObject.Find("ChapterBackButton");
		m_ChapterBackButtonXbox = GameObject.Find("XboxLBSelect");
		UIEventListener.Get(m_ChapterBackButton).onClick += SwitchChapter;

		m_ChapterForwardButton = GameObject.Find("ChapterForwardButton");
		m_ChapterForwardButtonXbox = GameObject.Find("XboxRBSelect");
		UIEventListener.Get(m_ChapterForwardButton).onClick += SwitchChapter;

		UIEventListener.Get(GameObject.Find("HoldMouseCheckBox")).onClick += HoldMouseClicked; 
		UIEventListener.Get(GameObject.Find("InvertVertCheckBox")).onClick += InvertVertClicked; 
		UIEventListener.Get(GameObject.Find("InvertHorCheckBox")).onClick += InvertHorClicked; 

		m_AudioTabButton = GameObject.Find("AudioTabButton");
		m_VideoTabButton = GameObject.Find("VideoTabButton");
		m_ControlsTabButton = GameObject.Find("ControlsTabButton");
		UIEventListener.Get(m_AudioTabButton).onClick += ChangeOptionsTab; 
		UIEventListener.Get(m_VideoTabButton).onClick += ChangeOptionsTab; 
		UIEventListener.Get(m_ControlsTabButton).onClick += ChangeOptionsTab; 
		m_AudioElements = GameObject.Find("AudioElements");
		m_VideoElements = GameObject.Find("VideoElements");
		m_ControlsElements = GameObject.Find("ControlsElements");

		m_UIMainMenu = GameObject.Find("UIMainMenu");
		m_UISkinsMenu = GameObject.Find("UISkinsMenu");
		m_UIOptionsMenu = GameObject.Find("UIOptionsMenu");
		m_UILevelSelect = GameObject.Find("UILevelSelect");
		m_UICreditsMenu = GameObject.Find("UICreditsMenu");
		
		m_UIOptionsPanel = GameObject.Find("OptionsPanel");
		
		// The mode choice widgets start hidden. ShowModeSelection reveals them and the leave
		// handlers hide them again.
		m_NormalModeButton = GameObject.Find("NormalModeButton");
		m_HCModeButton = GameObject.Find("HCModeButton");
		m_ModeSelectBG = GameObject.Find("SlicedSprite (modeSelectBG)");
		m_HCModeDetails = GameObject.Find ("HCModeDetails");
		m_NormalModeButton.SetActiveRecursively(false);
		m_HCModeButton.SetActiveRecursively(false);
		m_ModeSelectBG.SetActiveRecursively(false);
		m_HCModeDetails.SetActiveRecursively(false);

		m_LoadLevelIcon = GameObject.Find("LevelLoadIcon");
		m_PlayButton = GameObject.Find("PlayButton");
		m_OptionsButton = GameObject.Find("OptionsButton");
		m_ExitButton = GameObject.Find("ExitButton");
		m_LoginUserButton = GameObject.Find("LoginUserBtn");
		m_NewUserButton = GameObject.Find("NewUserBtn");

		// Collects ten labels: "labelHowToUnlock1" plus the Metal, Rubber and Paper variants
		// numbered 3 to 5. ShowCorretSkinGUIElements enables one of them by name.
		m_SkinDetailLabels.Add(GameObject.Find("labelHowToUnlock1"));
		for(int i = 3; i<6; i++) {
			m_SkinDetailLabels.Add(GameObject.Find("labelHowToUnlockMetal" + i.ToString()));
			m_SkinDetailLabels.Add(GameObject.Find("labelHowToUnlockRubber" + i.ToString()));
			m_SkinDetailLabels.Add(GameObject.Find("labelHowToUnlockPaper" + i.ToString()));
		}
		
		m_SkinDetails = GameObject.Find("SkinUnlockDetails");
		m_SkinUnlockStatusLabel = GameObject.Find("labelSkinStatus");
		m_CurrentSkinLabel = GameObject.Find("labelWhatSkin");

		// The secondary menus start hidden and become visible only through their handlers.
		m_UISkinsMenu.SetActiveRecursively(false);
		m_UIOptionsMenu.SetActiveRecursively(false);
		m_UILevelSelect.SetActiveRecursively(false);
		m_UICreditsMenu.SetActiveRecursively(false);

		m_PaperGlowScript = GameObject.Find("Paper Marble").GetComponent<Glow>();
		m_RubberGlowScript = GameObject.Find("Rubber Marble").GetComponent<Glow>();
		m_MetalGlowScript = GameObject.Find("Metal Marble").GetComponent<Glow>();

		// Reopening the level select here lets a reloaded scene resume on the grid. Otherwise the
		// Play button gets UI focus for gamepad input.
		if(m_bOnLevelSelectMenu) {
			PlayGameClicked();
		}
		else {
			UICamera.selectedObject = GameObject.Find("PlayButton");
		}

		// Decrementing and then calling SwitchChapter(null), which increments, reapplies the saved
		// page. For example, page 3 becomes 2 and then 3, so the matching scenery shows even on
		// the main menu.
		m_iCurrentSelectScreenPage = m_iCurrentSelectScreenPage-1;
		SwitchChapter(null);

		if(!shownSplashScreen) {
			m_UIMainMenu.SetActiveRecursively(false);
			m_UISplashScreen.SetActiveRecursively(true);
		}
		else {
			// The main buttons may have been left inactive, so they are switched back on whenever
			// the splash is skipped.
			if(!m_PlayButton.active) {
				m_PlayButton.active = true;
				m_OptionsButton.active = true;
				m_ExitButton.active = true;
				m_LoginUserButton.active = true;
				m_NewUserButton.active = true;
			}
			m_UISplashScreen.SetActiveRecursively(false);
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Each button i represents level i+1, and the key suffix comes from m_bHardcoreModeActive. The
	/// first button is always treated as open. Unlocked buttons hide the lock, enable the collider,
	/// show a full-alpha thumbnail, and get par and best labels coloured as in Start. Locked
	/// buttons show the lock, disable the collider so they cannot be clicked, dim the thumbnail to
	/// half alpha and blank both labels.
	/// </summary>
	void CheckLevelUnlockStatus(bool bHardcoreMode) {
// take care of setting the unlocked levels - the 1st one is our default level
		for(int i = 0; i<m_LevelSelectButtons.Count; i++) {
			int iLevelNumber = i+1;
			string sHardCore = "Unlocked";
			if(m_bHardcoreModeActive) {
				sHardCore = "UnlockedHC";
			}

			UILabel bestTime = m_LevelSelectButtons[i].transform.FindChild("LabelLevelTime").GetComponent<UILabel>();
			UILabel parTime = m_LevelSelectButtons[i].transform.FindChild("LabelLevelParTime").GetComponent<UILabel>();
			float fLevelTime = PlayerPrefs.GetFloat("Level" + iLevelNumber + "Time", 0.0f);

			if(PlayerPrefs.GetInt("Level" + iLevelNumber + sHardCore)>0 || i==0) {
				Transform lockTransform = m_LevelSelectButtons[i].transform.FindChild("LockTexture");
				
				if(lockTransform!=null) {
					lockTransform.GetComponent<UITexture>().enabled = false;
				}
				
				Transform loadTransform = m_LevelSelectButtons[i].transform.FindChild("LoadLevelButton");
				
				if(loadTransform!=null) {
					loadTransform.GetComponent<BoxCollider>().enabled = true;
					
					// The lookup tolerates a button without a "Texture" child; the alpha change is
					// then skipped.
					Transform tex = loadTransform.Find("Texture");
					if(tex!=null) {
						tex.GetComponent<UITexture>().alpha = 1.0f;
					}
				}

				parTime.text = "Par Time: " + FormatLevelTime(m_LevelParTimes[i]);
				if(fLevelTime>0) {
					bestTime.text = "Best: " + FormatLevelTime(fLevelTime);
					if(fLevelTime<=m_LevelParTimes[i]) {
						bestTime.color = Color.green;
					}
					else {
						bestTime.color = Color.red;
					}
				}
				else {
					bestTime.color = Color.white;
					bestTime.text = "Best: None";
				}
			}
			else {
				Transform lockTransform = m_LevelSelectButtons[i].transform.FindChild("LockTexture");
				if(lockTransform!=null) {
					lockTransform.GetComponent<UITexture>().enabled = true;
				}
				
				Transform loadTransform = m_LevelSelectButtons[i].transform.FindChild("LoadLevelButton");
				
				if(loadTransform!=null) {
					loadTransform.GetComponent<BoxCollider>().enabled = false;
					
					Transform tex = loadTransform.Find("Texture");
					
					if(tex!=null) {
						tex.GetComponent<UITexture>().alpha = 0.5f;
					}
				}

				bestTime.text = string.Empty;
				parTime.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Turns a time in seconds into "MM:SS.hh". fMinutes holds the minute count, iSeconds the
	/// whole seconds within the minute, and fFractionals the hundredths. Example: 75.5 gives 1.258
	/// minutes, 75 % 60 = 15 seconds and 7550 % 100 = 50 hundredths, so the result is "01:15.50".
	/// An input of 11.5 gives "00:11.50".
	/// </summary>
	public static string FormatLevelTime(float time) {
		// figure out the minutes
		// figure out the seconds
		float fMinutes = (time/60.0f)%60.0f;
		// The cast binds before %, so fractions are dropped before the wrap. For example, 75.5
		// becomes 75 and then 15 seconds.
		int iSeconds = (int)time%60;
		float fFractionals = (time*100.0f)%100.0f;
		
		string sMinutes = string.Empty;
		string sSeconds = string.Empty;
		string sHundredths = string.Empty;

		// Minutes are taken from the float's text: its first character below 10, or its first two
		// characters otherwise. For example, 12.5 minutes gives "12:". The % 60 above wraps at an
		// hour, so 3660 seconds shows as "01:".
		if(fMinutes<10.0f) {
			sMinutes = "0" + fMinutes.ToString().Substring(0,1) + ":";
		}
		else {
			sMinutes = fMinutes.ToString().Substring(0,2) + ":";
		}
		
		if(iSeconds<10) {
			sSeconds = "0" + iSeconds.ToString() + ".";
		}
		else {
			sSeconds = iSeconds.ToString() + ".";
		}
		
		// The hundredths keep the first two characters of their text, and values below 10 are
		// padded from their first character. For example, 5.2 gives "05" and 0 gives "00".
		sHundredths = fFractionals.ToString();
		if(sHundredths.Length>1) {
			sHundredths = fFractionals.ToString().Substring(0,2);
		}
		if(fFractionals<10.0f) {
			sHundredths = "0" + fFractionals.ToString().Substring(0,1);
		}

		return sMinutes + sSeconds + sHundredths;
	}

	void ExitButtonClicked () {
		Application.Quit();
	}

	void UserButtonClicked () {
		GameObject.Find("Username").active = true;
		GameObject.Find("Username").GetComponent<UILabel>().text = "TEST";
	}

	/// <summary>
	/// Hides the pre-login panel. For gamepad users the username field is also focused, because
	/// they cannot click into it.
	/// </summary>
	void Before_LoginClicked() {
		m_UserBeforeMenu.SetActiveRecursively(false);

		if(m_bControllerLastMoved) {
			UICamera.selectedObject = GameObject.Find("Login_Username");
			GameObject.Find("Login_Username").GetComponent<UIInput>().selected = true;;
		}
	}

	void Before_NewUserClicked() {
		m_UserBeforeMenu.SetActiveRecursively(false);

		if(m_bControllerLastMoved) {
			UICamera.selectedObject = GameObject.Find("Create_Username");
			GameObject.Find("Create_Username").GetComponent<UIInput>().selected = true;;
		}
	}

	void Login_CancelClicked() {
		m_UserBeforeMenu.SetActiveRecursively(true);
		
		if(m_bControllerLastMoved) {
			UICamera.selectedObject = GameObject.Find("LoginUserBtn");
		}

	}

	/// <summary>
	/// The credits replace the options panel. Leaving the credits calls OptionsButtonClicked, which
	/// resyncs every options control and reopens the audio tab.
	/// </summary>
	void Credits_EnterClicked() {
		m_UIOptionsPanel.SetActiveRecursively(false);
		m_UICreditsMenu.SetActiveRecursively(true);
	}
	void Credits_ExitClicked() {
		m_UIOptionsPanel.SetActiveRecursively(true);
		m_UICreditsMenu.SetActiveRecursively(false);
		OptionsButtonClicked();
	}

	/// <summary>
	/// The mode flag must be set before PlayGameClicked, because that method immediately reads it
	/// to choose the unlock key family.
	/// </summary>
	void HCModeClicked() {
		m_bHardcoreModeActive = true;
		PlayGameClicked();
	}

	void NormalModeClicked() {
		m_bHardcoreModeActive = false;
		PlayGameClicked();
	}

	/// <summary>
	/// Enables the ModeSelectCollider collider, which PlayGameClicked disables again, and shows the
	/// two mode buttons. While they are visible, Update keeps the gamepad selection on one of them.
	/// </summary>
	void ShowModeSelection () {
		GameObject.Find("ModeSelectCollider").GetComponent<BoxCollider>().enabled = true;
		m_NormalModeButton.SetActiveRecursively(true);
		m_HCModeButton.SetActiveRecursively(true);
		m_ModeSelectBG.SetActiveRecursively(true);

		if(m_bControllerLastMoved) {
			UICamera.selectedObject = m_NormalModeButton;
			UICamera.Highlight(m_NormalModeButton, true);
		}
	}

	/// <summary>
	/// Opens the level select and refreshes the lock state for the current mode. It also clears the
	/// load fade and icon, which LoadLevelButtonClicked raises when a level starts loading.
	/// </summary>
	void PlayGameClicked () {
		m_bOnMainMenu = false;
		m_bOnLevelSelectMenu = true;
		GameObject.Find("ModeSelectCollider").GetComponent<BoxCollider>().enabled = false;
		m_UIMainMenu.SetActiveRecursively(false);
		m_UILevelSelect.SetActiveRecursively(true);
	
		CheckLevelUnlockStatus(m_bHardcoreModeActive);

		GameObject.Find("LevelLoadFade").GetComponent<UISlicedSprite>().alpha = 0.0f;
		GameObject.Find("LevelLoadIcon").GetComponent<UISlicedSprite>().alpha = 0.0f;

		// only do this stuff once, the level select grid becomes persistent after leaving
		if(!m_bPlayButtonHit) {
			m_bPlayButtonHit = true;
			// Hides buttons 10 to 29 so only chapter 1 shows on the first visit.
			for(int i = m_iLevelsInChapter1; i<m_iLevelsInChapter1+m_iLevelsInChapter2+m_iLevelsInChapter3; i++) {
				m_LevelSelectButtons[i].SetActiveRecursively(false);
			}
			UIGrid grid = GameObject.Find("LevelSelectGrid").GetComponent<UIGrid>();
			grid.Reposition();

			m_ChapterBackButton.SetActiveRecursively(false);
			m_ChapterBackButtonXbox.active = false;

			// default to the first level
			if(m_iCurrentSelectScreenPage==1) {
				m_ActiveLevelButton = m_LevelSelectButtons[0].transform.FindChild("LoadLevelButton").gameObject;// default to the first level
			}
			else if(m_iCurrentSelectScreenPage==2) {
				m_ActiveLevelButton = m_LevelSelectButtons[m_iLevelsInChapter1].transform.FindChild("LoadLevelButton").gameObject;// default to the first level
			}
			else if(m_iCurrentSelectScreenPage==3) {
				m_ActiveLevelButton = m_LevelSelectButtons[m_iLevelsInChapter1+m_iLevelsInChapter2].transform.FindChild("LoadLevelButton").gameObject;// default to the first level
			}

			LoadLevelButtonHover(m_ActiveLevelButton, true);
			int index = m_LevelSelectButtons.IndexOf(m_ActiveLevelButton.transform.parent.gameObject);
			GameObject obj = GameObject.Find("UIPanel (Scroll Bar)");
			obj.GetComponent<UIScrollBar>().scrollValue = m_ChapterScrollPosValues[index];
		}
		else {
			// On later visits the stored page is reapplied with the same
			// decrement-then-SwitchChapter(null) pattern used in Start.
			m_iCurrentSelectScreenPage = m_iCurrentSelectScreenPage-1;
			SwitchChapter(null);
		}

	}

	/// <summary>
	/// A null argument moves the page forward, and the two chapter buttons step by their names. Any
	/// other name leaves the page unchanged, and a page outside 1 to 3 matches no branch. Grid,
	/// title and colour changes happen only while the level select is open, but the chapter scenery
	/// is always switched.
	/// </summary>
	void SwitchChapter(GameObject obj) {

		if(obj==null) {
			m_iCurrentSelectScreenPage++;
		}
		else if(obj.name == "ChapterBackButton") {
			m_iCurrentSelectScreenPage--;
		}
		else if(obj.name == "ChapterForwardButton") {
			m_iCurrentSelectScreenPage++;
		}

		if(m_iCurrentSelectScreenPage==1) {

			if(m_bOnLevelSelectMenu) {
				GameObject titleGlow = GameObject.Find("TitleGlowColor");
				titleGlow.GetComponent<UITiledSprite>().color = new Color(186.0f/255.0f, 186.0f/255.0f, 186.0f/255.0f, 211/255.0f);
				GameObject background = GameObject.Find("BackgroundColor");
				background.GetComponent<UITiledSprite>().color = new Color(186.0f/255.0f, 186.0f/255.0f, 186.0f/255.0f, 211/255.0f);
				GameObject title = GameObject.Find("ChapterTitle");
				title.GetComponent<UILabel>().text = "Chapter 1: Rolling Solo";
				GameObject unlockCompletedLabel = GameObject.Find("Label_UnlockLevels");
				unlockCompletedLabel.GetComponent<UILabel>().text = "Learn the basics of the game as well as each marbles' strengths and weaknesses.";

				m_ChapterForwardButton.SetActiveRecursively(true);
				m_ChapterBackButton.SetActiveRecursively(false);

				m_ChapterBackButtonXbox.active = false;
				m_ChapterForwardButtonXbox.active = true;

				for(int i = 0; i < m_LevelSelectButtons.Count; i++) {
					if(i<m_iLevelsInChapter1) {
						m_LevelSelectButtons[i].SetActiveRecursively(true);
					}
					else {
						m_LevelSelectButtons[i].SetActiveRecursively(false);
					}
				}
			}

			// set and activate the correct stuff here for this scene
			m_GreenTiles.SetActiveRecursively(true);
			m_SkyDome.SetActiveRecursively(true);
			m_BrownTiles.SetActiveRecursively(false);
			m_CubeBoxDusk.SetActiveRecursively(false);
			for(int i = 0; i<m_BirdFlocks.Count; i++) {
				m_BirdFlocks[i].SetActiveRecursively(false);
			}
			m_BlueTiles.SetActiveRecursively(false);
			m_CubeBoxSpace.SetActiveRecursively(false);
		}
		else if(m_iCurrentSelectScreenPage==2) {
			// Chapter 2
			if(m_bOnLevelSelectMenu) {
				GameObject titleGlow = GameObject.Find("TitleGlowColor");
				titleGlow.GetComponent<UITiledSprite>().color = new Color(255.0f/255.0f, 156.0f/255.0f, 158.0f/255.0f, 211/255.0f);
				GameObject background = GameObject.Find("BackgroundColor");
				background.GetComponent<UITiledSprite>().color = new Color(255.0f/255.0f, 156.0f/255.0f, 158.0f/255.0f, 211/255.0f);
				GameObject title = GameObject.Find("ChapterTitle");
				title.GetComponent<UILabel>().text = "Chapter 2: Dynamic Duos";
				GameObject unlockCompletedLabel = GameObject.Find("Label_UnlockLevels");
				unlockCompletedLabel.GetComponent<UILabel>().text = "Control two marbles and experience the powers of working together!";

				m_ChapterForwardButton.SetActiveRecursively(true);
				m_ChapterBackButton.SetActiveRecursively(true);

				m_ChapterBackButtonXbox.active = true;
				m_ChapterForwardButtonXbox.active = true;

				for(int i = 0; i < m_LevelSelectButtons.Count; i++) {
					if(i<m_iLevelsInChapter1) {
						m_LevelSelectButtons[i].SetActiveRecursively(false);
					}
					else if(i>=m_iLevelsInChapter1 && i<(m_iLevelsInChapter1+m_iLevelsInChapter2)) {
						m_LevelSelectButtons[i].SetActiveRecursively(true);
					}
					else if(i>=m_iLevelsInChapter1+m_iLevelsInChapter2) { 
						m_LevelSelectButtons[i].SetActiveRecursively(false);
					}
				}
			}

			// set and activate the correct stuff here for this scene
			m_GreenTiles.SetActiveRecursively(false);
			m_SkyDome.SetActiveRecursively(false);
			m_BrownTiles.SetActiveRecursively(true);
			m_CubeBoxDusk.SetActiveRecursively(true);

			// On the first chapter 2 visit, bird objects are collected by tag and left in their
			// current state. Later visits reactivate the cached list.
			if(m_BirdFlocks.Count == 0) {
				GameObject[] allObjects = GameObject.FindGameObjectsWithTag("Bird");
				if(allObjects != null) {
					foreach(GameObject obj2 in allObjects) {
						m_BirdFlocks.Add(obj2);
					}
				}
			}
			else {
				for(int i = 0; i<m_BirdFlocks.Count; i++) {
					m_BirdFlocks[i].SetActiveRecursively(true);
				}
			}

			m_BlueTiles.SetActiveRecursively(false);
			m_CubeBoxSpace.SetActiveRecursively(false);
		}
		else if(m_iCurrentSelectScreenPage==3) {
			// Chapter 3
			if(m_bOnLevelSelectMenu) {
				GameObject titleGlow = GameObject.Find("TitleGlowColor");
				titleGlow.GetComponent<UITiledSprite>().color = new Color(143.0f/255.0f, 161.0f/255.0f, 1.0f, 211/255.0f);
				GameObject background = GameObject.Find("BackgroundColor");
				background.GetComponent<UITiledSprite>().color = new Color(143.0f/255.0f, 161.0f/255.0f, 1.0f, 211/255.0f);
				GameObject title = GameObject.Find("ChapterTitle");
				title.GetComponent<UILabel>().text = "Chapter 3: Together at Last";
				GameObject unlockCompletedLabel = GameObject.Find("Label_UnlockLevels");
				unlockCompletedLabel.GetComponent<UILabel>().text = "You'll need to use teamwork to get all marbles to the end of each level.";

				m_ChapterForwardButton.SetActiveRecursively(false);
				m_ChapterBackButton.SetActiveRecursively(true);

				m_ChapterBackButtonXbox.active = true;
				m_ChapterForwardButtonXbox.active = false;

				for(int i = 0; i < m_LevelSelectButtons.Count; i++) {
					if(i<m_iLevelsInChapter1+m_iLevelsInChapter2) {
						m_LevelSelectButtons[i].SetActiveRecursively(false);
					}
					else {
						m_LevelSelectButtons[i].SetActiveRecursively(true);
					}
				}
			}

			// set and activate the correct stuff here for this scene
			m_GreenTiles.SetActiveRecursively(false);
			m_SkyDome.SetActiveRecursively(false);
			m_BrownTiles.SetActiveRecursively(false);
			m_CubeBoxDusk.SetActiveRecursively(false);
			for(int i = 0; i<m_BirdFlocks.Count; i++) {
				m_BirdFlocks[i].SetActiveRecursively(false);
			}
			m_BlueTiles.SetActiveRecursively(true);
			m_CubeBoxSpace.SetActiveRecursively(true);
		}

		// The grid is repositioned and the scroll reset before the active button is chosen, so the
		// final scroll value comes from the chosen button.
		if(m_bOnLevelSelectMenu) {
			UIGrid grid = GameObject.Find("LevelSelectGrid").GetComponent<UIGrid>();
			grid.Reposition();

			GameObject objScroll = GameObject.Find("UIPanel (Scroll Bar)");
			objScroll.GetComponent<UIScrollBar>().scrollValue = 0.0f;

			// Chapter 1 always selects its first button, because level 1 is always treated as
			// unlocked.
			if(m_iCurrentSelectScreenPage==1) { // that pesky zero-index
				m_ActiveLevelButton = m_LevelSelectButtons[0].transform.FindChild("LoadLevelButton").gameObject;
				LoadLevelButtonHover(m_ActiveLevelButton, true);
			}
			else if(m_iCurrentSelectScreenPage==2) {
				// Selects the first level unlocked in the current mode, starting from the chapter's
				// first button. If none is found, m_ActiveLevelButton keeps its earlier value.
				int i = m_iLevelsInChapter1;
				int iLevelNum = i+1;
				for(int j = i; j<m_LevelSelectButtons.Count; j++) {
					if(PlayerPrefs.GetInt("Level" + iLevelNum + (m_bHardcoreModeActive ? "UnlockedHC" : "Unlocked"))>0) {
						m_ActiveLevelButton = m_LevelSelectButtons[i].transform.FindChild("LoadLevelButton").gameObject;
						LoadLevelButtonHover(m_ActiveLevelButton, true);
						break;
					}
					i++;
					iLevelNum++;
				}
			}
			else if(m_iCurrentSelectScreenPage==3) {
				// Same search as chapter 2, starting from button 20, which is level 21.
				int i = m_iLevelsInChapter1+m_iLevelsInChapter2;
				int iLevelNum = i+1;
				for(int j = i; j<m_LevelSelectButtons.Count; j++) {
					if(PlayerPrefs.GetInt("Level" + iLevelNum + (m_bHardcoreModeActive ? "UnlockedHC" : "Unlocked"))>0) {
						m_ActiveLevelButton = m_LevelSelectButtons[i].transform.FindChild("LoadLevelButton").gameObject;
						LoadLevelButtonHover(m_ActiveLevelButton, true);
						break;
					}
					i++;
					iLevelNum++;
				}
			}
			// This reads m_ActiveLevelButton even when the search found nothing in this chapter.
			// The scroll value then comes from the previously active button.
			int index = m_LevelSelectButtons.IndexOf(m_ActiveLevelButton.transform.parent.gameObject);
			GameObject obj2 = GameObject.Find("UIPanel (Scroll Bar)");
			obj2.GetComponent<UIScrollBar>().scrollValue = m_ChapterScrollPosValues[index];
		}

	}

	/// <summary>
	/// obj is a button's LoadLevelButton child, so its parent's name carries the level number. The
	/// load collider and fade are raised before the asynchronous load, and Update spins the load
	/// icon once its alpha reaches 1.
	/// </summary>
	void LoadLevelButtonClicked (GameObject obj) {

		GameObject.Find("LoadCollider").GetComponent<BoxCollider>().enabled = true;

		int nLevel = int.Parse(obj.transform.parent.name.Substring(11));
		
		GameObject.Find("LevelLoadFade").GetComponent<UISlicedSprite>().alpha = 0.63f;
		GameObject.Find("LevelLoadIcon").GetComponent<UISlicedSprite>().alpha = 1.0f;
		Application.LoadLevelAsync(nLevel);
	}

	/// <summary>
	/// On enter, every button is first reset: LoadLevelButton scale back to (1,4,1), glow alpha 0
	/// and white outline on. The hovered button then drops its white outline, stores its glow for
	/// Update to fade in, and becomes both the active level and the UI selection. On exit, its
	/// outline returns, the glow is cleared and the selection is dropped.
	/// </summary>
	void LoadLevelButtonHover(GameObject obj, bool bEntered) {
		if(bEntered) {
			foreach(GameObject item in m_LevelSelectButtons) { // set all the others to black first
				item.transform.FindChild("LoadLevelButton").transform.localScale = new Vector3(1, 4, 1);
				item.transform.FindChild("LevelButtonGlow").GetComponent<UISlicedSprite>().alpha = 0.0f;
				item.transform.FindChild("LevelButtonGlowWhite").GetComponent<UISlicedSprite>().enabled = true;;
			}

			m_CurrentGlow = obj.transform.parent.Find("LevelButtonGlow").GetComponent<UISlicedSprite>();
			obj.transform.parent.Find("LevelButtonGlowWhite").GetComponent<UISlicedSprite>().enabled = false;
			m_ActiveLevelButton = obj;
			UICamera.selectedObject = m_ActiveLevelButton;
		}
		else {
			obj.transform.parent.Find("LevelButtonGlowWhite").GetComponent<UISlicedSprite>().enabled = true;
			if(m_CurrentGlow!=null) {
				m_CurrentGlow.alpha = 0.0f;
			}
			m_CurrentGlow = null;
			UICamera.selectedObject = null;
		}
	}

	/// <summary>
	/// Returns to the main menu and hides the mode choice widgets, so they are closed on return.
	/// </summary>
	void LeaveLevelSelect() {
		m_bOnMainMenu = true;
		m_bOnLevelSelectMenu = false;

		m_UIMainMenu.SetActiveRecursively(true);
		m_UILevelSelect.SetActiveRecursively(false);
		
		m_NormalModeButton.SetActiveRecursively(false);
		m_HCModeButton.SetActiveRecursively(false);
		m_ModeSelectBG.SetActiveRecursively(false);

		if(isLoggedIn) {
			m_UserBeforeMenu.SetActiveRecursively(false);
		}
		else {
			m_UserBeforeMenu.SetActiveRecursively(true);
		}

		UICamera.selectedObject = GameObject.Find("PlayButton");
	}

	/// <summary>
	/// Every options control is resynced from the live state, so changes that were never applied
	/// are shown as reverted. The current resolution index is found from the screen size and
	/// remembered as the going-in index. The audio tab is then opened.
	/// </summary>
	void OptionsButtonClicked () {

		m_bOnMainMenu = false;
		m_bOnOptionsMenu = true;

		m_UIMainMenu.SetActiveRecursively(false);
		m_UIOptionsMenu.SetActiveRecursively(true);
		m_UICreditsMenu.SetActiveRecursively(false);

		if(m_bHoldMouseForCameraMove) {
			GameObject.Find("HoldMouseCheckBox").GetComponent<UICheckbox>().isChecked = true;
		}
		else {
			GameObject.Find("HoldMouseCheckBox").GetComponent<UICheckbox>().isChecked = false;
		}

		if(m_bInvertCamVertical) {
			GameObject.Find("InvertVertCheckBox").GetComponent<UICheckbox>().isChecked = true;
		}
		else {
			GameObject.Find("InvertVertCheckBox").GetComponent<UICheckbox>().isChecked = false;
		}

		if(m_bInvertCamHorizontal) {
			GameObject.Find("InvertHorCheckBox").GetComponent<UICheckbox>().isChecked = true;
		}
		else {
			GameObject.Find("InvertHorCheckBox").GetComponent<UICheckbox>().isChecked = false;
		}

		m_CurrentResolution = Screen.currentResolution;
		m_CurrentResolution.width = Screen.width;
		m_CurrentResolution.height = Screen.height;

		// If the screen size is not among the reported modes, the index keeps its previous value
		// and the label shows that entry instead.
		for(int i = 0; i<m_ResolutionsUserHas.Count; i++) {
			if(m_ResolutionsUserHas[i].width==m_CurrentResolution.width) {
				if(m_ResolutionsUserHas[i].height == m_CurrentResolution.height) {
					m_iCurrentResolutionIndex = i;
					break;
				}
			}
		}
		m_iResolutionIndexGoingIn = m_iCurrentResolutionIndex;
		GameObject.Find("ResolutionLabel").GetComponent<UILabel>().text = m_ResolutionsUserHas[m_iCurrentResolutionIndex].width + "x" + m_ResolutionsUserHas[m_iCurrentResolutionIndex].height;

		if(Screen.fullScreen) {
			GameObject.Find("FullscreenCheckBox").GetComponent<UICheckbox>().isChecked = true;
		}
		else {
			GameObject.Find("FullscreenCheckBox").GetComponent<UICheckbox>().isChecked = false;
		}

		// Only vsync counts of 0 and 1 are mapped, so any other count leaves the checkbox as it
		// was.
		if(QualitySettings.vSyncCount==0) {
			GameObject.Find("VsyncCheckBox").GetComponent<UICheckbox>().isChecked = false;
		}
		else if(QualitySettings.vSyncCount==1) {
			GameObject.Find("VsyncCheckBox").GetComponent<UICheckbox>().isChecked = true;
		}

		GameObject.Find("AAQualityLabel").GetComponent<UILabel>().text = QualitySettings.antiAliasing + "x MSAA";

		m_AudioTabButton.GetComponentInChildren<UISlicedSprite>().color = Color.white;
		m_VideoTabButton.GetComponentInChildren<UISlicedSprite>().color = Color.white;
		m_ControlsTabButton.GetComponentInChildren<UISlicedSprite>().color = Color.white;

		ChangeOptionsTab(m_AudioTabButton);
	}

	/// <summary>
	/// Changes are read back from the labels rather than the indices: "1280x720" is split at the
	/// 'x', and the anti-aliasing level is the first character of "4x MSAA". This works because the
	/// cycle only offers 2, 4 and 8. The resolution is re-set only when the size or the fullscreen
	/// state differs. All values are then saved.
	/// </summary>
	void ApplyVideoChanges() {
		// Commits the selected resolution as the going-in index, so LeaveOptionsMenu no longer
		// reverts it.
		m_iResolutionIndexGoingIn = m_iCurrentResolutionIndex;
		int nWidth = Screen.width;
		int nHeight= Screen.height;
		bool bChanged = false;
		
		string resolutionCheck = GameObject.Find("ResolutionLabel").GetComponentInChildren<UILabel>().text;
		int nGivenWidth = int.Parse(resolutionCheck.Substring(0, resolutionCheck.IndexOf('x')));
		int nGivenHeight = int.Parse(resolutionCheck.Substring(resolutionCheck.IndexOf('x')+1));
		
		if(nGivenWidth != nWidth || nGivenHeight != nHeight) {
			bChanged = true;
		}
		
		string aaCheck = GameObject.Find("AAQualityLabel").GetComponentInChildren<UILabel>().text;
		int nGivenAALevel = int.Parse(aaCheck.Substring(0, 1));
		
		UICheckbox vsyncVal = GameObject.Find("VsyncCheckBox").GetComponent<UICheckbox>();
		if(QualitySettings.vSyncCount == 0 && vsyncVal.isChecked) {
			QualitySettings.vSyncCount = 1;
		}
		else if(QualitySettings.vSyncCount == 1 && !vsyncVal.isChecked) {
			QualitySettings.vSyncCount = 0;
		}
		
		UICheckbox fullscreenVal = GameObject.Find("FullscreenCheckBox").GetComponent<UICheckbox>();
		if((!Screen.fullScreen && fullscreenVal.isChecked) ||(Screen.fullScreen && !fullscreenVal.isChecked)||bChanged) {
			Screen.SetResolution(nGivenWidth, nGivenHeight, fullscreenVal.isChecked);
		}
		
		if(QualitySettings.antiAliasing != nGivenAALevel) {
			QualitySettings.antiAliasing = nGivenAALevel;
		}
		
		PlayerPrefs.SetInt("ScreenWidth", nGivenWidth);
		PlayerPrefs.SetInt("ScreenHeight", nGivenHeight);
		PlayerPrefs.SetInt("AAQuality", nGivenAALevel);
		
		if(fullscreenVal.isChecked) {
			PlayerPrefs.SetInt("FullScreen", 1);
		}
		else {
			PlayerPrefs.SetInt("FullScreen", 0);
		}
		
		if(vsyncVal.isChecked) {
			PlayerPrefs.SetInt("Vsync", 1);
		}
		else {
			PlayerPrefs.SetInt("Vsync", 0);
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Steps through the reported modes with wraparound. Forward from the last entry goes to 0, and
	/// back from 0 goes to Count-1.
	/// </summary>
	void ChangeResolutionText(GameObject obj) {

		// forward button
		if(obj.name == "ResolutionForwardButton") {
			m_iCurrentResolutionIndex = m_iCurrentResolutionIndex+1;
			if(m_iCurrentResolutionIndex>m_ResolutionsUserHas.Count-1) {
				m_iCurrentResolutionIndex = 0;
			}
		}
		// backward button
		else if(obj.name == "ResolutionBackButton") {
			m_iCurrentResolutionIndex = m_iCurrentResolutionIndex-1;
			if(m_iCurrentResolutionIndex<0) {
				m_iCurrentResolutionIndex = m_ResolutionsUserHas.Count-1;
			}
		}

		GameObject.Find("ResolutionLabel").GetComponent<UILabel>().text = m_ResolutionsUserHas[m_iCurrentResolutionIndex].width + "x" + m_ResolutionsUserHas[m_iCurrentResolutionIndex].height;
	}

	/// <summary>
	/// Cycles the label forward 2→4→8→2 and backward 2→8→4→2. Any other leading digit, such as the
	/// 0 shown when anti-aliasing is off, is written back unchanged.
	/// </summary>
	void ChangeAAQualityText(GameObject obj) {

		// forward button
		if(obj.name == "AAQualityForwardButton") {
			int nVal = int.Parse(GameObject.Find("AAQualityLabel").GetComponent<UILabel>().text.Substring(0,1));
			if(nVal == 2) {
				nVal = 4;
			}
			else if(nVal == 4) {
				nVal = 8;
			}
			else if(nVal == 8) {
				nVal = 2;
			}
			
			GameObject.Find("AAQualityLabel").GetComponent<UILabel>().text = nVal + "x MSAA";
		}
		// backward button
		else if(obj.name == "AAQualityBackButton") {
			int nVal = int.Parse(GameObject.Find("AAQualityLabel").GetComponent<UILabel>().text.Substring(0,1));
			if(nVal == 2) {
				nVal = 8;
			}
			else if(nVal == 4) {
				nVal = 2;
			}
			else if(nVal == 8) {
				nVal = 4;
			}
			
			GameObject.Find("AAQualityLabel").GetComponent<UILabel>().text = nVal + "x MSAA";
		}
	}

	/// <summary>
	/// Each camera checkbox handler writes both the PlayerPrefs key and the static flag. The key
	/// reaches disk on the next PlayerPrefs.Save, for example when leaving options.
	/// </summary>
	void HoldMouseClicked (GameObject obj) {
		if(!obj.GetComponent<UICheckbox>().isChecked) {
			PlayerPrefs.SetInt("HoldMouseCam", 0);
			m_bHoldMouseForCameraMove = false;
		}
		else {
			PlayerPrefs.SetInt("HoldMouseCam", 1);
			m_bHoldMouseForCameraMove = true;
		}
	}

	void InvertVertClicked (GameObject obj) {
		if(!obj.GetComponent<UICheckbox>().isChecked) {
			PlayerPrefs.SetInt("InvertCamVert", 0);
			m_bInvertCamVertical = false;
		}
		else {
			PlayerPrefs.SetInt("InvertCamVert", 1);
			m_bInvertCamVertical = true;
		}
	}

	void InvertHorClicked (GameObject obj) {
		if(!obj.GetComponent<UICheckbox>().isChecked) {
			PlayerPrefs.SetInt("InvertCamHor", 0);
			m_bInvertCamHorizontal = false;
		}
		else {
			PlayerPrefs.SetInt("InvertCamHor", 1);
			m_bInvertCamHorizontal = true;
		}
	}

	/// <summary>
	/// Disables the collider of the tab just chosen so it cannot be clicked again. It re-enables
	/// the other two tabs, swaps the sprites and shows only the matching element group. An unknown
	/// name changes only the clicked tab.
	/// </summary>
	void ChangeOptionsTab(GameObject obj) {

		string sTemp = obj.name;
		obj.GetComponent<BoxCollider>().enabled = false;
		obj.GetComponentInChildren<UISlicedSprite>().spriteName = "Selected_Tab";
		
		if(sTemp=="AudioTabButton") {
			m_VideoTabButton.GetComponentInChildren<UISlicedSprite>().spriteName = "Un-Selected_Tab";
			m_ControlsTabButton.GetComponentInChildren<UISlicedSprite>().spriteName = "Un-Selected_Tab";

			m_VideoTabButton.GetComponent<BoxCollider>().enabled = true;
			m_ControlsTabButton.GetComponent<BoxCollider>().enabled = true;

			m_AudioElements.SetActiveRecursively(true);
			m_VideoElements.SetActiveRecursively(false);
			m_ControlsElements.SetActiveRecursively(false);
		}
		else if(sTemp=="VideoTabButton") {
			m_AudioTabButton.GetComponentInChildren<UISlicedSprite>().spriteName = "Un-Selected_Tab";
			m_ControlsTabButton.GetComponentInChildren<UISlicedSprite>().spriteName = "Un-Selected_Tab";

			m_AudioTabButton.GetComponent<BoxCollider>().enabled = true;
			m_ControlsTabButton.GetComponent<BoxCollider>().enabled = true;

			m_AudioElements.SetActiveRecursively(false);
			m_VideoElements.SetActiveRecursively(true);
			m_ControlsElements.SetActiveRecursively(false);
		}
		else if(sTemp=="ControlsTabButton") {
			m_VideoTabButton.GetComponentInChildren<UISlicedSprite>().spriteName = "Un-Selected_Tab";
			m_AudioTabButton.GetComponentInChildren<UISlicedSprite>().spriteName = "Un-Selected_Tab";

			m_AudioTabButton.GetComponent<BoxCollider>().enabled = true;
			m_VideoTabButton.GetComponent<BoxCollider>().enabled = true;

			m_AudioElements.SetActiveRecursively(false);
			m_VideoElements.SetActiveRecursively(false);
			m_ControlsElements.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// Reverts the resolution index if a new one was browsed but not applied. It also saves
	/// PlayerPrefs, which persists slider and checkbox changes made on the options screen.
	/// </summary>
	void LeaveOptionsMenu() {

		if(m_iCurrentResolutionIndex != m_iResolutionIndexGoingIn) {
			m_iCurrentResolutionIndex = m_iResolutionIndexGoingIn;
		}

		m_bOnMainMenu = true;
		m_bOnOptionsMenu = false;

		m_UIMainMenu.SetActiveRecursively(true);
		m_UIOptionsMenu.SetActiveRecursively(false);

		m_NormalModeButton.SetActiveRecursively(false);
		m_HCModeButton.SetActiveRecursively(false);
		m_ModeSelectBG.SetActiveRecursively(false);
		m_HCModeDetails.SetActiveRecursively(false);

		UICamera.selectedObject = m_OptionsButton;

		if(isLoggedIn) {
			m_UserBeforeMenu.SetActiveRecursively(false);
		}
		else {
			m_UserBeforeMenu.SetActiveRecursively(true);
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Opens the skin viewer and starts the camera fly-in. In the full version it first rechecks
	/// which skins have been earned.
	/// </summary>
	void MarbleSkinsClicked () {
		m_UIMainMenu.SetActiveRecursively(false);
		m_UISkinsMenu.SetActiveRecursively(true);

		m_SkinDetails.SetActiveRecursively(false);

		m_bCameraFlyForward = true;
		m_bCameraFlyBack = false;

		m_bOnMainMenu = false;
		m_bOnMarbleSkinMenu = true;

		// see if we unlocked any new skins
		if(!g_bIsDemoVersion) {
			CheckSkinUnlockStatus();
		}
		
	}

	/// <summary>
	/// A marble whose material name contains "BlackTransparent" is switched back to its saved skin.
	/// The check is a substring search rather than an exact match. Highlights and camera flags are
	/// reset so the camera flies back to its start position.
	/// </summary>
	void LeaveMarbleSkinsMenu() {
		m_UIMainMenu.SetActiveRecursively(true);
		m_UISkinsMenu.SetActiveRecursively(false);
		
		m_NormalModeButton.SetActiveRecursively(false);
		m_HCModeButton.SetActiveRecursively(false);
		m_ModeSelectBG.SetActiveRecursively(false);
		m_HCModeDetails.SetActiveRecursively(false);

		if(isLoggedIn) {
			m_UserBeforeMenu.SetActiveRecursively(false);
		}
		else {
			m_UserBeforeMenu.SetActiveRecursively(true);
		}
		
		// need to reset the current skin if not purchased
		if(m_RubberMarble.renderer.material.name.IndexOf("BlackTransparent") != -1) {
			m_iRubberSkinIndex = PlayerPrefs.GetInt("RubberSkinIndex");
			m_RubberMarble.renderer.material = m_RubberMaterials[m_iRubberSkinIndex];
		}
		if(m_PaperMarble.renderer.material.name.IndexOf("BlackTransparent") != -1) {
			m_iPaperSkinIndex = PlayerPrefs.GetInt("PaperSkinIndex");
			m_PaperMarble.renderer.material = m_PaperMaterials[m_iPaperSkinIndex];
		}
		if(m_MetalMarble.renderer.material.name.IndexOf("BlackTransparent") != -1) {
			m_iMetalSkinIndex = PlayerPrefs.GetInt("MetalSkinIndex");
			m_MetalMarble.renderer.material = m_MetalMaterials[m_iMetalSkinIndex];
		}
		
		m_MetalGlowScript.hilite = false;
		m_PaperGlowScript.hilite = false;
		m_RubberGlowScript.hilite = false;
		
		m_bMetalHighlighted = false;
		m_bPaperHighlighted = false;
		m_bRubberHighlighted = false;
		
		m_bCameraFlyForward = false;
		m_bCameraFlyBack = true;

		m_bOnMainMenu = true;
		m_bOnMarbleSkinMenu = false;

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Like the other slider handlers, this ignores calls outside the options screen. It stores the
	/// new value only when it differs from the old one by more than Mathf.Approximately's
	/// tolerance, and applies it to the ambient light using the formula from Start.
	/// </summary>
	void BrightnessSliderChanged () {
		if(!m_bOnOptionsMenu) {
			return;
		}
		
		UISlider brightnessSlider = GameObject.Find("BrightnessSlider").GetComponent<UISlider>();

		float fOldVal = m_fCurrentBrightness;
		m_fCurrentBrightness = brightnessSlider.sliderValue;

		if(!Mathf.Approximately(m_fCurrentBrightness, fOldVal)) {
			PlayerPrefs.SetFloat("Brightness", m_fCurrentBrightness);
			float fAmbientColor = m_fCurrentBrightness*100.0f/255.0f;	
			RenderSettings.ambientLight = new Color(fAmbientColor, fAmbientColor, fAmbientColor, 1);
		}
	}

	/// <summary>
	/// Stores the in-game music volume; nothing in this scene plays with it.
	/// </summary>
	void MusicVolumeSliderChanged () {
		if(!m_bOnOptionsMenu) {
			return;
		}
		
		UISlider soundSlider = GameObject.Find("MusicVolumeSlider").GetComponent<UISlider>();

		float fOldVal = m_fGlobalMusicVolume;
		
		float fVolume = soundSlider.sliderValue;
		m_fGlobalMusicVolume = fVolume;

		if(!Mathf.Approximately(m_fGlobalMusicVolume, fOldVal)) {
			PlayerPrefs.SetFloat("MusicVolume", fVolume);
		}
	}

	/// <summary>
	/// The only volume change applied immediately here, because the menu song is playing. It scales
	/// the original song volume saved in Start.
	/// </summary>
	void MenuMusicVolumeSliderChanged () {
		if(!m_bOnOptionsMenu) {
			return;
		}
			
		UISlider soundSlider = GameObject.Find("MenuMusicVolumeSlider").GetComponent<UISlider>();

		float fOldVal = m_fGlobalMenuMusicVolume;
		
		float fVolume = soundSlider.sliderValue;
		m_fGlobalMenuMusicVolume = fVolume;

		if(!Mathf.Approximately(m_fGlobalMenuMusicVolume, fOldVal)) {
			PlayerPrefs.SetFloat("MenuMusicVolume", fVolume);	
			m_MenuSong.volume = m_fOriginalSongVolume*m_fGlobalMenuMusicVolume;
		}
	}

	/// <summary>
	/// Stores the in-game effects volume, kept as a separate key from the menu effects volume.
	/// </summary>
	void SoundVolumeSliderChanged () {
		if(!m_bOnOptionsMenu) {
			return;
		}
		
		UISlider soundSlider = GameObject.Find("SoundVolumeSlider").GetComponent<UISlider>();

		float fOldVal = m_fGlobalEffectsVolume;
		
		float fVolume = soundSlider.sliderValue;
		m_fGlobalEffectsVolume = fVolume;

		if(!Mathf.Approximately(m_fGlobalEffectsVolume, fOldVal)) {
			PlayerPrefs.SetFloat("EffectsVolume", fVolume);
		}
	}

	/// <summary>
	/// The menu effects volume also scales the chapter change sound played from the bumpers in
	/// Update.
	/// </summary>
	void MenuSoundVolumeSliderChanged () {
		if(!m_bOnOptionsMenu) {
			return;
		}
		
		UISlider soundSlider = GameObject.Find("MenuSoundVolumeSlider").GetComponent<UISlider>();

		float fOldVal = m_fGlobalMenuEffectsVolume;
		
		float fVolume = soundSlider.sliderValue;
		m_fGlobalMenuEffectsVolume = fVolume;

		if(!Mathf.Approximately(m_fGlobalMenuEffectsVolume, fOldVal)) {
			PlayerPrefs.SetFloat("MenuEffectsVolume", fVolume);
		}
	}
	
	/// <summary>
	/// The camera sensitivities share the volume handlers' pattern and write the CameraSensX and
	/// CameraSensY keys read in Start.
	/// </summary>
	void HorSensSliderChanged () {
		if(!m_bOnOptionsMenu) {
			return;
		}
		
		UISlider soundSlider = GameObject.Find("HorSensSlider").GetComponent<UISlider>();
		
		float fOldVal = m_fCameraXSensitivity;
		
		float fVolume = soundSlider.sliderValue;
		m_fCameraXSensitivity = fVolume;
		
		if(!Mathf.Approximately(m_fCameraXSensitivity, fOldVal)) {
			PlayerPrefs.SetFloat("CameraSensX", fVolume);
		}
	}
	
	void VertSensSliderChanged () {
		if(!m_bOnOptionsMenu) {
			return;
		}
		
		UISlider soundSlider = GameObject.Find("VertSensSlider").GetComponent<UISlider>();
		
		float fOldVal = m_fCameraYSensitivity;
		
		float fVolume = soundSlider.sliderValue;
		m_fCameraYSensitivity = fVolume;
		
		if(!Mathf.Approximately(m_fCameraYSensitivity, fOldVal)) {
			PlayerPrefs.SetFloat("CameraSensY", fVolume);
		}
	}

	// Update is called once per frame
	void Update () {

		// Dividing deltaTime by Time.timeScale undoes time scaling, so the splash and the fades
		// below run at real-time speed.
		if(!shownSplashScreen && SplashTimer>0) {
			SplashTimer -= (Time.deltaTime)/Time.timeScale;
		}

		// After the timer expires, IntroBG fades at 1 alpha per second and the other intro sprites
		// at 2 per second. When IntroBG reaches 0, the splash is replaced by the main menu, the
		// song starts and the Play button is selected.
		if(SplashTimer<0 && !shownSplashScreen) {
			if(m_IntroBG.GetComponent<UISlicedSprite>().alpha>0) {
				m_IntroBG.GetComponent<UISlicedSprite>().alpha -= (Time.deltaTime)/Time.timeScale;
			}
			else {
				shownSplashScreen = true;
				m_UISplashScreen.SetActiveRecursively(false);
				m_UIMainMenu.SetActiveRecursively(true);
				m_NormalModeButton.SetActiveRecursively(false);
				m_HCModeButton.SetActiveRecursively(false);
				m_ModeSelectBG.SetActiveRecursively(false);

				m_MenuSong.Play();
				if(isLoggedIn) {
					m_UserBeforeMenu.SetActiveRecursively(false);
				}
				else {
					m_UserBeforeMenu.SetActiveRecursively(true);
				}
				UICamera.selectedObject = m_OptionsButton;
				UICamera.selectedObject = m_PlayButton;
			}

			if(m_IntroBinary.GetComponent<UISlicedSprite>().alpha>0) {
				m_IntroBinary.GetComponent<UISlicedSprite>().alpha -= ((Time.deltaTime)/Time.timeScale)*2;
			}		
			if(m_IntroTakeover.GetComponent<UISlicedSprite>().alpha>0) {
				m_IntroTakeover.GetComponent<UISlicedSprite>().alpha -= ((Time.deltaTime)/Time.timeScale)*2;
			}		
			if(m_IntroBEffect.GetComponent<UISlicedSprite>().alpha>0) {
				m_IntroBEffect.GetComponent<UISlicedSprite>().alpha -= ((Time.deltaTime)/Time.timeScale)*2;
			}		
			if(m_IntroTEffect.GetComponent<UISlicedSprite>().alpha>0) {
				m_IntroTEffect.GetComponent<UISlicedSprite>().alpha -= ((Time.deltaTime)/Time.timeScale)*2;
			}		
			if(m_Intro1.GetComponent<UISlicedSprite>().alpha>0) {
				m_Intro1.GetComponent<UISlicedSprite>().alpha -= ((Time.deltaTime)/Time.timeScale)*2;
			}
			if(m_Intro0.GetComponent<UISlicedSprite>().alpha>0) {
				m_Intro0.GetComponent<UISlicedSprite>().alpha -= ((Time.deltaTime)/Time.timeScale)*2;
			}
		}

		// The hardcore description panel is shown only while the hardcore button holds the UI
		// selection.
		if(UICamera.selectedObject) {
			if(UICamera.selectedObject == m_HCModeButton) {
				m_HCModeDetails.SetActiveRecursively(true);
			}
			else {
				m_HCModeDetails.SetActiveRecursively(false);
			}
		}
		// if you hit the escape key, go back to the main menu
		if(m_bOnOptionsMenu && (Input.GetButtonDown("MenuGoBack"))) {
			LeaveOptionsMenu();
		}

		if(m_bOnMarbleSkinMenu) {
			if((Input.GetKeyDown(KeyCode.Escape))||(Input.GetButtonDown("MenuGoBack"))) {
				LeaveMarbleSkinsMenu();
			}
		}

		// Spins the load icon at 80 degrees per second of real time once LoadLevelButtonClicked
		// has shown it. This is skipped when time is paused.
		if(m_LoadLevelIcon.GetComponent<UISlicedSprite>().alpha>=1.0f && Time.timeScale!=0.0f) {
			m_LoadLevelIcon.transform.Rotate(0,0,(Time.deltaTime)/Time.timeScale*-80.0f);
		}

		if(m_bOnLevelSelectMenu && (Input.GetButtonDown("MenuGoBack"))) {
			LeaveLevelSelect();
		}

		// The bumpers switch chapters only within 1 to 3, playing the change sound at 0.7 times
		// the menu effects volume.
		if(m_bOnLevelSelectMenu && Input.GetButtonDown("XboxRightBumper") && m_iCurrentSelectScreenPage!=3) {
			m_ChapterChangeSound.volume = 0.7f*m_fGlobalMenuEffectsVolume;
			m_ChapterChangeSound.Play();
			SwitchChapter(GameObject.Find("ChapterForwardButton"));
		}
		
		if(m_bOnLevelSelectMenu && Input.GetButtonDown("XboxLeftBumper") && m_iCurrentSelectScreenPage!=1) {
			m_ChapterChangeSound.volume = 0.7f*m_fGlobalMenuEffectsVolume;
			m_ChapterChangeSound.Play();
			SwitchChapter(GameObject.Find("ChapterBackButton"));
		}

		// Stick movement on the main menu re-selects Play when the gamepad was not already in use.
		// The blocks below keep focus on Play, or on a mode button while mode selection is
		// visible.
		if(m_bOnMainMenu) {
			if(Input.GetAxis("Xbox_LeftStick_Vert")!=0.0f || Input.GetAxis("Xbox_LeftStick_Hor")!=0.0f) {
				if(!m_bControllerLastMoved && !m_NormalModeButton.active) {
					UICamera.selectedObject = m_PlayButton;
					UICamera.Highlight(m_PlayButton, true);
				}
			}
		}

		if(m_bOnMainMenu && m_bControllerLastMoved && !m_NormalModeButton.active && UICamera.mHighlighted.Count == 0) {
			UICamera.selectedObject = m_PlayButton;
			UICamera.Highlight(m_PlayButton, true);
		}

		if(m_bOnMainMenu && m_bControllerLastMoved && m_NormalModeButton.active && UICamera.selectedObject != m_NormalModeButton && UICamera.selectedObject != m_HCModeButton) {
			UICamera.selectedObject = m_NormalModeButton;
			UICamera.Highlight(m_NormalModeButton, true);
		}
			
		if(m_bOnLevelSelectMenu) {
			if(Input.GetAxis("Xbox_LeftStick_Vert")!=0.0f || Input.GetAxis("Xbox_LeftStick_Hor")!=0.0f) {
				if(!m_bControllerLastMoved) {
					UICamera.selectedObject = m_ActiveLevelButton;
				}
			}
		}
		
		if(m_bOnLevelSelectMenu) {
			if(m_bControllerLastMoved || Input.GetButtonDown("MenuItemSelect")) {
				UICamera.selectedObject = m_ActiveLevelButton;
			}
		}

		// The mouse check runs before the controller check, so in a frame with both kinds of input
		// the controller flag ends up set.
		if(Input.GetAxis("Mouse X")!=0.0f || Input.GetAxis("Mouse Y")!=0.0f) {
			m_bMouseLastMoved = true;
			m_bControllerLastMoved = false;
		}

		if(Input.GetAxis("Xbox_LeftStick_Vert")!=0.0f || Input.GetAxis("Xbox_LeftStick_Hor")!=0.0f || Input.GetButtonDown("MenuItemSelect")) {
			m_bControllerLastMoved = true;
			m_bMouseLastMoved = false;
		}

		if(m_bOnLevelSelectMenu && Input.GetAxis("Xbox_LeftStick_Hor")>0.75f) {
			if(bCanGoForward) {
				bCanGoForward = false;

				// Searches forward from the next button for a level unlocked in the current mode.
				// Reaching the end of the list leaves index equal to Count.
				int index = m_LevelSelectButtons.IndexOf(m_ActiveLevelButton.transform.parent.gameObject) + 1;
				int iLevelNum = index+1;
				for(int j = index; j<m_LevelSelectButtons.Count; j++) {
					if(PlayerPrefs.GetInt("Level" + iLevelNum + (m_bHardcoreModeActive ? "UnlockedHC" : "Unlocked"))>0) {
						break;
					}
					index++;
					iLevelNum++;
				}

				// Stick navigation never crosses a chapter boundary; the bumpers do that. For
				// example, on page 1 with button 9 active, the search yields index 10, which is
				// not below 10, so nothing moves.
				if(index<m_LevelSelectButtons.Count) {
					// only let it go forward one chapter at a time
					if(m_iCurrentSelectScreenPage==1 && index<m_iLevelsInChapter1 || 
					   (m_iCurrentSelectScreenPage==2 && index<(m_iLevelsInChapter1+m_iLevelsInChapter2) ||
					  (m_iCurrentSelectScreenPage==3 && index<m_LevelSelectButtons.Count))) {
						LoadLevelButtonHover(m_LevelSelectButtons[index].transform.FindChild("LoadLevelButton").gameObject, true);
						UICamera.selectedObject = m_ActiveLevelButton;

						float fPos = 0;
						GameObject obj = GameObject.Find("UIPanel (Scroll Bar)");
						fPos = obj.GetComponent<UIScrollBar>().scrollValue = m_ChapterScrollPosValues[index];
					}

				}
			}
		}
		else if(m_bOnLevelSelectMenu && Input.GetAxis("Xbox_LeftStick_Hor")<-0.75f) {
			if(bCanGoBack) {
				bCanGoBack = false;

				// The backward search stops with j > 0, so button 0 is accepted without a lock
				// check once reached. An active index of 0 gives -1, and nothing happens. Page 1
				// accepts any index of 0 or more, while pages 2 and 3 require the target to stay
				// inside their own chapter.
				int index = m_LevelSelectButtons.IndexOf(m_ActiveLevelButton.transform.parent.gameObject) - 1;
				int iLevelNum = index+1;
				for(int j = index; j>0; j--) {
					if(PlayerPrefs.GetInt("Level" + iLevelNum + (m_bHardcoreModeActive ? "UnlockedHC" : "Unlocked"))>0) {
						break;
					}
					index--;
					iLevelNum--;
				}

				if(index>=0) {
					if(m_iCurrentSelectScreenPage==1 || 
					   (m_iCurrentSelectScreenPage==2 && index>=m_iLevelsInChapter1) ||
					  (m_iCurrentSelectScreenPage==3 && index>=m_iLevelsInChapter1+m_iLevelsInChapter2)) {
						
						LoadLevelButtonHover(m_LevelSelectButtons[index].transform.FindChild("LoadLevelButton").gameObject, true);
						UICamera.selectedObject = m_ActiveLevelButton;

						float fPos = 0;
						GameObject obj = GameObject.Find("UIPanel (Scroll Bar)");
						fPos = obj.GetComponent<UIScrollBar>().scrollValue = m_ChapterScrollPosValues[index];
					}

				}
			}
		}

		// Covers the case where chapter 2 became active before its bird objects could be found.
		if(m_bOnLevelSelectMenu && m_iCurrentSelectScreenPage==2 && m_BirdFlocks.Count==0) {
			// good crap, find these things dynamically since their position might be randomized in the scene
			GameObject[] allObjects = GameObject.FindGameObjectsWithTag("Bird");
			if(allObjects != null) {
				foreach(GameObject obj in allObjects) {
					m_BirdFlocks.Add(obj);
				}
			}
		}

		// fade in the selection
		if(m_CurrentGlow!=null) {
			// A glow rate of 5 alpha per second reaches full glow in about 0.2 real seconds.
			m_CurrentGlow.alpha += ((Time.deltaTime)/Time.timeScale)*5;
			if(m_CurrentGlow.alpha>1) {
				m_CurrentGlow.alpha = 1.0f;
			}
		}

		if(m_bOnMarbleSkinMenu) {
			// The metal and rubber marbles turn at 50 degrees per second and paper turns the
			// opposite way.
			m_MetalMarble.transform.Rotate(0,(Time.deltaTime)/Time.timeScale*50,0);
			m_PaperMarble.transform.Rotate(0,(Time.deltaTime)/Time.timeScale*-50,0);
			m_RubberMarble.transform.Rotate(0,(Time.deltaTime)/Time.timeScale*50,0);
		}

		// One-shot: the first frame on the level select that finds a nonzero scroll value forces
		// it to 0. For the rest of this instance's life the check is skipped.
		if(!bScrollBarSet && m_bOnLevelSelectMenu) {
			GameObject obj = GameObject.Find("UIPanel (Scroll Bar)");
			if(obj) {
				UIScrollBar script = obj.GetComponent<UIScrollBar>();
				if(script.scrollValue!=0) {
					bScrollBarSet = true;
					script.scrollValue = 0;
				}
			}
		}

		if(m_bCameraFlyForward) {
			// The lerp factor deltaTime×10 closes a fixed fraction of the remaining distance each
			// frame, about one sixth at 60 fps. The camera therefore eases in without ever exactly
			// arriving.
			transform.position = Vector3.Lerp(transform.position, m_CameraFlyToPos, (Time.deltaTime)*10);
		}

		if(m_bCameraFlyBack) {
			transform.position = Vector3.Lerp(transform.position, m_CameraStartPos, (Time.deltaTime)*10);
		}

		if(m_bOnMarbleSkinMenu) {

			// In mouse mode, the marble under the cursor is found by collider name containing
			// "Metal", "Paper" or "Rubber". That marble glows and shows its details, and a left
			// click cycles its skin. The codes passed along are 1 for paper, 2 for rubber and 3
			// for metal.
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			if(!m_bControllerLastMoved) {
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit)) {
				
					if(hit.collider.gameObject.name.IndexOf("Metal")==-1 && hit.collider.gameObject.name.IndexOf("Paper")==-1 && hit.collider.gameObject.name.IndexOf("Rubber")==-1) {
						m_SkinDetails.SetActiveRecursively(false);
					}
					if(hit.collider.gameObject.name.IndexOf("Metal")!=-1) {
						m_bMetalHighlighted = true;
						m_bPaperHighlighted = false;
						m_bRubberHighlighted = false;
						if(Input.GetMouseButtonDown(0)) {
							SwitchBetweenSkins(3);
						}
						ShowCorretSkinGUIElements(3);
						m_MetalGlowScript.hilite = true;
					}
					else {
						m_MetalGlowScript.hilite = false;
					}
					if(hit.collider.gameObject.name.IndexOf("Paper")!=-1) {
						m_bMetalHighlighted = false;
						m_bPaperHighlighted = true;
						m_bRubberHighlighted = false;
						if(Input.GetMouseButtonDown(0)) {
							SwitchBetweenSkins(1);
						}
						ShowCorretSkinGUIElements(1);
						m_PaperGlowScript.hilite = true;
					}
					else {
						m_PaperGlowScript.hilite = false;
					}
					if(hit.collider.gameObject.name.IndexOf("Rubber")!=-1) {
						m_bMetalHighlighted = false;
						m_bPaperHighlighted = false;
						m_bRubberHighlighted = true;
						if(Input.GetMouseButtonDown(0)) {
							SwitchBetweenSkins(2);
						}
						ShowCorretSkinGUIElements(2);
						m_RubberGlowScript.hilite = true;
					}
					else {
						m_RubberGlowScript.hilite = false;
					}
				}
				else {
					m_bMetalHighlighted = false;
					m_bPaperHighlighted = false;
					m_bRubberHighlighted = false;
					m_MetalGlowScript.hilite = false;
					m_PaperGlowScript.hilite = false;
					m_RubberGlowScript.hilite = false;
					m_SkinDetails.SetActiveRecursively(false);
				}
			}
			// controller is controlling the skin menu
			else {
				// In controller mode metal is highlighted by default. Stick right cycles metal →
				// paper → rubber → metal, stick left reverses that, and the select button cycles
				// the highlighted marble's skin.
				if(!m_bMetalHighlighted && !m_bPaperHighlighted && !m_bRubberHighlighted) {
					m_bMetalHighlighted = true;
					m_MetalGlowScript.hilite = true;
					m_PaperGlowScript.hilite = false;
					m_RubberGlowScript.hilite = false;
					ShowCorretSkinGUIElements(3);
				}
				else {

					if(Input.GetButtonDown("MenuItemSelect")) {
						if(m_bMetalHighlighted) {
							SwitchBetweenSkins(3);
							ShowCorretSkinGUIElements(3);
						}
						else if(m_bRubberHighlighted) {
							SwitchBetweenSkins(2);
							ShowCorretSkinGUIElements(2);

						}
						else if(m_bPaperHighlighted) {
							SwitchBetweenSkins(1);
							ShowCorretSkinGUIElements(1);
						}
					}

					if(Input.GetAxis("Xbox_LeftStick_Hor")>0.75f) {
						if(bCanGoForward) {
							bCanGoForward = false;
							if(m_bMetalHighlighted) {
								m_bMetalHighlighted = false;
								m_bPaperHighlighted = true;
								m_bRubberHighlighted = false;
								m_MetalGlowScript.hilite = false;
								m_PaperGlowScript.hilite = true;
								m_RubberGlowScript.hilite = false;
								ShowCorretSkinGUIElements(1);
							}
							else if(m_bPaperHighlighted) {
								m_bMetalHighlighted = false;
								m_bPaperHighlighted = false;
								m_bRubberHighlighted = true;
								m_MetalGlowScript.hilite = false;
								m_PaperGlowScript.hilite = false;
								m_RubberGlowScript.hilite = true;
								ShowCorretSkinGUIElements(2);
							}
							else if(m_bRubberHighlighted) {
								m_bMetalHighlighted = true;
								m_bPaperHighlighted = false;
								m_bRubberHighlighted = false;
								m_MetalGlowScript.hilite = true;
								m_PaperGlowScript.hilite = false;
								m_RubberGlowScript.hilite = false;
								ShowCorretSkinGUIElements(3);
							}
						}
					}
					else if(Input.GetAxis("Xbox_LeftStick_Hor")<-0.75f) {
						if(bCanGoBack) {
							bCanGoBack = false;
							if(m_bMetalHighlighted) {
								m_bMetalHighlighted = false;
								m_bPaperHighlighted = false;
								m_bRubberHighlighted = true;
								m_MetalGlowScript.hilite = false;
								m_PaperGlowScript.hilite = false;
								m_RubberGlowScript.hilite = true;
								ShowCorretSkinGUIElements(2);
							}
							else if(m_bPaperHighlighted) {
								m_bMetalHighlighted = true;
								m_bPaperHighlighted = false;
								m_bRubberHighlighted = false;
								m_MetalGlowScript.hilite = true;
								m_PaperGlowScript.hilite = false;
								m_RubberGlowScript.hilite = false;
								ShowCorretSkinGUIElements(3);
							}
							else if(m_bRubberHighlighted) {
								m_bMetalHighlighted = false;
								m_bPaperHighlighted = true;
								m_bRubberHighlighted = false;
								m_MetalGlowScript.hilite = false;
								m_PaperGlowScript.hilite = true;
								m_RubberGlowScript.hilite = false;
								ShowCorretSkinGUIElements(1);
							}
						}
					}
				}
			}
		}

		// The stick latches reset here, after all navigation for the frame, so holding the stick
		// past the threshold moves only one step.
		if(m_bOnLevelSelectMenu || m_bOnMarbleSkinMenu) {
			if(Input.GetAxis("Xbox_LeftStick_Hor") < 0.75f) {
				bCanGoForward = true;
			}
		}
	
		if(m_bOnLevelSelectMenu || m_bOnMarbleSkinMenu) {
			if(Input.GetAxis("Xbox_LeftStick_Hor") > -0.75f) {
				bCanGoBack = true;
			}
		}
	}

	void BuyGameNow () {
		Application.OpenURL("http://www.selvotra.com/lostmarbles");
	}

	void GreenlightButton () {

		Application.OpenURL("http://steamcommunity.com/sharedfiles/filedetails/?id=93048608");
	}
	
	/// <summary>
	/// Static and driven only by PlayerPrefs and m_LevelParTimes, so Start must have filled the par
	/// list first. Unlocks are only ever granted, never revoked, and every check uses fixed level
	/// ranges: 1–10, 11–20 and 21–30. A best time of 0 counts as "not finished".
	/// </summary>
	public static void CheckSkinUnlockStatus() {

		bool bUnlockSkin = true;

		int iC1Count = m_iLevelsInChapter1;
		int iC2Count = m_iLevelsInChapter2;
		int iC3Count = m_iLevelsInChapter3;

		// metal 2 (all levels to unlock)
		for(int i = 1; i<iC1Count+1; i++) {
			// Metal skin 2 needs a recorded time on every level from 1 to 10.
			if(PlayerPrefs.GetFloat("Level" + i.ToString() + "Time") <= 0) {
				bUnlockSkin = false;
				break;
			}
		}
		if(bUnlockSkin) {
			PlayerPrefs.SetInt("MetalSkin2", 1);
		}

		// metal 3 (all best times under par time)
		bUnlockSkin = true;
		for(int i = iC1Count+iC2Count+1; i<iC1Count+iC2Count+iC3Count+1; i++) {
			if(m_LevelParTimes.Count>0) {
				// Metal skin 3 needs every level from 21 to 30 finished at or under par. For
				// example, level 21 has a par of 105: 104.9 passes, while 105.1 or 0 fails.
				if(PlayerPrefs.GetFloat("Level" + i.ToString() + "Time") > m_LevelParTimes[i-1] || PlayerPrefs.GetFloat("Level" + i.ToString() + "Time") <= 0) {
					bUnlockSkin = false;
					break;
				}
			}
			else {
				bUnlockSkin = false;
			}
		}
		if(bUnlockSkin) {
			PlayerPrefs.SetInt("MetalSkin3", 1);
		}

		// metal 4 (beat last level of game without taking a hit)
		bUnlockSkin = true;
		// Metal skin 4 checks only whether level 21's hardcore key is above 0.
		if(PlayerPrefs.GetInt("Level" + (iC1Count+iC2Count+1) + "UnlockedHC") <= 0) { 
			bUnlockSkin = false;
		}
		if(bUnlockSkin) {
			PlayerPrefs.SetInt("MetalSkin4", 1);
		}

		// PAPER ==============================================
		// paper 2 (all levels to unlock)
		bUnlockSkin = true;
		for(int i = iC1Count+iC2Count+1; i<iC1Count+iC2Count+iC3Count+1; i++) { // + 1 for the fact that it doesnt keep track of the first level in this chapter
			// Paper skin 2 needs times on levels 21 to 30.
			if(PlayerPrefs.GetFloat("Level" + i.ToString() + "Time") <= 0) {
				bUnlockSkin = false;
				break;
			}
		}
		if(bUnlockSkin) {
			PlayerPrefs.SetInt("PaperSkin2", 1);
		}
		
		// paper 3 (all best times under par time)
		bUnlockSkin = true;
		for(int i = iC1Count+1; i < iC1Count+iC2Count+1; i++) {
			if(m_LevelParTimes.Count>0) {
				// Paper skin 3 needs levels 11 to 20 finished at or under par.
				if(PlayerPrefs.GetFloat("Level" + i.ToString() + "Time") > m_LevelParTimes[i-1] || PlayerPrefs.GetFloat("Level" + i.ToString() + "Time") <= 0) {
					bUnlockSkin = false;
					break;
				}
			}
			else {
				bUnlockSkin = false;
			}
		}
		if(bUnlockSkin) {
			PlayerPrefs.SetInt("PaperSkin3", 1);
		}
		
		// paper 4 (beat first level of game without taking a hit)
		bUnlockSkin = true;
		// Paper skin 4 checks level 11's hardcore key.
		if(PlayerPrefs.GetInt("Level" + (iC1Count+1) + "UnlockedHC") <= 0) { 
			bUnlockSkin = false;
		}
		if(bUnlockSkin) {
			PlayerPrefs.SetInt("PaperSkin4", 1);
		}

		// RUBBER ==============================================
		// rubber 2 (all levels to unlock)
		bUnlockSkin = true;
		for(int i = iC1Count+1; i<iC2Count+iC1Count+1; i++) { // + 1 for the fact that it doesnt keep track of the first level in this chapter
			// Rubber skin 2 needs times on levels 11 to 20.
			if(PlayerPrefs.GetFloat("Level" + i.ToString() + "Time") <= 0) {
				bUnlockSkin = false;
				break;
			}
		}
		if(bUnlockSkin) {
			PlayerPrefs.SetInt("RubberSkin2", 1);
		}
		
		// rubber 3 (all best times under par time)
		bUnlockSkin = true;
		for(int i = 1; i<iC1Count+1; i++) { // + 1 for the fact that it doesnt keep track of the first level in this chapter
			if(m_LevelParTimes.Count>0) {
				// Rubber skin 3 needs levels 1 to 10 finished at or under par.
				if(PlayerPrefs.GetFloat("Level" + i.ToString() + "Time") > m_LevelParTimes[i-1] || PlayerPrefs.GetFloat("Level" + i.ToString() + "Time") <= 0) {
					bUnlockSkin = false;
					break;
				}
			}
			else {
				bUnlockSkin = false;
			}
		}
		if(bUnlockSkin) {
			PlayerPrefs.SetInt("RubberSkin3", 1);
		}
		
		// rubber 4 (beat last level of game without taking a hit)
		bUnlockSkin = false;
		// Rubber skin 4 is granted only when the scene currently loaded is build index 30 and
		// hardcore mode is active, so calls from this menu never grant it.
		if(Application.loadedLevel == iC1Count+iC2Count+iC3Count && m_bHardcoreModeActive) { 
			bUnlockSkin = true;
		}
		if(bUnlockSkin) {
			PlayerPrefs.SetInt("RubberSkin4", 1);
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Advances the marble's skin index with wraparound; for example, with five metal materials,
	/// index 4 goes to 0. An unlocked skin is applied and saved as the chosen index. A locked skin
	/// shows the locked material, while the in-memory index still advances so the next press
	/// continues from there. LeaveMarbleSkinsMenu later restores the saved skin.
	/// </summary>
	void SwitchBetweenSkins(int marbleType) {
		if(marbleType==1) {
			m_iPaperSkinIndex = m_iPaperSkinIndex + 1;
			if(m_iPaperSkinIndex >= m_PaperMaterials.Length) {
				m_iPaperSkinIndex = 0;
			}
			if(PlayerPrefs.GetInt("PaperSkin" + m_iPaperSkinIndex) != 0) {
				m_PaperMarble.renderer.material = m_PaperMaterials[m_iPaperSkinIndex];
				PlayerPrefs.SetInt("PaperSkinIndex", m_iPaperSkinIndex);
			}
			else {
				m_PaperMarble.renderer.material = m_SkinLockedMaterial;
			}
		}
		else if(marbleType==2) {
			m_iRubberSkinIndex = m_iRubberSkinIndex + 1;
			if(m_iRubberSkinIndex >= m_RubberMaterials.Length) {
				m_iRubberSkinIndex = 0;
			}
			if(PlayerPrefs.GetInt("RubberSkin" + m_iRubberSkinIndex) != 0) {
				m_RubberMarble.renderer.material = m_RubberMaterials[m_iRubberSkinIndex];
				PlayerPrefs.SetInt("RubberSkinIndex", m_iRubberSkinIndex);
			}
			else {
				m_RubberMarble.renderer.material = m_SkinLockedMaterial;
			}
		}
		else if(marbleType==3) {
			m_iMetalSkinIndex = m_iMetalSkinIndex + 1;
			if(m_iMetalSkinIndex >= m_MetalMaterials.Length) {
				m_iMetalSkinIndex = 0;
			}
			if(PlayerPrefs.GetInt("MetalSkin" + m_iMetalSkinIndex) != 0) {
				m_MetalMarble.renderer.material = m_MetalMaterials[m_iMetalSkinIndex];
				PlayerPrefs.SetInt("MetalSkinIndex", m_iMetalSkinIndex);
			}
			else {
				m_MetalMarble.renderer.material = m_SkinLockedMaterial;
			}
		}
	}

	/// <summary>
	/// Codes 2 and 3 select rubber and metal, and any other code falls back to paper. Skins 0 and 1
	/// share the generic unlock hint. Skin n from 2 up enables
	/// labelHowToUnlock&lt;Type&gt;&lt;n+1&gt;; for example, metal skin 2 shows
	/// labelHowToUnlockMetal3.
	/// </summary>
	void ShowCorretSkinGUIElements(int selectedMarble) {
		m_SkinDetails.SetActiveRecursively(true);

		string sType = "Paper";
		int iSkin = m_iPaperSkinIndex;
		if(selectedMarble == 2) {
			sType = "Rubber";
			iSkin = m_iRubberSkinIndex;
		}
		else if(selectedMarble == 3) {
			sType = "Metal";
			iSkin = m_iMetalSkinIndex;
		}
		
		for(int i = 0; i<m_SkinDetailLabels.Count; i++) {
			if(iSkin<2 && m_SkinDetailLabels[i].name == "labelHowToUnlock1") {
				m_SkinDetailLabels[i].SetActiveRecursively(true);
			}
			else if(iSkin>=2 && m_SkinDetailLabels[i].name == "labelHowToUnlock" + sType + (iSkin+1).ToString()) {
				m_SkinDetailLabels[i].SetActiveRecursively(true);
			}
			else {
				m_SkinDetailLabels[i].SetActiveRecursively(false);
			}
		}

		// Indices 1 to 4 have display names. Index 0, or any index above 4, shows just the marble
		// type.
		string nameOfSkin = sType;
		if(iSkin == 1) {
			if(sType == "Paper") {
				nameOfSkin = "Orange Paper";
			}
			else if(sType == "Rubber") {
				nameOfSkin = "Rubberbands";
			}
			else if(sType == "Metal") {
				nameOfSkin = "Smooth Metal";
			}
		}
		else if(iSkin == 2) {
			if(sType == "Paper") {
				nameOfSkin = "Brown Paper";
			}
			else if(sType == "Rubber") {
				nameOfSkin = "Sparkles";
			}
			else if(sType == "Metal") {
				nameOfSkin = "Rivets";
			}
		}
		else if(iSkin == 3) {
			if(sType == "Paper") {
				nameOfSkin = "Newspaper";
			}
			else if(sType == "Rubber") {
				nameOfSkin = "Tennis Ball";
			}
			else if(sType == "Metal") {
				nameOfSkin = "Metal Plates";
			}
		}
		else if(iSkin == 4) {
			if(sType == "Paper") {
				nameOfSkin = "Construction Paper";
			}
			else if(sType == "Rubber") {
				nameOfSkin = "Beach Ball";
			}
			else if(sType == "Metal") {
				nameOfSkin = "9-Ball";
			}
		}

		m_CurrentSkinLabel.GetComponent<UILabel>().text = "Skin: " + nameOfSkin;

		// A missing key reads as 0 and shows LOCKED. This is always the case in the demo, where
		// the skin keys are never seeded.
		if(PlayerPrefs.GetInt(sType + "Skin" + iSkin)!=0) {
			m_SkinUnlockStatusLabel.GetComponent<UILabel>().color = Color.green;
			m_SkinUnlockStatusLabel.GetComponent<UILabel>().text = "UNLOCKED";
		}
		else {
			m_SkinUnlockStatusLabel.GetComponent<UILabel>().color = Color.red;
			m_SkinUnlockStatusLabel.GetComponent<UILabel>().text = "LOCKED";
		}
	}
}
