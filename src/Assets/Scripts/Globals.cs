/*
 * Holds every shared reference and setting as static fields, so any script reaches them through
 * Globals. Awake fills the references by finding scene objects by name or hierarchy path, sets
 * starting values for weapon, scene, state and slow time, and then runs the preloader. Start
 * copies the player name and applies quality settings. Because the fields are static, one set of
 * values is shared by every script and persists until something overwrites it.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;

[Serializable]
public class Globals : MonoBehaviour
{
	[NonSerialized]
	public static string version = "2.2.1";

	[NonSerialized]
	public static Data data;
	[NonSerialized]
	public static string playerName = "Player";
	[NonSerialized]
	public static Timer timer;
	[NonSerialized]
	public static Track track;
	[NonSerialized]
	public static Menu2D menu;
	[NonSerialized]
	public static LevelGenerator levelGen;
	[NonSerialized]
	public static MenuBG menuBG;
	[NonSerialized]
	public static GameColors gameColors;
	[NonSerialized]
	public static CameraControl cameraControl;
	[NonSerialized]
	public static Player player;
	[NonSerialized]
	public static HUD hud;
	[NonSerialized]
	public static HUD3D hud3D;
	[NonSerialized]
	public static Cooldown cooldown;
	[NonSerialized]
	public static Transform playerPivot;
	[NonSerialized]
	public static Transform envContainer;

	[NonSerialized]
	public static int gameTheme;

	[NonSerialized]
	public static bool isTimeDilation;
	[NonSerialized]
	public static bool isBlocksPush;

	[NonSerialized]
	public static Color lightColor;

	[NonSerialized]
	public static int gameState;		//menu, game, pause , gameover, animation

	[NonSerialized]
	public static int uploadingScoreState;

	/// <summary>
	/// Starts at 0 until other scripts set a speed.
	/// </summary>
	[NonSerialized]
	public static float globalSpeed = 0.0f;
	[NonSerialized]
	public static bool gameOver;

	[NonSerialized]
	public static float maxSpeed;
	[NonSerialized]
	public static float motorSpeed;

	[NonSerialized]
	public static Camera menuCamera;

	[NonSerialized]
	public static int score;
	[NonSerialized]
	public static float lastScore;
	[NonSerialized]
	public static string scoreHash;
	[NonSerialized]
	public static int coins;
	[NonSerialized]
	public static int tokens;
	[NonSerialized]
	public static int timeBonus;
	[NonSerialized]
	public static int pushBonus;
	[NonSerialized]
	public static int liveBonus;

	[NonSerialized]
	public static AudioSource mainAudioSource;
	[NonSerialized]
	public static AudioSource musicTheme;

	[NonSerialized]
	public static Soundtrack soundtrack;
	[NonSerialized]
	public static SoundEffects soundEffects;

	[NonSerialized]
	public static float slowTime;

	[NonSerialized]
	public static int gameCounter;

	[NonSerialized]
	public static ShopController shopController;

	[NonSerialized]
	public static string defaultPlayerName;
	[NonSerialized]
	public static int defaultControlType;
	[NonSerialized]
	public static float defaultSensivity;
	[NonSerialized]
	public static int defaultSound;
	[NonSerialized]
	public static int defaultMusic;
	[NonSerialized]
	public static int defaultGraphics;

	[NonSerialized]
	public static int launchCounter;
	[NonSerialized]
	public static int rateCounter;

	[NonSerialized]
	public static int bestScore;
	[NonSerialized]
	public static int lastSendedScore;

	[NonSerialized]
	public static string playerNameChange;
	[NonSerialized]
	public static int nameChanged;
	[NonSerialized]
	public static int controlType;
	[NonSerialized]
	public static float sensivity;
	[NonSerialized]
	public static int sound;
	[NonSerialized]
	public static int music;
	[NonSerialized]
	public static int graphics;

	[NonSerialized]
	public static string regHash;
	[NonSerialized]
	public static string regHash2;

	[NonSerialized]
	public static int ch;

	[NonSerialized]
	public static GameInfo gameInfo;

	[NonSerialized]
	public static GameController gameController;
	[NonSerialized]
	public static GameScene mainScene;
	[NonSerialized]
	public static int weaponID;
	[NonSerialized]
	public static bool noads;

	/// <summary>
	/// Each Find must match an object with that exact name or path in the loaded scene; a null
	/// result makes the chained GetComponent throw and halts the rest of Awake.
	/// </summary>
	public void Awake ()
	{
		data = (Data)GameObject . Find ("GameController") . GetComponent (typeof(Data));
		timer = (Timer)GameObject . Find ("GameController") . GetComponent (typeof(Timer));
		track = (Track)GameObject . Find ("Track") . GetComponent (typeof(Track));
		player = (Player)GameObject . Find ("Track/Motor/CameraPivot/Main Camera") . GetComponent (typeof(Player));
		cameraControl = (CameraControl)GameObject . Find ("Track/Motor/CameraPivot") . GetComponent (typeof(CameraControl));
		// The player's parent transform, which is the CameraPivot object in the path above.
		playerPivot = player . transform . parent;
		envContainer = GameObject . Find ("Env_Container") . transform;
		menu = (Menu2D)GameObject . Find ("Menu") . GetComponent (typeof(Menu2D));
		levelGen = (LevelGenerator)GameObject . Find ("GameController") . GetComponent (typeof(LevelGenerator));
		menuBG = (MenuBG)FindObjectOfType (typeof(MenuBG));
		mainAudioSource = (AudioSource)Camera . main . GetComponent (typeof(AudioSource));
		gameColors = (GameColors)GameObject . Find ("GameController") . GetComponent (typeof(GameColors));
		musicTheme = (AudioSource)GameObject . Find ("MusicTheme") . GetComponent (typeof(AudioSource));
		soundtrack = (Soundtrack)GameObject . Find ("MusicTheme") . GetComponent (typeof(Soundtrack));
		soundEffects = (SoundEffects)GameObject . Find ("SoundEffects") . GetComponent (typeof(SoundEffects));

		// hud and shopController are read through menu, so menu must be assigned before these
		// lines.
		hud = menu . hudScreen;
		hud3D = (HUD3D)GameObject . Find ("Track/Motor/CameraPivot/Main Camera/HUD3D") . GetComponent (typeof(HUD3D));
		cooldown = (Cooldown)GameObject . Find ("Track/Motor/CameraPivot/Main Camera/HUD3D/CooldownController") . GetComponent (typeof(Cooldown));
		shopController = (ShopController)menu . shopScreen . gameObject . GetComponent (typeof(ShopController));

		// GameController, GameInfo and Preloader are read from this same GameObject, so they must
		// sit on the object that holds Globals.
		gameController = (GameController)GetComponent (typeof(GameController));
		gameInfo = (GameInfo)GetComponent (typeof(GameInfo));

		lightColor = Color . red;

		// Copying -1 into Weapon.currentWeapon means the first SwitchWeapon call with a real id
		// takes the Show branch.
		weaponID = -1;
		Weapon . currentWeapon = weaponID;

		// Scene 0 stays the default until SetGameScene picks another.
		mainScene = data . scenes [0];
		gameState = State . menu;
		slowTime = 0.4f;

		// Preload runs last, after every reference above exists.
		Preloader preloader = (Preloader)GetComponent (typeof(Preloader));
		preloader . Preload ();
	}

	public void Start ()
	{
		// Start runs after every Awake, so the name copy and quality change see fully set
		// references.
		playerNameChange = playerName;
		Sys . ChangeQuality ();
	}

	public void Update ()
	{
		
	}
}
