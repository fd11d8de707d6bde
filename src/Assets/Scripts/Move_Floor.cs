/*
 * Each frame sets this object's x from the player's Current_X, leaving y and z unchanged.
 */
using UnityEngine;

public class Move_Floor : MonoBehaviour 
{
	private Transform _transform;
	private Transform _player_transform;

	private void Start()
	{
		_transform = transform;
		_player_transform = Main.Player.transform;
		Move ();
	}

	private void Update()
	{
		Move ();
	}

	private void Move()
	{
		// For example, a Current_X of 5.3 gives 5.3 % 2 = 1.3, so x = -1.3. The position repeats
		// every 2 units of player progress.
		_transform.position = new Vector3(- Main._Player_Script.Current_X % 2,
		                                  _transform.position.y,
		                                  _transform.position.z);
	}

}
