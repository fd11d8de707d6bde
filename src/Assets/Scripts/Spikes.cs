/*
 * On every trigger enter or stay by a collider tagged player or character, kills the player
 * through the Player_Script on that collider's root object.
 */
using UnityEngine;

public class Spikes : MonoBehaviour 
{

	private void OnTriggerEnter2D(Collider2D col)
	{
		Damage (col);
	}
	
	private void OnTriggerStay2D(Collider2D col)
	{
		Damage (col);
	}

	private void Damage(Collider2D col)
	{
		if (col.tag == "player" || col.tag == "character") 
		{
			col.transform.root.gameObject.GetComponent<Player_Script>().Kill (gameObject);
		}

	}

}
