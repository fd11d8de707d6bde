/*
 * Keeps the camera following the player horizontally at a fixed height.
 */
using UnityEngine;

public class Camera_Script : MonoBehaviour {

	private const float Y_CAMERA = 4f;
	private const float X_CAMERA = 3.75f;

	private Transform _transform;
	private Transform _player_transform;

	private void Awake() {
		Main.Game_Camera = gameObject;
	}

	private void Start() {
		_transform = transform;
		_player_transform = Main.Player.transform;
	}

	private void Update () {
		// The x offset scales with aspect ratio: at 1920x1080, 3.75 * 1.778 ≈ 6.67 units ahead of
		// the player.
		_transform.position = new Vector3(_player_transform.position.x, 0, 0) + new Vector3(X_CAMERA * ((float)Screen.width/Screen.height), Y_CAMERA, -100);
	}

}
