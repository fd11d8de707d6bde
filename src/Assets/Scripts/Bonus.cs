/*
 * Lets a trigger bonus enlarge the player when touched: entering or staying in the trigger calls
 * Touch_Bonus, which resolves the bonus type and hands it to Collect_Bonus.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {

	public enum Type_of_bonus { None, Random_bonus, Bigger };
	
	public Type_of_bonus bonus_type;

	private void OnTriggerEnter2D(Collider2D col) {
		Touch_Bonus (col);
	}

	private void OnTriggerStay2D(Collider2D col) {
		Touch_Bonus (col);
	}

	private void Touch_Bonus (Collider2D col) {
		// Only colliders tagged "player" count; the effect goes to the root object, which carries
		// Player_Script.
		if (col.tag == "player") {
			GameObject player;
			player = col.transform.root.gameObject;

			if (bonus_type == Type_of_bonus.Random_bonus) {
				
				// The integer overload of Random.Range excludes its maximum, so this always yields
				// 0 and Random_bonus becomes Bigger.
				float bonus_random = Random.Range (0, 1);

				if (bonus_random == 0) Collect_Bonus (player, Type_of_bonus.Bigger);

			} else Collect_Bonus (player, bonus_type);
		}
	}

	private void Collect_Bonus (GameObject player, Type_of_bonus type) {
		switch (type) {
		case Type_of_bonus.Bigger:
			// Grows the player by one size step, then removes the bonus object.
			player.GetComponent<Player_Script>().Resize_Player(player.GetComponent<Player_Script>().Size + 1);
			GetComponent<Object_on_Scene>().Destroy_Object();
			break;
		default:
			Debug.Log("No type of bonus found!");
			break;
		}
	}

}
