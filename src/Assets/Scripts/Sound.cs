/*
 * Static helper that loads a clip from Resources for each sound type and plays it once through
 * Main.Sound_Source. The jump sound is rate-limited: playing it starts a 0.3 second cooldown.
 * Sound_Cooldowns, called each frame, counts that cooldown down to zero, and Reset_Sound clears
 * it.
 */
using UnityEngine;

public class Sound : MonoBehaviour 
{
	public enum Type_of_sound
	{
		Player_death,
		Player_jump,
		Player_fall,
		Grave_fall,
		Click,
		Hardmode_On
	}

	private const float JUMP_SOUND_COOLDOWN_MAX = 0.3f;

	private static float Jump_sound_cooldown = 0;

	public static void Reset_Sound()
	{
		Jump_sound_cooldown = 0;
	}

	// use it in Main.On_Update()!
	public static void Sound_Cooldowns()
	{
		// jump
		if (Jump_sound_cooldown > 0)
		{
			Jump_sound_cooldown -= Time.deltaTime;
			// The cooldown is clamped to exactly 0 because Play_Sound plays a jump only when the
			// cooldown equals 0.
			if (Jump_sound_cooldown < 0)
			{
				Jump_sound_cooldown = 0;
			}
		}

	}

	public static void Play_Sound(Type_of_sound type_of_sound, float volume = 1.0f)
	{
		AudioClip new_clip = new AudioClip();
		switch (type_of_sound)
		{
		case Type_of_sound.Player_death:
			new_clip = Resources.Load ("Sound/Player/Death") as AudioClip;
			Main.Sound_Source.PlayOneShot(new_clip, volume);
			break;

		case Type_of_sound.Player_jump:
			// Jump requests during the cooldown are dropped. For example, two jumps 0.1 s apart
			// play a single sound.
			if (Jump_sound_cooldown == 0)
			{
				Jump_sound_cooldown = JUMP_SOUND_COOLDOWN_MAX;
				new_clip = Resources.Load ("Sound/Player/Jump") as AudioClip;
				Main.Sound_Source.PlayOneShot(new_clip, volume);
			}
			break;

		case Type_of_sound.Player_fall:
			new_clip = Resources.Load ("Sound/Player/Fall") as AudioClip;
			Main.Sound_Source.PlayOneShot(new_clip, volume);
			break;

		case Type_of_sound.Grave_fall:
			new_clip = Resources.Load ("Sound/Grave/Fall") as AudioClip;
			Main.Sound_Source.PlayOneShot(new_clip, volume);
			break;

		case Type_of_sound.Click:
			new_clip = Resources.Load ("Sound/Effects/Click") as AudioClip;
			Main.Sound_Source.PlayOneShot(new_clip, volume);
			break;

		case Type_of_sound.Hardmode_On:
			new_clip = Resources.Load ("Sound/Effects/Hardmode_On") as AudioClip;
			Main.Sound_Source.PlayOneShot(new_clip, volume);
			break;
		}
	}
}
