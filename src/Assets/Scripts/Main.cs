/*
 * Runs the game loop: it loads or creates the saved progress, spawns the player, grave, text
 * objects and level objects from Resources, and then turns input into game state each frame. A
 * single tap flag, filled from keys and mouse on desktop or from touches on other platforms,
 * drives the flow from idle to running, jumping, game over and restart. Jumps go to Player_Script,
 * and level generation runs only while the player is running. Player_Script calls Finish_Run back
 * when the player dies, which shows the score, saves and briefly locks taps.
 */
using UnityEngine;
using System.Collections.Generic;

public class Main : MonoBehaviour // точка входа
{
	// ======== ПЕРЕМЕННЫЕ & ПОСТОЯННЫЕ ПРОГРАММЫ =============
	
	public static bool DEBUG__ONLY_MOBILE 	= false;
	public static bool DEBUG__DEBUG_BUILD  	= true; 
	public static bool DEBUG__RESET_SAVE 	= false;
	public static bool DEBUG__GOD_MODE		= false;

	/// <summary>
	/// Seconds after a run ends during which a tap is swallowed instead of restarting.
	/// </summary>
	private const float TAP_TIME_LOCKED__RANDOM_TAP = 0.5f;
	private const int	MAX_FPS						= 120;

	/// <summary>
	/// Tap_pressed stays true while the tap is held, not just for one frame. Tap_lock_pressing
	/// ignores the current hold until it is released. Tap_time_locked counts down the post-game
	/// lock.
	/// </summary>
	private static bool 	Tap_pressed;
	private static bool 	Tap_lock_pressing;
	private static float 	Tap_time_locked;

	// ================= ИГРА =================

	public static bool 							Game_started;
	public static bool 							Game_finished;
	// ========================================

	// ================= ПРОГРАММА =================
	
	public static AudioSource	Sound_Source;
	
	// ========================================
	
	// ================= ОБЪЕКТЫ =================	

	public static GameObject 	Player;
	public static Player_Script	_Player_Script;
	public static GameObject 	Game_Camera;
	public static GameObject	Grave;
	public static GameObject	Objects;

	// ========================================	
	
	// ================= ТЕКСТЫ =================
	
	public static GameObject 	GameObject__Text__Tap_to_Start;
	public static GameObject 	GameObject__Text__Tap_to_Restart;
	public static GameObject 	GameObject__Text__Score;
	public static GameObject	GameObject__Text__Hardmode_On;
	
	// =========================================
	// =========================================

	public static List<GameObject> Object_on_scene = new List<GameObject>(); 

	// =============== КОНЕЦ ПЕРЕМЕННЫХ ==================
	
	private void Restart_Game()
	{
		// Returns to the pre-run state: the start text is shown, the score and game-over texts are
		// hidden, and the player, generation and sound are reset.
		Game_started = false;
		Game_finished = false;
		GameObject__Text__Tap_to_Start.SetActive (true);
		GameObject__Text__Tap_to_Restart.SetActive (false);
		GameObject__Text__Score.SetActive (false);
		GameObject__Text__Hardmode_On.SetActive (false);
		Grave.SetActive (false);
		_Player_Script.Reset_Player ();
		Generation.Generation_Restart ();
		
		for (int i = 0; i < Object_on_scene.Count; i++)
		{
			Object_on_scene[i].GetComponent<Object_on_Scene>().Destroy_Object();
		}
		Sound.Reset_Sound ();
	}
	
	/// <summary>
	/// Progress is read only when a save exists and is not marked as the first game. Defaults are
	/// set in the opposite case, and the result is written back either way, so the first-game mark
	/// is cleared after one launch.
	/// </summary>
	private void Awake()
	{
		Set_Max_Screen_Resolution ();
		Application.targetFrameRate = MAX_FPS;

		// СОХРАНЕНИЕ
		if (PlayerPrefs.HasKey (Save.PLAYER_PREFS__FIRST_GAME) &&
		    PlayerPrefs.GetInt(Save.PLAYER_PREFS__FIRST_GAME) != Save.FIRST_GAME &&
		    !DEBUG__RESET_SAVE)
		{
			// если не первый запуск, сохраняем из Prefs в переменные и заполняем таблицы
			Save.Read_from_Disk();
		}
		
		// если первый запуск или дебаг-режим сброса, устанавливаем первоначальные значения
		if (!PlayerPrefs.HasKey (Save.PLAYER_PREFS__FIRST_GAME) ||
		    PlayerPrefs.GetInt(Save.PLAYER_PREFS__FIRST_GAME) == Save.FIRST_GAME ||
		    DEBUG__RESET_SAVE) {
			Save.Set_Default_Progress();
		}
		
		// ставим в Prefs первый запуск на ложно, сохраняем переменные в Prefs
		Save.Write_on_Disk ();

		Sound_Source = gameObject.GetComponent<AudioSource>();
		
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;

		Tap_pressed = false;

		// Only one touch is processed, so the touch loop in Get_Tap_State sees a single finger.
		Input.multiTouchEnabled = false;

		// Everything is instantiated in Awake so it exists by the time Start calls Restart_Game.
		Player 						= Instantiate(Resources.Load("Characters/Player")) as GameObject;
		_Player_Script				= Player.GetComponent<Player_Script>();
		Grave						= Instantiate(Resources.Load("Characters/Grave")) as GameObject;
		
		GameObject__Text__Tap_to_Start 		= Instantiate(Resources.Load ("Texts/Tap_to_Start")) as GameObject;
		GameObject__Text__Tap_to_Restart 	= Instantiate(Resources.Load ("Texts/Tap_to_Restart")) as GameObject;
		GameObject__Text__Score 	 		= Instantiate(Resources.Load ("Texts/Score")) as GameObject;
		GameObject__Text__Hardmode_On 		= Instantiate(Resources.Load ("Texts/Hardmode_On")) as GameObject;

		Objects						= Instantiate(Resources.Load("Objects")) as GameObject;
	}
	
	private void Start()
	{
		Game_Camera = Camera.main.gameObject;
		Restart_Game ();
	}
	
	private void Update()
	{
		On_Update();
	}

	private void On_Update()
	{
		Sound.Sound_Cooldowns ();
		// The lock is clamped to exactly 0 because Tap_Pressed tests Tap_time_locked == 0. Without
		// the clamp, a small negative value would block taps forever.
		if (Tap_time_locked > 0)
		{
			Tap_time_locked -= Time.deltaTime;
			if (Tap_time_locked < 0)
			{
				Tap_time_locked = 0;
			}
		}
		
		// Input is read before level generation, so a tap that starts the run makes generation run
		// in the same frame.
		Control_Common ();

		Control_PC ();

		Control_Mobile ();
		
		if (_Player_Script.Running)
		{
			Generation.Generate_Level ();
		}

	}
	
	private void Control_Common()
	{
		Get_Tap_State();

		// The tap is routed by state: before the start it begins a run, during a run it holds a
		// jump, and after a finish it restarts.
		if (!Game_started)
		{
			if (Tap_pressed)
			{
				Start_Run();
			}
		}
		else if (Tap_pressed)
		{
			if (!Game_finished)
			{
				_Player_Script.Try_to_Jump();
			}
			else
			{
				// Stop_Tap locks the current hold, so the restart tap does not also start the next
				// run until it is released.
				Stop_Tap();
				Restart_Game ();
				Sound.Play_Sound (Sound.Type_of_sound.Click, 1);
			}
		}
		else
		{
			// When the tap is released mid-air while the fly clip plays, the fly sound stops and
			// the jump clip returns.
			if (!_Player_Script.On_ground && (_Player_Script._animator.CurrentClip.name == "fly"))
			{
				_Player_Script.Set_Audio_Fly (false);
				_Player_Script._animator.Play ("jump");
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	private void Control_PC()
	{
		if (PC_Build())
		{
			if (Input.GetKeyDown(KeyCode.R))
			{
				Restart_Game ();
			}
			if (Input.GetKeyDown(KeyCode.P))
			{
				// The file name is made from the current date and time with ':', '/' and spaces
				// replaced, plus Time.time, so repeated shots get different names.
				Application.CaptureScreenshot ("..\\Screenshot__" +
				                               System.DateTime.Now.ToString().Replace(':','-').Replace('/','_').Replace(' ','_') + 
				                               "__" + Time.time + ".png");
				Debug.Log ("Screenshot captured");
			}
		}
	}

	private static void Control_Mobile()
	{
		
	}
	
	private void Set_Max_Screen_Resolution()
	{
		if (PC_Build())
		{
			// Takes the last entry of Screen.resolutions and switches to fullscreen. This happens
			// only on desktop and only if any resolutions are listed.
			Resolution[] resolutions = Screen.resolutions;
			if (resolutions.Length > 0)
			{
				Screen.SetResolution (resolutions[resolutions.Length - 1].width,
				                      resolutions[resolutions.Length - 1].height, 
				                      true);
			}
		}

	}

	public static void Turn_On_Hardmode()
	{
		Sound.Play_Sound (Sound.Type_of_sound.Hardmode_On, 1);
		GameObject__Text__Hardmode_On.GetComponent<Text>().Create_Disappearing_Text ();
	}

	public static void Finish_Run()
	{
		// The old record is read before it may be overwritten, so BEST shows the previous record.
		// With a record of 120 and a run of 150.7, cur_run is 150, the text reads NEW HIGHSCORE!,
		// and the score shows "SCORE: 150 M" and "BEST: 120 M".
		int record_run = Save.Record;
		int cur_run = Mathf.FloorToInt (_Player_Script.Current_X);

		Game_finished = true;
		Stop_Tap ();
		if (cur_run > record_run)
		{
			GameObject__Text__Tap_to_Restart.GetComponent<Text> ().Set_Text ("NEW HIGHSCORE!");
			Save.Record = cur_run;
		}
		else
		{
			GameObject__Text__Tap_to_Restart.GetComponent<Text> ().Set_Text ("GAME OVER!");
		}
		GameObject__Text__Hardmode_On.SetActive (false);
		GameObject__Text__Tap_to_Restart.SetActive (true);
		string best_text = "BEST: " + record_run + " M";
		Save.Write_on_Disk();
		GameObject__Text__Score.GetComponent<Text> ().Set_Text ("SCORE: " + cur_run + " M\n" + best_text);
		GameObject__Text__Score.SetActive (true);
		// Starts the 0.5 s lock so a tap already on its way does not skip the game-over screen.
		Time_Lock_Tap ();
	}

	private static void Start_Run()
	{
		Game_started = true;
		Sound.Play_Sound (Sound.Type_of_sound.Click, 1);
		GameObject__Text__Tap_to_Start.SetActive (false);
		// The tap that starts the run is locked so it is not also taken as the first jump.
		Stop_Tap ();
		_Player_Script.Start_Running ();
	}

	private static void Get_Tap_State()
	{

		if (PC_Build())
		{
			// Any of these keys or mouse buttons held counts as a held tap, checked every frame.
			if ( Input.GetKey(KeyCode.KeypadEnter) ||
			     Input.GetKey(KeyCode.Space) ||
			     Input.GetKey(KeyCode.W) ||
			     Input.GetKey(KeyCode.UpArrow) ||
			     Input.GetMouseButton (0) ||
			     Input.GetMouseButton (1) ||
			     Input.GetMouseButton (2) ) {
				Tap_Pressed();
			} else {
				Tap_not_Pressed();
			}
		}
		else
		{
			// A Began phase presses the tap, and an Ended or Canceled phase releases it. Frames
			// with a stationary finger leave the flag as it was.
			for (int i = 0; i < Input.touchCount; i++)
			{
				if ( Input.touches[i].phase == TouchPhase.Began )
				{
					Tap_Pressed();
				}
				if ( Input.touches[i].phase == TouchPhase.Ended || 
				     Input.touches[i].phase == TouchPhase.Canceled )
				{
					Tap_not_Pressed();
				}
			}
		}
	}

	private static void Tap_Pressed()
	{
		// Acts only on a fresh, unlocked press. During the post-game lock the press is consumed
		// instead: the timer is cleared and the hold is locked until release.
		if (!Tap_lock_pressing && !Tap_pressed)
		{
			if (Tap_time_locked == 0)
			{
				Tap_pressed = true;
				if (Game_started)
				{
					// Arms the jump buffer, so a press just before landing still jumps once the
					// player touches ground.
					_Player_Script.Prejump_time = Player_Script.PREJUMP_TIME_MAX;
				}
			}
			else
			{
				Tap_time_locked = 0;
				Tap_lock_pressing = true;
			}
		}
	}

	/// <summary>
	/// Releasing ends any held jump. Jumped is cleared only on the ground, so landing while still
	/// holding does not jump again.
	/// </summary>
	private static void Tap_not_Pressed()
	{
		Tap_pressed = false;
		Tap_lock_pressing = false;
		_Player_Script.Stop_Jump ();
		if (_Player_Script.On_ground && _Player_Script.Jumped)
		{
			_Player_Script.Jumped = false;
		}
	}

	private static void Time_Lock_Tap()
	{
		Tap_time_locked = TAP_TIME_LOCKED__RANDOM_TAP;
	}
	
	/// <summary>
	/// Drops the tap and ignores the rest of the current hold.
	/// </summary>
	private static void Stop_Tap()
	{
		Tap_pressed = false;
		Tap_lock_pressing = true;
	}

	/// <summary>
	/// The editor counts as desktop unless DEBUG__ONLY_MOBILE is set. The listed desktop and web
	/// players count as desktop, and every other platform uses touch input.
	/// </summary>
	public static bool PC_Build()
	{
		bool PC_build = false;

		if (Application.platform == RuntimePlatform.WindowsEditor ||
		    Application.platform == RuntimePlatform.OSXEditor)
		{
			if (!DEBUG__ONLY_MOBILE)
			{
				PC_build = true;
			}
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer ||
		         Application.platform == RuntimePlatform.LinuxPlayer ||
		         Application.platform == RuntimePlatform.OSXPlayer ||
		         Application.platform == RuntimePlatform.FlashPlayer ||
		         Application.platform == RuntimePlatform.MetroPlayerX64 ||
		         Application.platform == RuntimePlatform.MetroPlayerX86 ||
		         Application.platform == RuntimePlatform.MetroPlayerARM ||
		         Application.platform == RuntimePlatform.NaCl ||
		         Application.platform == RuntimePlatform.OSXDashboardPlayer ||
		         Application.platform == RuntimePlatform.OSXWebPlayer ||
		         Application.platform == RuntimePlatform.WindowsWebPlayer) {
			PC_build = true;
		}

		return PC_build;
	}

}
