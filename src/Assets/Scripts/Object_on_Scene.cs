/*
 * Pooled scene objects register themselves in Main.Object_on_scene. While a game runs they slide
 * left at the player's run speed, and they are deactivated and parked far away once past the
 * camera's left edge. Create_Object reactivates one at a given position and angle.
 */
using UnityEngine;

public class Object_on_Scene : MonoBehaviour 
{
	private const float DISSAPEAR_X_SHIFT = -10;

	private static Vector3 NOT_USED_POSITION = new Vector3(-999,-999,0);

	private Transform _transform;
	private GameObject _gameObject;

	private void Awake()
	{
		_transform = transform;
		_gameObject = gameObject;
		Main.Object_on_scene.Add(gameObject);
	}

	private void Update()
	{
		if (Main.Game_started && !Main.Game_finished)
		{
			_transform.position -= new Vector3(Player_Script.RUN_SPEED * Time.deltaTime, 0, 0);
		}
		// The cutoff is 10 world units left of the camera's left viewport edge, so objects vanish
		// only after leaving the screen.
		if (_transform.position.x <= (Camera.main.ViewportToWorldPoint (new Vector3 (0, 0, 0))).x + DISSAPEAR_X_SHIFT)
		{
			Destroy_Object ();
		}
	}

	public void Destroy_Object()
	{
		_gameObject.SetActive (false);
		_transform.position = NOT_USED_POSITION;
	}

	public void Create_Object(Vector2 position, float rotation)
	{
		_gameObject.SetActive (true);
		_transform.position = new Vector3 (position.x, position.y, 0);
		_transform.rotation = Quaternion.Euler (0,0,rotation);
	}

}
