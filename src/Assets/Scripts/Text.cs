/*
 * Animated camera-attached label that can sway, pulse in size and fade out.
 * Create_Disappearing_Text restarts the fade by refilling Life from Max_life, and the object is
 * deactivated when Life runs out.
 */
using UnityEngine;

public class Text : MonoBehaviour 
{
	private const float ANIMATION_FLOATING_SPEED 	= 4;
	private const float ANIMATION_RESIZING_SPEED 	= 4;
	private const float ANIMATION_FLOATING_ANGLE_KOEF = 5;

	private const float ANIMATION_SIZE_MIN			= 0.025f;
	private const float ANIMATION_SIZE_MAX			= 0.030f;

	private float 		Animation_floating;
	private float 		Animation_resizing;

	private Color 		Main_color;

	public float 		Y;

	private Transform 	_transform;
	private TextMesh 	_text_mesh;
	private bool		Parent_attached;
	
	public bool 		Floating;
	public bool 		Resizing;
	public float		Max_life;
	public float		Life;

	private void Awake()
	{
		Animation_floating = 0;
		_transform = transform;
		_text_mesh = GetComponent<TextMesh>();
		Main_color = _text_mesh.color;
	}
	
	private void Start()
	{

	}

	public void Set_Text(string text)
	{
		_text_mesh.text = text;
	}
	
	private void Update()
	{
		// Parenting waits until Main.Game_Camera exists. The local offset (0, Y, 50) then holds
		// the label at height Y in front of the camera.
		if (!Parent_attached && Main.Game_Camera != null)
		{
			_transform.parent = Main.Game_Camera.transform;
			_transform.localPosition = new Vector3(0,Y,50);
			Parent_attached = true;
		}
		
		if (Floating)
		{
			
			Animation_floating += ANIMATION_FLOATING_SPEED*Time.deltaTime;
			// The phase wraps at 2π, which leaves the sine unchanged.
			if (Animation_floating >= 2*Mathf.PI)
			{
				Animation_floating -= 2*Mathf.PI;
			}
			
			_transform.rotation = Quaternion.Euler (0,0,ANIMATION_FLOATING_ANGLE_KOEF * Mathf.Sin(Animation_floating));
		}
		
		if (Resizing)
		{
			
			Animation_resizing += ANIMATION_RESIZING_SPEED*Time.deltaTime;
			if (Animation_resizing >= 2*Mathf.PI)
			{
				Animation_resizing -= 2*Mathf.PI;
			}
			
			// The absolute sine gives two pulses per cycle, with size ranging from 0.025 to 0.030.
			// For example, a phase of π/2 gives 0.030.
			float new_size = ANIMATION_SIZE_MIN + 
				(ANIMATION_SIZE_MAX - ANIMATION_SIZE_MIN)*Mathf.Abs(Mathf.Sin(Animation_resizing));
			_text_mesh.characterSize = new_size;
		}
		
		// A Max_life of 0 turns fading off.
		if (Max_life > 0 && Life > 0)
		{
			Life -= Time.deltaTime;
			if (Life <= 0)
			{
				gameObject.SetActive (false);
			}
			else
			{
				// Every channel, alpha included, scales with the remaining life. For example, half
				// the life left halves the color.
				_text_mesh.color = Main_color * (Life/Max_life);
			}
		}
	}

	public void Create_Disappearing_Text()
	{
		Life = Max_life;
		gameObject.SetActive (true);
		_text_mesh.color = Main_color;
	}
}
