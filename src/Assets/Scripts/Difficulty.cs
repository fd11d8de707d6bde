using UnityEngine;

/// <summary>
/// Computes game difficulty from the player's horizontal progress, capped at a maximum.
/// </summary>
public struct Difficulty {

	public const float MIN_DIFFICULTY = 0f;
	public const float START_DIFFICULTY = 0f;
	public const float MAX_DIFFICULTY = 100f;
	public const float DIFFICULTY_KOEF = 0.0666667f;

	public static float Difficulty_of_game() {
		// For example, Current_X 1500 gives about 100, reaching the cap.
		float Dif_game = Main._Player_Script.Current_X * DIFFICULTY_KOEF;
		if (Dif_game > MAX_DIFFICULTY) Dif_game = MAX_DIFFICULTY;
		return Dif_game;
	}

}
