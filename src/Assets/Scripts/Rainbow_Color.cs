/*
 * Cycles a tk2d sliced sprite through the colour wheel. A phase in radians grows each frame, and
 * each sixth of the circle ramps one RGB channel up or down while the others stay fixed.
 */
using UnityEngine;

public class Rainbow_Color : MonoBehaviour 
{
	private float Animation;
	private tk2dSlicedSprite _sliced_sprite;
	/// <summary>
	/// Radians per second, so the default of 2 completes a cycle in π seconds.
	/// </summary>
	public float Animation_speed = 2;

	private void Start() 
	{
		_sliced_sprite = GetComponent<tk2dSlicedSprite>();
	}

	private void Update() 
	{
		Animation += Animation_speed * Time.deltaTime;
		// Wraps the phase once per frame to keep it within one cycle.
		if (Animation >= 2*Mathf.PI)
		{
			Animation -= 2*Mathf.PI;
		}
		_sliced_sprite.color = Get_Rainbow_Color(Animation);
	}

	private static Color Get_Rainbow_Color(float anim)
	{
		if (anim >= 2*Mathf.PI)
		{
			anim -= 2*Mathf.PI;
		}

		Color color = new Color();

		// At anim = π/2, the second branch gives red = (2π/3 − π/2)/(π/3) = 0.5, so the colour is
		// (0.5, 1, 0).
		const float PI_PER_3 = Mathf.PI/3;
		// R = 1, G -> 1(++)
		if (anim < PI_PER_3)	color = new Color (1, 
		                                           anim/PI_PER_3, 
		                                           0);
		// R -> 0(--), G = 1
		else if (anim < 2*PI_PER_3)	color = new Color ((2*PI_PER_3-anim)/PI_PER_3, 
		                                              1,                               
		                                              0);
		// G = 1 , B -> 1(++)
		else if (anim < 3*PI_PER_3)	color = new Color (0,                                 
		                                               1,                                 
		                                               (anim - 2*PI_PER_3)/PI_PER_3);
		// G -> 0(--), B = 1
		else if (anim < 4*PI_PER_3)	color = new Color (0, 
		                                   (4*PI_PER_3 - anim)/PI_PER_3, 
		                                               1);
		// R -> 1(++), B = 1
		else if (anim < 5*PI_PER_3)	color = new Color ((anim - 4*PI_PER_3)/PI_PER_3, 
		                                               0, 
		                                               1);
		// R = 1, B -> 0(--)
		else 						color = new Color (1, 
		                                               0, 
		                                              (2*Mathf.PI-anim)/PI_PER_3);

		return color;
	}

}
