/*
 * Spawns obstacles ahead of a running player by spending two distance budgets. Generate_Level
 * drains a zone budget and a trap budget by the player's x progress. Whenever one reaches zero, it
 * picks a new zone with Change_Zone or a new trap with Generate_Danger. Generate_Danger chooses a
 * trap from the current zone, the difficulty and a ten-entry history, then records it.
 * Create_Traps splits compound traps into single pieces, which Create_Trap places past the
 * camera's right edge by reactivating pooled objects. All state is static and shared across calls;
 * Generation_Restart resets it for a new run.
 */
using UnityEngine;
using System;

public class Generation : MonoBehaviour {

	private const bool CHANGE_ZONES = true;
	private const bool GENERATE_DANGER = true;
	private const float X_SHIFT_FROM_CAMERA = 5f;
	private const float SHIFT_RANDOM_WALL = 4f;
	private const float ADD_GENERATION_DANGER_TIME_DEFAULT = 1f;
	private const float ADD_GENERATION_DANGER_TIME_AFTER_CHANGE_ZONE = 8f;
	private const int COUNT_OF_LAST_TRAPS = 10;
	/// <summary>
	/// Distance in world x units the player still has to cover before the zone changes. It drops
	/// below zero by the overshoot, and Change_Zone adds to it.
	/// </summary>
	private static float Change_zone_cooldown;
	/// <summary>
	/// Distance left until the next trap is placed. Change_Zone overwrites it, so each new zone
	/// starts with a fixed lead-in gap.
	/// </summary>
	private static float Generate_danger_cooldown;

	private const string TRAP_NAME__WALL_SPIKES = "Wall_Spikes";
	private const string TRAP_NAME__SHURIKEN = "Shuriken";

	private enum Zones { None, Random_spikes_on_floor, Solid_spikes_on_floor, Random_spikes_on_floor_and_solid_ceiling, Shuriken_walls, Random }
	private enum Traps { None, Spikes_down, Spikes_up, Spikes_down_up, Shuriken_very_low, Shuriken_low, Shuriken_middle, Shuriken_high, Shuriken_very_high, Shuriken_wall_easy, Shuriken_wall_easy_shifted, Shuriken_wall_medium, Shuriken_wall_hard, Shuriken_random, Spikes_up_and_middle_shuriken, Spikes_up_and_high_shuriken}

	/// <summary>
	/// Recent traps, with index 0 the newest. Generate_Danger shifts it on each call, and the zone
	/// rules read it to cap runs of spikes or force gaps.
	/// </summary>
	private static Generation.Traps[] Last_traps = new Generation.Traps[COUNT_OF_LAST_TRAPS];

	private static Generation.Traps Current_trap;
	private static Generation.Zones Current_zone;
	/// <summary>
	/// Used here only to decide when hardmode starts; trap choice reads
	/// Difficulty.Difficulty_of_game() directly.
	/// </summary>
	private static float Current_difficulty;

	public static void Generate_Level () {
		// Once the stored value reaches MAX_DIFFICULTY this block is skipped, so Turn_On_Hardmode
		// fires once per run until Generation_Restart lowers it again.
		if (Current_difficulty < Difficulty.MAX_DIFFICULTY) {
			Current_difficulty = Difficulty.Difficulty_of_game ();

			if (Current_difficulty == Difficulty.MAX_DIFFICULTY) Main.Turn_On_Hardmode();
		}

		float Current_Player_X = Main._Player_Script.Current_X;
		float Last_Player_X = Main._Player_Script.Last_X;
		
		// The budgets drain by distance travelled, not by time. The loop repeats because one large
		// step can span more than one zone; Change_Zone always adds at least 20, so the loop ends.
		Change_zone_cooldown -= Current_Player_X - Last_Player_X;
		while (Change_zone_cooldown <= 0) Change_Zone ();

		// This runs after the zone changes, so a zone switched on this step has already reset this
		// budget before traps are placed.
		Generate_danger_cooldown -= Current_Player_X - Last_Player_X;
		while (Generate_danger_cooldown <= 0)  Generate_Danger ();
	}

	public static void Generation_Restart () {
		Current_difficulty = Difficulty.START_DIFFICULTY;
		// Zero budgets followed by the Change_Zone call below pick a zone and set the trap lead-in
		// at once.
		Change_zone_cooldown = 0f;
		Generate_danger_cooldown = 0f;
		
		// Clearing the history to None makes the first traps look as if they follow a gap; in
		// Solid_spikes_on_floor, for example, that adds ceiling spikes.
		for (int i = 0; i < COUNT_OF_LAST_TRAPS; i++) Generation.Last_traps [i] = Traps.None;
		
		Change_Zone ();
	}

	/// <summary>
	/// Picks one trap for Current_zone and stores the next spacing in Add_Generation_Danger, which
	/// stays 1 for a zone with no case, such as None.
	/// </summary>
	private static void Generate_Danger () {
		float Danger_percentage = 0; 
		float Add_Generation_Danger = ADD_GENERATION_DANGER_TIME_DEFAULT;
		switch (Current_zone) {
		case Zones.Random_spikes_on_floor:
			Danger_percentage = UnityEngine.Random.Range(0f, 100f);
			// The chance of a trap rises with difficulty: at 50 the threshold is 40 + 20 = 60, so
			// 60 percent. Five traps in a row force an empty slot.
			if (Danger_percentage < 40 + Difficulty.Difficulty_of_game()*0.4f) {
				if (Last_traps[0] != Traps.None && Last_traps[1] != Traps.None && Last_traps[2] != Traps.None && Last_traps[3] !=  Traps.None && Last_traps[4] != Traps.None) Current_trap = Traps.None;
				else {
					float Spikes_Or_None = UnityEngine.Random.Range (0f, 100f);
					if (Spikes_Or_None < 70 + Difficulty.Difficulty_of_game()*0.3f) {
						// Floor-and-ceiling spikes are chosen only when slots 1 to 3 all held
						// traps; any gap among them keeps it to floor spikes.
						if (Last_traps[1] == Traps.None || Last_traps[2] == Traps.None || Last_traps[3] == Traps.None) Current_trap = Traps.Spikes_down;
						else Current_trap = Traps.Spikes_down_up;
					}
					else Current_trap = Traps.Spikes_down;
				}
			}
			else {
				Current_trap = Traps.None;
			}
			Add_Generation_Danger = UnityEngine.Random.Range(2.25f, 2.25f);
			break;
		case Zones.Solid_spikes_on_floor:
			// The nested checks cap the current run of floor spikes. Below difficulty 25, three in
			// a row are followed by a gap; from 25 the cap is four, and from 75 it is five.
			if (Last_traps[0] == Traps.Spikes_down || Last_traps[0] == Traps.Spikes_down_up) {
				if (Last_traps[1] == Traps.Spikes_down || Last_traps[1] == Traps.Spikes_down_up) {
					if (Last_traps[2] == Traps.Spikes_down || Last_traps[2] == Traps.Spikes_down_up) {
						if (Difficulty.Difficulty_of_game() >= 25f) {
							if (Last_traps[3] == Traps.Spikes_down || Last_traps[3] == Traps.Spikes_down_up) {
								if (Difficulty.Difficulty_of_game() >= 75f) {
									if (Last_traps[4] == Traps.Spikes_down || Last_traps[4] == Traps.Spikes_down_up) Current_trap = Traps.None;
									else Current_trap = Traps.Spikes_down;
								}
								else Current_trap = Traps.None;
							}
							else Current_trap = Traps.Spikes_down;
						}
						else Current_trap = Traps.None;
					}
					else Current_trap = Traps.Spikes_down;
				}
				else Current_trap = Traps.Spikes_down;
			}
			else Current_trap = Traps.Spikes_down;

			// A second pass adds ceiling spikes after a gap or after a long run. A floor spike
			// then becomes Spikes_down_up, and a gap becomes Spikes_up. Spikes_up is not a floor
			// spike, so it breaks the run counted above.
			if (Difficulty.Difficulty_of_game() < 25f) {
				if (Last_traps[0] == Traps.None || ((Last_traps[1] == Traps.Spikes_down || Last_traps[1] == Traps.Spikes_down_up)
				                                   && (Last_traps[2] == Traps.Spikes_down || Last_traps[2] == Traps.Spikes_down_up))) {
					if (Current_trap == Traps.Spikes_down) Current_trap = Traps.Spikes_down_up;
					else Current_trap = Traps.Spikes_up;
				}
			}
			else if (Difficulty.Difficulty_of_game() >= 25f) {
				if (Difficulty.Difficulty_of_game() >= 75f) {
					if (Last_traps[0] == Traps.None || ((Last_traps[1] == Traps.Spikes_down || Last_traps[1] == Traps.Spikes_down_up)
					                                                                                    && (Last_traps[2] == Traps.Spikes_down || Last_traps[2] == Traps.Spikes_down_up)
						                                                                                && (Last_traps[3] == Traps.Spikes_down || Last_traps[3] == Traps.Spikes_down_up)
						                                                                                && (Last_traps[4] == Traps.Spikes_down || Last_traps[4] == Traps.Spikes_down_up))) {
						if (Current_trap == Traps.Spikes_down) Current_trap = Traps.Spikes_down_up;
						else Current_trap = Traps.Spikes_up;
					}
				}
				else {
					if (Last_traps[0] == Traps.None || ((Last_traps[1] == Traps.Spikes_down || Last_traps[1] == Traps.Spikes_down_up)
					                                                                                    && (Last_traps[2] == Traps.Spikes_down || Last_traps[2] == Traps.Spikes_down_up)
						                                                                                && (Last_traps[3] == Traps.Spikes_down || Last_traps[3] == Traps.Spikes_down_up))) {
						if (Current_trap == Traps.Spikes_down) Current_trap = Traps.Spikes_down_up;
						else Current_trap = Traps.Spikes_up;
					}
				}
			}
			Add_Generation_Danger = UnityEngine.Random.Range(2.25f, 2.25f);
			break;
		case Zones.Random_spikes_on_floor_and_solid_ceiling:
			Danger_percentage = UnityEngine.Random.Range(0f, 100f);
			// At difficulty 50 the spike chance is 60 percent. Four Spikes_down_up in a row force
			// a ceiling-only piece, which leaves a floor gap.
			if (Danger_percentage >= 0 && Danger_percentage < 40 + Difficulty.Difficulty_of_game()*0.4f) {
				if (Last_traps[0] == Traps.Spikes_down_up && Last_traps[1] == Traps.Spikes_down_up && Last_traps[2] == Traps.Spikes_down_up && Last_traps[3] == Traps.Spikes_down_up) Current_trap = Traps.Spikes_up;
				else Current_trap = Traps.Spikes_down_up;
			}
			else {
				float Shuriken_height = UnityEngine.Random.Range(0f, 100f);
				// When no spikes are rolled, a shuriken combo has a 30 + 30·d/100 percent chance,
				// which is 45 at d = 50. Below 50 the shuriken is high; from 50 to 79 it is middle
				// or high at random; from 80 it is middle.
				if (Shuriken_height < 30f + 30f * Difficulty.Difficulty_of_game() / 100f) {
					if (Difficulty.Difficulty_of_game() < 50f) Current_trap = Traps.Spikes_up_and_high_shuriken;
					else if (Difficulty.Difficulty_of_game() < 80f) {
						if (UnityEngine.Random.Range(0, 2) == 0) Current_trap = Traps.Spikes_up_and_middle_shuriken;
						else Current_trap = Traps.Spikes_up_and_high_shuriken;
					}
					else Current_trap = Traps.Spikes_up_and_middle_shuriken;
				}
				else Current_trap = Traps.Spikes_up;

			}
			Add_Generation_Danger = UnityEngine.Random.Range(2.25f, 2.25f);
			break;
		case Zones.Shuriken_walls:
			Danger_percentage = UnityEngine.Random.Range(0f, 100f);
			// The difficulty tier picks the wall pattern set and spacing, and the spacing narrows
			// within each tier. At 20 it is drawn from 8.0 to 9.0; at 100, hard walls come every
			// 7.5.
			if (Difficulty.Difficulty_of_game() < 40f) {
				Current_trap = Traps.Shuriken_wall_easy;
				Add_Generation_Danger = UnityEngine.Random.Range(8.5f - Difficulty.Difficulty_of_game()/40f, 9.5f - Difficulty.Difficulty_of_game()/40f);
			}
			else if (Difficulty.Difficulty_of_game() < 90f) {
				Current_trap = Traps.Shuriken_wall_medium;
				Add_Generation_Danger = UnityEngine.Random.Range(8.5f - (Difficulty.Difficulty_of_game() - 40)/50f, 9.5f - (Difficulty.Difficulty_of_game() - 40)/50f);
			}
			else {
				Current_trap = Traps.Shuriken_wall_hard;
				Add_Generation_Danger = UnityEngine.Random.Range(8.5f - (Difficulty.Difficulty_of_game() - 90)/10f, 9.5f - 2*(Difficulty.Difficulty_of_game() - 90)/10f);
			}
			break;
		case Zones.Random:
			Danger_percentage = UnityEngine.Random.Range(0f, 100f);
			// The cumulative thresholds give 10 percent Spikes_down, 20 Spikes_down_up, 5
			// Spikes_up, 35 random shuriken and 30 shifted wall. Spike spacing is 6 − 2.25·d/100,
			// which is 3.75 at d = 100.
			if (Danger_percentage < 10f) {
				Current_trap = Traps.Spikes_down;
				Add_Generation_Danger = 6f - Difficulty.Difficulty_of_game()*2.25f/100f;
			}
			else if (Danger_percentage < 30f) {
				Current_trap = Traps.Spikes_down_up;
				Add_Generation_Danger = 6f - Difficulty.Difficulty_of_game()*2.25f/100f;
			}
			else if (Danger_percentage < 35f) {
				Current_trap = Traps.Spikes_up;
				Add_Generation_Danger = 6f - Difficulty.Difficulty_of_game()*2.25f/100f;
			}
			else if (Danger_percentage < 70f) {
				Current_trap = Traps.Shuriken_random;
				Add_Generation_Danger = 7f - Difficulty.Difficulty_of_game()*3f/100f;
			}
			else {
				Current_trap = Traps.Shuriken_wall_easy_shifted;
				Add_Generation_Danger = UnityEngine.Random.Range(13.5f - 2f*Difficulty.Difficulty_of_game()/100f, 11.5f - 3f*Difficulty.Difficulty_of_game()/100f);
			}
			break;
		}

		// Copying from the end down moves each entry one slot older and drops the oldest.
		for (int i = 9; i > 0; i--) Last_traps[i] = Last_traps[i-1];
		Last_traps [0] = Current_trap;

		// The budget is zero or negative here, so passing it as the x shift places the trap back
		// by the overshoot. For example, −0.3 puts it 0.3 left of the spawn line, which keeps
		// spacing independent of step size.
		Create_Traps (Current_trap, Generate_danger_cooldown);

		// Adding instead of setting keeps the overshoot: a budget of −0.3 with spacing 2.25 leaves
		// 1.95.
		Generate_danger_cooldown += Add_Generation_Danger;
	}

	/// <summary>
	/// Expands compound trap types into single pieces that share one x shift; plain types go
	/// straight to Create_Trap.
	/// </summary>
	private static void Create_Traps (Traps trap_type, float shift_x) {
		if (trap_type == Traps.Spikes_down_up) {
			Create_Trap (Traps.Spikes_down, shift_x);
			Create_Trap (Traps.Spikes_up, shift_x);
		}
		else if (trap_type == Traps.Shuriken_wall_easy_shifted || trap_type == Traps.Shuriken_wall_easy || trap_type == Traps.Shuriken_wall_medium || trap_type == Traps.Shuriken_wall_hard) {
			int Random_number = 0;
			
			int Map_of_shuriken = 0;
			
			// Each pattern is a five-bit map read below, with bit 16 the lowest shuriken and bit 1
			// the highest. For example, "11100" sets 16, 8 and 4, giving very low, low and middle
			// shuriken with the top two slots open. The int Range excludes its upper bound, so
			// easy draws 0 to 5.
			if (trap_type == Traps.Shuriken_wall_easy_shifted || trap_type == Traps.Shuriken_wall_easy) {
				Random_number = UnityEngine.Random.Range(0, 6);
				switch (Random_number) {
				case 0: Map_of_shuriken = Convert.ToInt32("11100", 2);
					break;
				case 1: Map_of_shuriken = Convert.ToInt32("11001", 2);
					break;
				case 2: Map_of_shuriken = Convert.ToInt32("10011", 2);
					break;
				case 3: Map_of_shuriken = Convert.ToInt32("10010", 2);
					break;
				case 4: Map_of_shuriken = Convert.ToInt32("10100", 2);
					break;
				case 5: Map_of_shuriken = Convert.ToInt32("01111", 2);
					break;
				}
			}
			else if (trap_type == Traps.Shuriken_wall_medium) {
				Random_number = UnityEngine.Random.Range(0, 4);
				switch (Random_number) {
				case 0: Map_of_shuriken = Convert.ToInt32("10110", 2);
					break;
				case 1: Map_of_shuriken = Convert.ToInt32("10101", 2);
					break;
				case 2: Map_of_shuriken = Convert.ToInt32("11010", 2);
					break;
				case 3: Map_of_shuriken = Convert.ToInt32("11100", 2);
					break;
				}
			}
			else if (trap_type == Traps.Shuriken_wall_hard) {
				Random_number = UnityEngine.Random.Range(0, 3);
				switch (Random_number) {
				case 0: Map_of_shuriken = Convert.ToInt32("10111", 2);
					break;
				case 1: Map_of_shuriken = Convert.ToInt32("11011", 2);
					break;
				case 2: Map_of_shuriken = Convert.ToInt32("11101", 2);
					break;
				}
			}

			float Wall_shift_x = shift_x;

			if (trap_type == Traps.Shuriken_wall_easy_shifted) {
				// The shifted wall is pushed further right, and the zone budget grows by the same
				// distance.
				Wall_shift_x += SHIFT_RANDOM_WALL;
				Change_zone_cooldown+= SHIFT_RANDOM_WALL;
			}
			
			if ((Map_of_shuriken & 16) == 16) Create_Trap (Traps.Shuriken_very_low, Wall_shift_x);
			if ((Map_of_shuriken & 8) == 8) Create_Trap (Traps.Shuriken_low, Wall_shift_x);
			if ((Map_of_shuriken & 4) == 4) Create_Trap (Traps.Shuriken_middle, Wall_shift_x);
			if ((Map_of_shuriken & 2) == 2) Create_Trap (Traps.Shuriken_high, Wall_shift_x);
			if ((Map_of_shuriken & 1) == 1) Create_Trap (Traps.Shuriken_very_high, Wall_shift_x);
		}
		else if (trap_type == Traps.Spikes_up_and_middle_shuriken) {
			Create_Trap (Traps.Spikes_up, shift_x);
			Create_Trap (Traps.Shuriken_middle, shift_x);
		}
		else if (trap_type == Traps.Spikes_up_and_high_shuriken) {
			Create_Trap (Traps.Spikes_up, shift_x);
			Create_Trap (Traps.Shuriken_high, shift_x);
		}
		else Create_Trap (trap_type, shift_x);
	}

	/// <summary>
	/// Places one piece at the spawn line plus shift_x; a type with no case, such as None, places
	/// nothing.
	/// </summary>
	private static void Create_Trap (Traps trap_type, float shift_x) {
		Vector2 Shift = new Vector2 (shift_x, 0);
		switch (trap_type) {
		case Traps.Spikes_down:
			// Floor spikes sit unrotated at y 0.37. Ceiling spikes sit at y 8.65, rotated 180
			// degrees.
			Set_Trap_Active_and_Move (TRAP_NAME__WALL_SPIKES, new Vector2 (Shift_from_Camera (), 0.37f) + Shift, 0);
			break;
		case Traps.Spikes_up:
			Set_Trap_Active_and_Move(TRAP_NAME__WALL_SPIKES, new Vector2(Shift_from_Camera(), 8.65f) + Shift, 180f);
			break;
		// Shuriken heights are evenly spaced 2.0375 apart, from 0.375 up to 8.525.
		case Traps.Shuriken_very_low:
			Set_Trap_Active_and_Move(TRAP_NAME__SHURIKEN, new Vector2(Shift_from_Camera(), 0.375f) + Shift, 0);
			break;
		case Traps.Shuriken_low:
			Set_Trap_Active_and_Move(TRAP_NAME__SHURIKEN, new Vector2(Shift_from_Camera(), 2.4125f) + Shift, 0);
			break;
		case Traps.Shuriken_middle:
			Set_Trap_Active_and_Move(TRAP_NAME__SHURIKEN, new Vector2(Shift_from_Camera(), 4.45f) + Shift, 0);
			break;
		case Traps.Shuriken_high:
			Set_Trap_Active_and_Move(TRAP_NAME__SHURIKEN, new Vector2(Shift_from_Camera(), 6.4875f) + Shift, 0);
			break;
		case Traps.Shuriken_very_high:
			Set_Trap_Active_and_Move(TRAP_NAME__SHURIKEN, new Vector2(Shift_from_Camera(), 8.525f) + Shift, 0);
			break;
		case Traps.Shuriken_random:
			Set_Trap_Active_and_Move(TRAP_NAME__SHURIKEN, new Vector2(Shift_from_Camera(), UnityEngine.Random.Range(1f, 7.9f)) + Shift, 0);
			break;
		}
	}

	/// <summary>
	/// Reuses pooled objects: the first inactive child under the named folder of Main.Objects is
	/// placed through Create_Object. It returns false when every child is active; Create_Trap
	/// ignores the result, so that piece is not placed.
	/// </summary>
	private static bool Set_Trap_Active_and_Move (String name_of_trap, Vector2 position, float rotation) {
		bool Object_found = false;
		
		Transform Obj_Folder = Main.Objects.transform.FindChild (name_of_trap);
		
		foreach (Transform Obj in Obj_Folder) {
			GameObject Game_Obj = Obj.gameObject;
			if (!Game_Obj.activeSelf) {
				Obj.GetComponent<Object_on_Scene>().Create_Object(position, rotation);
				Object_found = true;

				break;
			}
		}
		return Object_found;
	}

	/// <summary>
	/// Picks a zone by cumulative thresholds: 30 percent shuriken walls, 10 random floor spikes, 20
	/// floor spikes with ceiling, 5 solid floor spikes and 35 random. The int Range gives a zone
	/// length of 40 to 99, or 20 to 69 for Random. The trap budget is set rather than added to, so
	/// any overshoot is discarded.
	/// </summary>
	private static void Change_Zone () {
		float Danger_percentage = UnityEngine.Random.Range(0f, 100f);
		float Add_Changing_Zone = ADD_GENERATION_DANGER_TIME_DEFAULT;
		if (Danger_percentage < 30f) {
			Current_zone = Zones.Shuriken_walls;
			Add_Changing_Zone = UnityEngine.Random.Range(40, 100);
			Generate_danger_cooldown = 8.5f;
		}
		else if (Danger_percentage < 40f) {
			Current_zone = Zones.Random_spikes_on_floor;
			Add_Changing_Zone = UnityEngine.Random.Range(40, 100);
			Generate_danger_cooldown = 6f;
		}
		else if (Danger_percentage < 60f) {
			Current_zone = Zones.Random_spikes_on_floor_and_solid_ceiling;
			Add_Changing_Zone = UnityEngine.Random.Range(40, 100);
			Generate_danger_cooldown = 6f;
		}
		else if (Danger_percentage < 65f) {
			Current_zone = Zones.Solid_spikes_on_floor;
			Add_Changing_Zone = UnityEngine.Random.Range(40, 100);
			Generate_danger_cooldown = 6f;
		}
		else {
			Current_zone = Zones.Random;
			Add_Changing_Zone = UnityEngine.Random.Range(20, 70);
			Generate_danger_cooldown = 8f;
		}

		Change_zone_cooldown += Add_Changing_Zone;
	}

	private static float Shift_from_Camera () {
		// Viewport x 1 is the camera's right edge, so traps spawn 5 world units beyond the visible
		// area.
		return Camera.main.ViewportToWorldPoint (new Vector3 (1f, 0, 0)).x + X_SHIFT_FROM_CAMERA;
	}
}
