/*
 * Moves and animates the player character. The distance run is counted in Current_X while the
 * body's horizontal velocity stays zero. Ground contact is tracked from collisions with objects
 * tagged "ground". Jumps combine an initial upward speed, a hold window that keeps that speed, a
 * glide that caps falling speed, and a short buffer for presses just before landing. Main drives
 * jumping through Try_to_Jump, Stop_Jump and Prejump_time, and Kill shrinks the player or ends the
 * run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player_Script : MonoBehaviour 
{
	/// <summary>
	/// Distance gained per second: 2 s of running adds 15 to Current_X.
	/// </summary>
	public const float RUN_SPEED			= 7.5f;
	public const float PREJUMP_TIME_MAX		= 0.2f;
	
	/// <summary>
	/// JUMPING_TIME_MAX is how long holding keeps resetting the upward speed to JUMP_SPEED. After
	/// that, SLOWFALL_SLOW_KOEF reduces the fall speed per second down to SLOWFALL_MAX_SPEED.
	/// </summary>
	private const float JUMP_SPEED 			= 15;
	private const float SLOWFALL_MAX_SPEED 	= -5;
	private const float SLOWFALL_SLOW_KOEF 	= 75;
	private const float JUMPING_TIME_MAX 	= 0.435f;
	
	private static Vector3 START_POSITION 	= new Vector3 (0,0,0);

	public bool									Jumped;
	public bool									On_ground;
	public float								Prejump_time;
	public bool									Running;
	
	private bool								Last_on_ground;
	private float								Jumping_time;

	public int 									Size;

	private Transform							_transform;
	private Rigidbody2D 						_rigidbody2D;	
	public tk2dSpriteAnimator					_animator;
	private tk2dSlicedSprite 					_sprite;

	private AudioSource							_audio_fly;
	private AudioSource							_audio_run;

	public float								Last_X;		// координата, в которой находился на предыдущем кадре
	public float								Current_X;	// координата, в которой находится сейчас

	/// <summary>
	/// Ground objects currently touched. Duplicates are never added, so one object's exit removes
	/// it cleanly.
	/// </summary>
	private List<GameObject> Collisions = new List<GameObject>();

	private void Set_Current_Animation(string last_animation)
	{
		_animator.Play (last_animation);
	}

	/// <summary>
	/// Size 1 gives scale 1.0 and size 2 gives 1.5. A size of 0 or below keeps the old scale, and
	/// the new size is returned for Kill to test.
	/// </summary>
	public int Resize_Player(int new_size)
	{
		Size = new_size;
		if (Size > 0)
		{
			float new_scale = 0.5f + 0.5f*Size;
			_transform.localScale = new Vector3(new_scale, new_scale, 1);
		}
		return Size;
	}

	private void Awake()
	{
		_transform 	= transform;
		_rigidbody2D = _transform.rigidbody2D;
		_sprite = _transform.FindChild("Sprite").GetComponent<tk2dSlicedSprite>();
		_animator = _transform.FindChild("Sprite").GetComponent<tk2dSpriteAnimator>();
		_audio_fly = _transform.FindChild("Sound_Fly").GetComponent<AudioSource>();
		_audio_run = _transform.FindChild("Sound_Run").GetComponent<AudioSource>();
	}

	private void Set_Audio_Run(bool turn_on)
	{
		_audio_run.enabled = turn_on;
	}

	public void Set_Audio_Fly(bool turn_on)
	{
		_audio_fly.enabled = turn_on;
	}
	
	public void Reset_Player()
	{
		gameObject.SetActive(true);
		
		Current_X = 0;
		Last_X = Current_X;
		Prejump_time = 0;
		
		Jumped = false;
		Running = false;
		On_ground = true;
		Last_on_ground = On_ground;
		
		_transform.position = START_POSITION;
		Resize_Player (1);
		
		Jumping_time = 0;
		
		_sprite.scale = new Vector3 (-1,1,1);
		Set_Audio_Fly (false);
		Set_Audio_Run (false);
		_animator.Play ("idle");
	}

	public void Start_Running()
	{
		Running = true;
		_sprite.scale = new Vector3 (1,1,1);
		Set_Audio_Run (true);
		_animator.Play("run");
	}

	private void FixedUpdate()
	{
	}

	private void Update()
	{
		if (Running)
		{
			Last_X = Current_X;
			Current_X += RUN_SPEED*Time.deltaTime;
			// Horizontal velocity is held at zero, so the player stays in place and only Current_X
			// advances.
			_rigidbody2D.velocity = new Vector2(0, _rigidbody2D.velocity.y);
			
		}
		else
		{
			_rigidbody2D.velocity = new Vector2(0, 0);
		}
		
		Last_on_ground = On_ground;
		// Grounded whenever any ground contact remains. Changing from air to ground while running
		// plays the landing sound and restores the run audio and clip.
		if (Collisions.Count > 0)
		{
			On_ground = true;
			if (!Last_on_ground && Running)
			{
				Set_Audio_Run (true);
				Set_Audio_Fly (false);
				Sound.Play_Sound (Sound.Type_of_sound.Player_fall, 1);
				_animator.Play ("run");
			}
		} else {
			On_ground = false;
		}
		
		if (Jumping_time > 0)
		{
			Jumping_time -= Time.deltaTime;
			if (Jumping_time < 0)
			{
				Jumping_time = 0;
			}
		}
		
		// While the buffer lasts, any grounded frame jumps.
		if (Prejump_time > 0)
		{
			
			if (On_ground)
			{
				Jump ();
			}
			
			Prejump_time -= Time.deltaTime;
			if (Prejump_time < 0)
			{
				Prejump_time = 0;
			}
		}
	}
	
	public void Try_to_Jump()
	{
		// A ground jump needs Jumped to be false, which only a release on the ground restores.
		if (On_ground && !Jumped)
		{
			Jump ();
		}
		
		if (!On_ground)
		{
			// Inside the hold window the upward speed is reset each frame, so a longer hold gives
			// a higher jump.
			if (Jumping_time > 0)
			{
				Set_Speed(JUMP_SPEED); // влетаем в градиент
			}
			else
			{
				if (_animator.CurrentClip.name == "jump")
				{
					Set_Audio_Fly (true);
					_animator.Play ("fly");
				}

				// Glide: falling faster than -5 is slowed by 75 per second. At -12 with a 0.02 s
				// frame the speed becomes -10.5. At -5.5 the sum -4 is capped back to -5.
				if (_rigidbody2D.velocity.y < SLOWFALL_MAX_SPEED)
				{
					Slowfall(_rigidbody2D.velocity.y +  SLOWFALL_SLOW_KOEF * Time.deltaTime, // делаем медленнее
					         SLOWFALL_MAX_SPEED	); // не даем быстро упасть, если очень быстро
				}
			}
		}
		Jumped = true;
	}
	
	private void Jump()
	{
		Sound.Play_Sound (Sound.Type_of_sound.Player_jump, 1);
		Set_Speed(JUMP_SPEED); // прыгаем куда требуется
		Jumping_time = JUMPING_TIME_MAX;
		Set_Audio_Run (false);
		_animator.Play ("jump");
	}
	
	private void Set_Speed(float speed_y)
	{
		_rigidbody2D.velocity = new Vector2(_rigidbody2D.velocity.x, speed_y);
	}
	
	private void Slowfall(float speed_y, float max_speed)
	{
		if (speed_y > max_speed)
		{
			speed_y = max_speed;
		}
		_rigidbody2D.velocity = new Vector2(_rigidbody2D.velocity.x, speed_y);
	}

	public void Stop_Jump()
	{
		Jumping_time = 0;
	}

	private void Stop_ground_Collisions(Collision2D col)
	{
		if (col.gameObject.tag == "ground")
		{
			Collisions.Remove (col.gameObject);
		}
	}

	private void Check_for_ground_Collisions (Collision2D col)
	{
		if (col.gameObject.tag == "ground" && !Collisions.Contains (col.gameObject))
		{
			Collisions.Add (col.gameObject);
		}
	 }

	private void OnCollisionExit2D (Collision2D col)
	{
		Stop_ground_Collisions (col);
	}

	private void OnCollisionStay2D (Collision2D col)
	{
		Check_for_ground_Collisions (col);
	}

	private void OnCollisionEnter2D (Collision2D col)
	{
		Check_for_ground_Collisions (col);
	}

	public void Kill(GameObject killer)
	{
		Sound.Play_Sound (Sound.Type_of_sound.Player_death, 1);
		// Losing one size keeps the player alive if size stays above 0, or always in god mode, and
		// the killer is destroyed. At size 1 the player dies: effects and the grave appear, and
		// Main.Finish_Run ends the run.
		if (Resize_Player (Size - 1) > 0 || Main.DEBUG__GOD_MODE) 
		{
			killer.GetComponent<Object_on_Scene>().Destroy_Object ();
		}
		else
		{
			Effect.Create_Effects(Effect.Type_of_effect.Meat_pixel, _transform.position + new Vector3(0,0.5f,0), Vector3.zero, 45);
			gameObject.SetActive (false);
			Main.Grave.transform.position = _transform.position;
			Main.Grave.SetActive(true);
			Main.Grave.rigidbody2D.velocity = new Vector2(0,10);
			Main.Finish_Run ();
		}
	}
}
