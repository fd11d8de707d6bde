using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

// The game keeps static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game_Tests
{
	// The game as a player starts it: the host's scene, a save file of the test's own, a seeded level.
	static string Launch(int seed = 1, string save = null, bool god_mode = false)
	{
		// A new file per launch keeps tests from sharing a save. When save is null the file does
		// not exist yet, so PlayerPrefs starts empty.
		string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		if (save != null) File.WriteAllText(prefs, save);
		Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", prefs);
		Main.DEBUG__GOD_MODE = god_mode;
		Main.DEBUG__ONLY_MOBILE = false;
		Random.seed = seed;
		Scene.Build();
		// That is 30 frames, so the scripts have started and the scene has settled before the test
		// gives any input.
		Run(0.6f);
		return prefs;
	}

	static void Run(float seconds)
	{
		// The count is rounded because the float division can land just under a whole number. For
		// example, 0.6 s gives 30 frames and 0.02 s gives one.
		for (int frame = (int)Math.Round(seconds / Engine.FRAME_TIME); frame > 0; frame--) Engine.Frame();
	}

	/// <summary>
	/// The key is held for hold seconds of frames and then released for one more frame.
	/// Engine.Press marks it as down only on its first held frame, so each Tap gives exactly one
	/// key-down.
	/// </summary>
	static void Tap(KeyCode key = KeyCode.Space, float hold = 0.02f)
	{
		Engine.Press(key);
		Run(hold);
		Engine.Release(key);
		Run(0.02f);
	}

	static Player_Script Player { get { return Main._Player_Script; } }
	static string Animation { get { return Player._animator.CurrentClip.name; } }
	static float Height { get { return Player.transform.position.y; } }
	static GameObject Scene_Object(string name) { return Engine.Objects.First(o => o.name == name); }
	/// <summary>
	/// A sound counts as playing when the AudioSource on the player's child of that name is
	/// enabled.
	/// </summary>
	static bool Sound_On(string name) { return Player.transform.FindChild(name).GetComponent<AudioSource>().enabled; }

	/// <summary>
	/// These are the active TextMeshes in scene order. Tests compare them with exact arrays, so any
	/// extra visible text fails them.
	/// </summary>
	static List<string> Texts()
	{
		return Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<TextMesh>() != null).Select(o => o.GetComponent<TextMesh>().text).ToList();
	}

	/// <summary>
	/// Returns the children of the named group under Main.Objects that are active (live) or
	/// inactive (idle).
	/// </summary>
	static List<Transform> Pool(string kind, bool live = true)
	{
		return Main.Objects.transform.FindChild(kind).Cast<Transform>().Where(o => o.gameObject.activeSelf == live).ToList();
	}

	/// <summary>
	/// Unlike Run, the frame count is truncated and the loop stops as soon as done holds. The final
	/// assert turns a timeout into a test failure.
	/// </summary>
	static void Run_until(Func<bool> done, float seconds)
	{
		for (int frame = (int)(seconds / Engine.FRAME_TIME); frame > 0 && !done(); frame--) Engine.Frame();
		Assert.True(done());
	}

	/// <summary>
	/// Keeps the highest y seen on any frame. The peak &gt; 0.5 condition stops the wait from
	/// ending on the take-off frame, when the player is still on the ground. The extra 0.1 s lets
	/// the landing settle before the next jump.
	/// </summary>
	static float Peak_of_jump(float hold)
	{
		Engine.Press(KeyCode.Space);
		Run(hold);
		Engine.Release(KeyCode.Space);
		float peak = 0;
		Run_until(() => { peak = Math.Max(peak, Height); return peak > 0.5f && Player.On_ground; }, 3);
		Run(0.1f);
		return peak;
	}

	/// <summary>
	/// Starts the run and waits up to 20 s for a trap to deactivate the player. This only works
	/// without god mode.
	/// </summary>
	static void Die()
	{
		Tap();
		Run_until(() => !Main.Player.activeSelf, 20);
	}

	[Fact]
	public void Launch_reads_the_save_and_shows_tap_to_start_with_the_player_idle_and_the_traps_put_away()
	{
		string prefs = Launch();

		// Launch was given no save, so this line exists only because the game wrote the file
		// during launch.
		Assert.Contains("first_game=0", File.ReadAllLines(prefs));
		Assert.Equal(new[] { "TAP TO START" }, Texts());
		Assert.True(Main.Player.activeSelf && Player.On_ground);
		Assert.Equal(0, Height, 2);
		Assert.Equal("idle", Animation);
		Assert.False(Main.Grave.activeSelf);
		// No group has a live object before the run starts. The three trap groups together hold
		// 125 idle objects, made ready in advance.
		Assert.All(Main.Objects.transform.Cast<Transform>(), kind => Assert.Empty(Pool(kind.gameObject.name)));
		Assert.Equal(125, Pool("Wall_Spikes", false).Count + Pool("Shuriken", false).Count + Pool("Meat_Pixel", false).Count);
	}

	[Theory]
	[InlineData(KeyCode.Space)]
	[InlineData(KeyCode.W)]
	[InlineData(KeyCode.UpArrow)]
	[InlineData(KeyCode.KeypadEnter)]
	[InlineData(KeyCode.Mouse0)]
	[InlineData(KeyCode.Mouse1)]
	[InlineData(KeyCode.Mouse2)]
	public void A_tap_starts_the_run(KeyCode key)
	{
		Launch();
		Tap(key);

		Assert.Equal(new[] { "Sound/Effects/Click" }, Engine.Heard);
		Assert.Empty(Texts());
		Assert.Equal("run", Animation);
		Assert.True(Sound_On("Sound_Run"));
		float start = Player.Current_X;
		Run(1);
		// 7.5 units in 1 s (50 frames) is the run speed that later tests rely on.
		Assert.Equal(7.5f, Player.Current_X - start, 2);
		Assert.Equal(-(Player.Last_X % 2), Scene_Object("Floor").transform.position.x, 3); // Move_Floor updates before the player
		// The camera leads the player by 3.75 times the 1280/720 aspect ratio, which is about 6.67
		// units.
		Assert.Equal(Player.transform.position.x + 3.75f * 1280 / 720, Main.Game_Camera.transform.position.x, 3);
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void In_the_editor_a_key_taps_unless_the_mobile_only_flag_is_set(bool only_mobile, bool started)
	{
		Launch();
		// Both the platform and the flag are set after Launch, so only the tap reads them.
		Engine.Platform = RuntimePlatform.WindowsEditor;
		Main.DEBUG__ONLY_MOBILE = only_mobile;
		Tap();

		Assert.Equal(started, Main.Game_started);
	}

	[Fact]
	public void A_tap_jumps_a_held_one_higher_and_a_tap_before_landing_jumps_on_landing()
	{
		Launch(seed: 4); // a level whose first traps let these jumps through
		Tap();
		// Drops the start click so that only the jump's own sounds are checked.
		Engine.Heard.Clear();

		Engine.Press(KeyCode.Space);
		Run(0.02f);
		Assert.Equal("jump", Animation);
		Assert.Contains("Sound/Player/Jump", Engine.Heard);
		Assert.False(Sound_On("Sound_Run"));
		Engine.Release(KeyCode.Space);
		Run(0.1f);
		Run_until(() => Player.On_ground, 2);
		Assert.Equal("run", Animation);
		Assert.Contains("Sound/Player/Fall", Engine.Heard);

		// A 0.3 s hold must peak more than 2 units above a single-frame tap.
		Assert.True(Peak_of_jump(0.3f) > Peak_of_jump(0.02f) + 2);

		Tap();
		// The second tap comes while the player is still falling and below 0.5. Within 0.3 s the
		// player must be rising again, so the tap was kept and used on landing.
		Run_until(() => Height < 0.5f && Player.rigidbody2D.velocity.y < 0, 2);
		Tap();
		Run_until(() => Player.rigidbody2D.velocity.y > 0, 0.3f);
		Assert.Equal("jump", Animation);
	}

	[Fact]
	public void Holding_on_after_the_rise_glides_and_letting_go_falls_again()
	{
		Launch();
		Tap();
		Engine.Press(KeyCode.Space);
		Run(0.5f);

		Assert.Equal("fly", Animation);
		Assert.True(Sound_On("Sound_Fly"));
		Run_until(() => Player.rigidbody2D.velocity.y < 0, 1);
		// For 25 frames (0.5 s) of falling with the key held, the fall speed stays within 5 units
		// per second. Within 0.1 s of letting go it passes 6.
		for (int frame = 0; frame < 25; frame++)
		{
			Run(0.02f);
			Assert.True(Player.rigidbody2D.velocity.y >= -5);
		}
		Engine.Release(KeyCode.Space);
		Run(0.1f);
		Assert.Equal("jump", Animation);
		Assert.False(Sound_On("Sound_Fly"));
		Assert.True(Player.rigidbody2D.velocity.y < -6);
	}

	[Fact]
	public void Traps_are_placed_ahead_scroll_to_the_player_and_are_put_away_behind_the_camera()
	{
		// God mode lets the run go on while the test follows a trap past the player.
		Launch(god_mode: true);
		Tap();
		float right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
		float left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
		// Picks a live trap above y 1.5. It must first be seen to the right of the camera's view.
		Func<Transform> trap_out_of_reach = () => Pool("Wall_Spikes").Concat(Pool("Shuriken")).FirstOrDefault(t => t.position.y > 1.5f);
		Run_until(() => trap_out_of_reach() != null, 20);
		Transform trap = trap_out_of_reach();
		Assert.True(trap.position.x > right);

		float x = trap.position.x;
		Run(1);
		// Over 1 s the trap comes 7.5 units closer, the same as the run speed.
		Assert.Equal(x - 7.5f, trap.position.x, 2);
		// Waits until the trap is 10 units past the left edge of the view. One frame later it must
		// have been put away.
		Run_until(() => { x = trap.position.x; return x <= left - 10; }, 6);
		Run(0.02f);
		Assert.False(trap.gameObject.activeSelf);

		float difficulty = Player.Current_X * Difficulty.DIFFICULTY_KOEF;
		Color floor = Scene_Object("Floor").GetComponent<tk2dTiledSprite>().color;
		Assert.Equal(1, floor.r);
		// Green falls as difficulty rises: difficulty 30 gives g 0.7, while red stays at 1.
		Assert.Equal((100 - difficulty) / 100, floor.g, 2);
	}

	[Fact]
	public void A_spike_kills_bursts_the_player_throws_the_grave_and_shows_game_over()
	{
		// A record of 1000 can't be beaten by a short run, so BEST shows the saved 1000.
		Launch(save: "first_game=0\nlevel_progress=1000");
		Die();

		Assert.Contains("Sound/Player/Death", Engine.Heard);
		Assert.Equal(45, Pool("Meat_Pixel").Count);
		Assert.True(Main.Grave.activeSelf && Main.Grave.rigidbody2D.velocity.y > 0);
		int score = Mathf.FloorToInt(Player.Current_X);
		Assert.Equal(new[] { "GAME OVER!", "SCORE: " + score + " M\nBEST: 1000 M" }, Texts());

		// A tap right after death must not restart, and the game-over text stays until the grave
		// lands at y 0.
		Tap();
		Assert.Contains("GAME OVER!", Texts());
		Run_until(() => Engine.Heard.Contains("Sound/Grave/Fall"), 3);
		Assert.Equal(0, Main.Grave.transform.position.y, 1);
	}

	[Fact]
	public void A_run_beyond_the_record_shows_new_highscore_and_is_read_back_at_the_next_launch()
	{
		// A record of 5 is beaten by almost any run. The file the game saves is then given to a
		// second Launch, which must read the new record.
		string prefs = Launch(save: "first_game=0\nlevel_progress=5");
		Die();
		int score = Mathf.FloorToInt(Player.Current_X);

		Assert.Equal(new[] { "NEW HIGHSCORE!", "SCORE: " + score + " M\nBEST: 5 M" }, Texts());
		Assert.Contains("level_progress=" + score, File.ReadAllLines(prefs));
		Launch(save: File.ReadAllText(prefs));
		Assert.Equal(score, Save.Record);
	}

	[Fact]
	public void A_tap_after_game_over_or_R_at_any_time_restarts()
	{
		Launch();
		Die();
		// Half a second after death, a fresh tap is expected to restart into the idle,
		// tap-to-start state.
		Run(0.5f);
		Engine.Heard.Clear();
		Tap();

		Assert.Equal(new[] { "Sound/Effects/Click" }, Engine.Heard);
		Assert.Equal(new[] { "TAP TO START" }, Texts());
		Assert.True(Main.Player.activeSelf && !Main.Grave.activeSelf);
		Assert.Equal(0, Player.Current_X);
		Assert.Equal("idle", Animation);
		Assert.All(Main.Objects.transform.Cast<Transform>(), kind => Assert.Empty(Pool(kind.gameObject.name)));

		Tap();
		Run(3);
		// R restarts in the middle of a run too, leaving no live trap behind.
		Tap(KeyCode.R);
		Assert.Equal(new[] { "TAP TO START" }, Texts());
		Assert.Equal(0, Player.Current_X);
		Assert.Empty(Pool("Wall_Spikes").Concat(Pool("Shuriken")));
	}

	[Fact]
	public void Hardmode_turns_on_at_1500_m_and_its_text_fades()
	{
		Launch(god_mode: true);
		Tap();
		// At 7.5 units per second, 1500 m takes 200 s, and the extra second is margin.
		Run_until(() => Engine.Heard.Contains("Sound/Effects/Hardmode_On"), 201);

		Assert.Equal(1500, Player.Current_X, 0);
		Assert.Equal(new[] { "HARDMODE ON!" }, Texts());
		Run(1);
		// The sound must have played only once, even though the player is still beyond 1500.
		Assert.Single(Engine.Heard, "Sound/Effects/Hardmode_On");
		// The text's alpha is about 0.5 one second in, and the text is gone by 2.1 s.
		Assert.Equal(0.5f, Main.GameObject__Text__Hardmode_On.GetComponent<TextMesh>().color.a, 1);
		Run(1.1f);
		Assert.Empty(Texts());
	}

	[Fact]
	public void A_bonus_makes_the_player_bigger_and_the_next_hit_only_shrinks_it()
	{
		Launch();
		Tap();
		Transform bonus = Pool("Bonus", false)[0];
		Transform spikes = Pool("Wall_Spikes", false)[0];
		// The bonus sits at x 3 and the spikes at x 8, both in the runner's path. At 7.5 units per
		// second the player has covered 3.75 units by 0.5 s and 9 units by 1.2 s, so it touches
		// each in turn.
		bonus.GetComponent<Object_on_Scene>().Create_Object(new Vector2(3, 0.5f), 0);
		spikes.GetComponent<Object_on_Scene>().Create_Object(new Vector2(8, 0.37f), 0);

		Run(0.5f);
		Assert.Equal(2, Player.Size);
		// Size 2 is checked as a scale of 1.5.
		Assert.Equal(1.5f, Player.transform.localScale.x);
		Assert.False(bonus.gameObject.activeSelf);
		Run(0.7f);
		Assert.Equal(1, Player.Size);
		Assert.False(spikes.gameObject.activeSelf);
		Assert.True(Main.Player.activeSelf);
		Assert.False(Main.Game_finished);
	}

	[Fact]
	public void P_writes_a_screenshot_beside_the_game_folder()
	{
		// The game runs from a folder named game inside a new temporary folder, and the screenshot
		// is expected in that parent folder. The working directory and the console are changed
		// only around the tap and are restored in finally, so later tests are unaffected.
		string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "game")).FullName;
		string working = Environment.CurrentDirectory;
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Launch();
		try
		{
			Environment.CurrentDirectory = folder;
			Console.SetOut(log);
			Tap(KeyCode.P);
		}
		finally
		{
			Environment.CurrentDirectory = working;
			Console.SetOut(console);
		}

		Assert.Single(Directory.GetFiles(Path.GetDirectoryName(folder), "Screenshot__*.png"));
		Assert.Contains("Screenshot captured", log.ToString());
	}

	[Fact]
	public void Escape_quits()
	{
		Launch();
		Tap(KeyCode.Escape);
		Assert.True(Engine.Quitting);
	}

	[Fact]
	public void Texts_ride_with_the_camera_float_and_pulse_the_bonus_cycles_the_rainbow_and_the_debug_text_is_written()
	{
		Launch();
		Transform text = Main.GameObject__Text__Tap_to_Start.transform;
		Assert.Same(Main.Game_Camera.transform, text.parent);
		Assert.Equal(Main.Game_Camera.transform.position.y + 1, text.position.y, 3);

		Transform bonus = Pool("Bonus", false)[0];
		bonus.GetComponent<Object_on_Scene>().Create_Object(new Vector2(5, 5), 0);
		List<Color> colours = new List<Color>();
		List<float> angles = new List<float>(), sizes = new List<float>();
		// 160 frames give 3.2 s of samples of the text's tilt, its size and the bonus colour.
		for (int frame = 0; frame < 160; frame++)
		{
			Run(0.02f);
			colours.Add(bonus.GetComponent<tk2dSlicedSprite>().color);
			angles.Add(text.rotation.eulerAngles.z);
			sizes.Add(text.GetComponent<TextMesh>().characterSize);
		}
		Assert.True(angles.Max() > 4.5f && angles.Min() < -4.5f);
		Assert.True(sizes.Max() > 0.0295f && sizes.Min() < 0.0255f);
		// The colour must pass near pure red, then a green phase, then a blue phase.
		Assert.Contains(colours, c => c.r == 1 && c.g < 0.2f && c.b == 0);
		Assert.Contains(colours, c => c.g == 1 && c.r < 0.2f);
		Assert.Contains(colours, c => c.b == 1 && c.g < 0.2f);

		// Text replaces the debug text and Add appends a new line to it.
		Test.Text("first");
		Test.Add("second");
		Assert.Equal("first\nsecond", Scene_Object("Debug_Text").GetComponent<GUIText>().text);
	}

	// The rules that the jobs rest on.

	[Fact]
	public void Difficulty_grows_with_the_distance_up_to_100_and_the_light_reddens_with_it()
	{
		Launch();
		Player.Current_X = 750;
		// 750 m giving 50 means difficulty rises by one every 15 m. 3000 m would give 200, so the
		// second check shows the cap at 100.
		Assert.Equal(50, Difficulty.Difficulty_of_game(), 3);
		Assert.Equal(0.5f, Light.Get_Color_from_Difficulty().g, 3);
		Player.Current_X = 3000;
		Assert.Equal(100, Difficulty.Difficulty_of_game());
		Assert.Equal(0, Light.Get_Color_from_Difficulty().b);
	}

	[Theory]
	[InlineData(20, 2, 4, 8.5f - 0.5f, 9.5f - 0.5f)]
	[InlineData(65, 3, 3, 8.5f - 0.5f, 9.5f - 0.5f)]
	[InlineData(95, 4, 4, 8.5f - 0.5f, 9.5f - 1)]
	public void Shuriken_walls_always_leave_a_gap_and_close_it_and_come_sooner_as_the_difficulty_grows(float difficulty, int fewest, int most, float nearest, float farthest)
	{
		Launch(seed: 1); // the first zone is shuriken walls
		// Sets Current_X so that the difficulty equals the row's value. For example, 20 gives 300
		// m.
		Player.Current_X = difficulty / Difficulty.DIFFICULTY_KOEF;
		Player.Last_X = Player.Current_X - 18; // two walls' worth
		Generation.Generate_Level();

		// Shuriken at the same rounded x form one wall. The row's bounds then apply to each wall's
		// count and to the gap between the two walls.
		List<IGrouping<double, Transform>> walls = Pool("Shuriken").GroupBy(s => Math.Round(s.position.x, 2)).OrderBy(w => w.Key).ToList();
		Assert.Equal(2, walls.Count);
		Assert.All(walls, wall => Assert.InRange(wall.Count(), fewest, most));
		Assert.InRange(walls[1].Key - walls[0].Key, nearest - 0.01f, farthest + 0.01f);
	}

	[Fact]
	public void Under_a_solid_ceiling_every_trap_has_its_ceiling_spikes()
	{
		Launch(seed: 9); // the first zone is floor spikes under a solid ceiling
		Player.Last_X = 0;
		Player.Current_X = 30;
		Generation.Generate_Level();

		List<IGrouping<double, Transform>> traps = Pool("Wall_Spikes").Concat(Pool("Shuriken")).GroupBy(t => Math.Round(t.position.x, 2)).ToList();
		Assert.True(traps.Count >= 10);
		// Each trap position must include a Wall_Spikes at y 8.65 turned by 180 degrees.
		Assert.All(traps, trap => Assert.Contains(trap, t => t.gameObject.name == "Wall_Spikes" && t.position.y == 8.65f && t.rotation.eulerAngles.z == 180));
	}

	[Fact]
	public void A_tap_held_through_the_lock_after_a_death_is_ignored_and_the_next_tap_restarts()
	{
		Launch();
		Die();
		// A key pressed during the lock and held for a whole second must leave the game finished.
		// Only a fresh tap after letting go restarts.
		Engine.Press(KeyCode.Space);
		Run(1);
		Assert.True(Main.Game_finished);

		Engine.Release(KeyCode.Space);
		Run(0.02f);
		Tap();
		Assert.Equal(new[] { "TAP TO START" }, Texts());
	}
}
