/*
 * Level builds the shared test level that ButtonTests and this class start from. It resets the
 * world, adds MainGame with a buttonPress and a buttonRelease sound, adds a rubber marble at (0,
 * 1, 0), a follow cam and a main camera with MouseOrbit, and sets the static orbit distance and
 * menu camera settings. These are statics that survive World.Reset, so Level sets them each time,
 * and a test that changes them calls Level again. The tests check orbit angles and positions
 * against Behind, look and zoom input, checkpoint start angles, the demo cameras, the underwater
 * effect and the paper's shadow.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
	/// <summary>A level: MainGame with the button sounds, a rubber marble and the main camera orbiting it,
	/// with the menu's camera settings and the zoom at their defaults.</summary>
	public static MainGame Level()
	{
		World.Reset();
		// A static that outlives World.Reset. Left true, the level would start from a checkpoint.
		MainGame.m_bStartLevelFromCheckpoint = false;
		MainGame game = World.Add<MainGame>("MainGame");
		foreach (string clip in new string[] { "buttonPress", "buttonRelease" })
		{
			GameObject sound = World.Make(clip);
			sound.transform.parent = game.transform;
			// A clip length of 1 gives each button sound a finite play time, so isPlaying ends
			// after it.
			sound.AddComponent<AudioSource>().clip = new AudioClip { name = clip, length = 1 };
		}
		game.m_RubberMarble = Marble("Rubber Marble", 0, 1, 0);
		game.m_bRubberInLevel = true;
		game.m_MarbleFollowCam = World.Make("Marble Follow Cam");
		game.m_MainCamera = World.Make("Main Camera");
		game.m_MainCamera.AddComponent<MouseOrbit>();
		MouseOrbit.distance = 42;
		MainMenuScript.m_fCameraXSensitivity = MainMenuScript.m_fCameraYSensitivity = 0.5f;
		MainMenuScript.m_bHoldMouseForCameraMove = MainMenuScript.m_bInvertCamHorizontal = MainMenuScript.m_bInvertCamVertical = false;
		return game;
	}

	public static GameObject Marble(string name, float x, float y, float z)
	{
		GameObject marble = World.Make(name, x, y, z);
		marble.AddComponent<SphereCollider>();
		marble.AddComponent<Rigidbody>();
		marble.AddComponent<MarbleOnCollision>();
		return marble;
	}

	/// <summary>
	/// This is the expected orbit position: the offset (0, 5, -distance) turned by pitch and yaw
	/// and added to the marble. For example, pitch 0 and yaw 0 at distance 42 give the marble plus
	/// (0, 5, -42).
	/// </summary>
	static Vector3 Behind(GameObject marble, float pitch, float yaw)
	{
		return marble.transform.position + Quaternion.Euler(pitch, yaw, 0) * new Vector3(0, 5, -MouseOrbit.distance);
	}

	[Fact]
	public void OrbitFollowsTheSelectedMarbleFromItsStartAnglesAndTheFollowCamKeepsYawOnly()
	{
		MainGame game = Level();
		GameObject metal = game.m_MetalMarble = Marble("Metal Marble", 10, 1, 0);
		game.m_bMetalInLevel = true;
		Transform cam = game.m_MainCamera.transform, follow = game.m_MarbleFollowCam.transform;
		cam.eulerAngles = new Vector3(10, 30, 0);
		World.Frames(1);
		// After one frame the set pitch of 10 reads 20 while the yaw of 30 is kept. The follow cam
		// keeps the yaw with pitch 0.
		World.Near(new Vector3(20, 30, 0), cam.eulerAngles);
		World.Near(Behind(game.m_RubberMarble, 20, 30), cam.position);
		World.Near(new Vector3(0, 30, 0), follow.eulerAngles);
		World.Near(Behind(game.m_RubberMarble, 0, 30), follow.position);
		// Swapping selects the metal marble, and the orbit is centred on it a frame later.
		Host.PressButton("SwapMarbleUp");
		World.Frames(1);
		World.Near(Behind(metal, 20, 30), cam.position);
	}

	[Fact]
	public void OrbitTakesLookInputWithTheMenuSettingsAndClampsZoom()
	{
		MainGame game = Level();
		Transform cam = game.m_MainCamera.transform;
		// look input is ignored for the first half second
		Host.SetAxis("Mouse X", 1);
		World.Frames(25);
		Assert.Equal(0, cam.eulerAngles.y, 0.01f);
		Host.SetAxis("Mouse X", 0);
		World.Frames(10);
		Host.SetAxis("Mouse X", 1);
		World.Frames(2);
		// 5 degrees a frame at sensitivity 0.5, 8 at 1
		Assert.Equal(10, cam.eulerAngles.y, 0.01f);
		MainMenuScript.m_fCameraXSensitivity = 1;
		World.Frames(1);
		// At sensitivity 1 one frame adds 8 degrees: 10 + 8 = 18. Inverting then subtracts 8, back
		// to 10.
		Assert.Equal(18, cam.eulerAngles.y, 0.01f);
		MainMenuScript.m_bInvertCamHorizontal = true;
		World.Frames(1);
		Assert.Equal(10, cam.eulerAngles.y, 0.01f);
		MainMenuScript.m_bHoldMouseForCameraMove = true;
		World.Frames(1);
		// In hold mode, input without the mouse held does nothing.
		Assert.Equal(10, cam.eulerAngles.y, 0.01f);
		Host.HoldButton("mouse0", true);
		Host.SetAxis("Mouse Y", -10);
		World.Frames(2);
		// With mouse0 held, two inverted frames at 8 degrees give 10 - 16 = -6, which reads 354.
		// Mouse Y at -10 leaves the pitch at 80.
		Assert.Equal(354, cam.eulerAngles.y, 0.01f);
		Assert.Equal(80, cam.eulerAngles.x, 0.01f);
		Host.SetAxis("Mouse X", 0);
		Host.SetAxis("Mouse ScrollWheel", 1);
		World.Frames(2);
		// Two frames of +1 take the distance from 42 to 25. Three frames of -1 then read 55.
		Assert.Equal(25, MouseOrbit.distance);
		Host.SetAxis("Mouse ScrollWheel", -1);
		World.Frames(3);
		Assert.Equal(55, MouseOrbit.distance);
		World.Near(Behind(game.m_RubberMarble, 80, 354), cam.position);
		Level(); // settings back to their defaults for later tests
	}

	[Fact]
	public void OrbitStartsTurnedByTheCheckpointOnARestartThere()
	{
		MainGame game = Level();
		// Set before the first frame so the camera's start reads the checkpoint. Cleared after so
		// no later level starts there.
		MainGame.m_bStartLevelFromCheckpoint = true;
		GameObject checkpoint = World.Make("Checkpoint");
		checkpoint.tag = "Checkpoint";
		checkpoint.AddComponent<Checkpoint>().m_fDegreesToRotateCam = new Vector3(0, 90, 0);
		World.Frames(1);
		MainGame.m_bStartLevelFromCheckpoint = false;
		// The checkpoint's 90-degree yaw replaces the start yaw, and the pitch is still 20.
		World.Near(new Vector3(20, 90, 0), game.m_MainCamera.transform.eulerAngles);
	}

	[Fact]
	public void DemoCamerasOrbitTheirTargets()
	{
		World.Reset();
		CameraControls controls = World.Add<CameraControls>("Camera");
		controls.target = World.Make("Target", 1, 2, 3).transform;
		controls.yOffset = 2;
		controls.yRotation = 90;
		controls.xRotation = 30;
		CFX_Demo_RotateCamera demo = World.Add<CFX_Demo_RotateCamera>("Demo Camera", 10, 0, 0);
		demo.rotationCenter = World.Make("Center").transform;
		demo.speed = 90;
		World.Frames(60);
		World.Near(new Vector3(30, 90, 0), controls.transform.eulerAngles);
		// The camera looks at the target raised by yOffset, (1, 4, 3), from 10 units back. After
		// the scroll below it is 8 units back.
		World.Near(new Vector3(1, 4, 3) - controls.transform.forward * 10, controls.transform.position);
		// At 90 degrees a second for 60 frames, the demo camera turns a quarter circle around the
		// origin, from (10, 0, 0) to (0, 0, -10).
		World.Near(new Vector3(0, 0, -10), demo.transform.position);
		// rotating is static: off while scrolling shows the demo camera stays put, and it is
		// turned back on for later tests.
		CFX_Demo_RotateCamera.rotating = false;
		Host.SetAxis("Mouse ScrollWheel", 1);
		World.Frames(2);
		CFX_Demo_RotateCamera.rotating = true;
		World.Near(new Vector3(1, 4, 3) - controls.transform.forward * 8, controls.transform.position);
		World.Near(new Vector3(0, 0, -10), demo.transform.position);
		World.Frames(10);
		Assert.Equal(2, controls.zoom);
	}

	[Fact]
	public void UnderwaterEffectIsOnWhileTheCameraIsInWater()
	{
		MainGame game = Level();
		ImageRefractionEffect effect = game.m_MainCamera.AddComponent<ImageRefractionEffect>();
		effect.enabled = false;
		GameObject probe = World.Make("Camera Probe");
		probe.AddComponent<IsCamUnderwater>();
		GameObject water = World.Make("Water Volume"), rock = World.Make("Rock");
		water.AddComponent<BoxCollider>();
		rock.AddComponent<BoxCollider>();
		World.Frames(1);
		Host.Trigger("Enter", probe, water);
		Assert.True(effect.enabled);
		Host.Trigger("Exit", probe, rock);
		// Leaving an object other than the water keeps the effect on. Only leaving the water turns
		// it off.
		Assert.True(effect.enabled);
		Host.Trigger("Exit", probe, water);
		Assert.False(effect.enabled);
	}

	[Fact]
	public void ShadowFollowsOnTheGroundSizedToThePaperAndHidesWhenFallingAway()
	{
		MainGame game = Level();
		GameObject paper = game.m_PaperMarble = Marble("Paper Marble", 3, 5, 4);
		game.m_bPaperInLevel = true;
		GameObject ground = World.Make("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
		ProjectShadowOnObj shadow = World.Add<ProjectShadowOnObj>("Paper Shadow", 0, 50, 0);
		Projector projector = shadow.gameObject.AddComponent<Projector>();
		shadow.m_ObjectToFollow = paper;
		World.Frames(1);
		// the first frame takes the ground's top, 0.5, plus the projector's height
		World.Near(new Vector3(3, 2.21175f, 4), shadow.transform.position);
		// 4.5 at the paper's starting scale. At scale 1.5 below, it becomes 4.5 × 1.5 = 6.75.
		Assert.Equal(4.5f, projector.orthographicSize);
		// a slow hop keeps the height; falling faster than 1 takes the ground's again
		ground.transform.position = new Vector3(0, 1, 0);
		paper.transform.position = new Vector3(5, 6, 4);
		World.Frames(1);
		World.Near(new Vector3(5, 2.21175f, 4), shadow.transform.position);
		paper.rigidbody.velocity = new Vector3(0, -5, 0);
		game.m_fPaperCurrentScale = 1.5f;
		World.Frames(1);
		// Falling at 5 retakes the raised ground: its top is 1.5, plus 1.71175 for the projector,
		// gives 3.21175.
		World.Near(new Vector3(5, 3.21175f, 4), shadow.transform.position);
		Assert.Equal(6.75f, projector.orthographicSize, 0.001f);
		paper.transform.position = new Vector3(50, 6, 4);
		World.Frames(1);
		World.Near(new Vector3(50, 3.21175f, 4), shadow.transform.position);
		paper.rigidbody.velocity = new Vector3(0, -20, 0);
		World.Frames(1);
		// Falling at 20 sends the shadow to a height of 10000.
		Assert.Equal(10000, shadow.transform.position.y);
		paper.active = false;
		World.Frames(1);
		Assert.False(shadow.gameObject.active);
	}
}
