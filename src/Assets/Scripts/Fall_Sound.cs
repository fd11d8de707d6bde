/*
 * Plays the grave fall sound when this object collides with anything tagged "ground".
 */
using UnityEngine;

public class Fall_Sound : MonoBehaviour {

	private void OnCollisionEnter2D (Collision2D col) {
		if(col.gameObject.tag == "ground")	Sound.Play_Sound(Sound.Type_of_sound.Grave_fall, 1);
	}
}
