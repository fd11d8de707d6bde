/*
 * Static holder for the best result, stored in PlayerPrefs. Writing it also marks the first game
 * as over.
 */
using UnityEngine;

public class Save
{
	private const int SAVE_VERSION__CURRENT = 1;

	public const string PLAYER_PREFS__FIRST_GAME 	= "first_game";
	public const string PLAYER_PREFS__RECORD		= "level_progress";

	public const int NOT_FIRST_GAME 		= 0;
	public const int FIRST_GAME 			= 1;

	public static int Record;

	public static void Write_on_Disk()
	{
		PlayerPrefs.SetInt (PLAYER_PREFS__FIRST_GAME, NOT_FIRST_GAME);
		PlayerPrefs.SetInt (PLAYER_PREFS__RECORD, Record);
		PlayerPrefs.Save ();
	}
	
	public static void Read_from_Disk()
	{
		// Reads 0 when no record has been saved yet.
		Record = PlayerPrefs.GetInt (PLAYER_PREFS__RECORD, 0);
	}

	public static void Set_Default_Progress()
	{
		Record = 0;
	}

}
