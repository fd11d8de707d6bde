/*
 * Tints a 2D Toolkit sprite toward red as game difficulty rises. Start finds which of four sprite
 * component types is present and saves its color. Update multiplies that base color by the
 * difficulty tint and writes the result only when it changes.
 */
using UnityEngine;

public class Light : MonoBehaviour {

	private enum Type_of_sprite { Sprite, Tiled_sprite, Sliced_sprite, Clipped_sprite };

	/// <summary>
	/// Main_Color is the sprite's starting color that every tint multiplies; Current_Color is the
	/// last tinted value.
	/// </summary>
	private Color Main_Color, Current_Color;

	private Type_of_sprite Sprite_type;
	private tk2dSprite _sprite;
	private tk2dTiledSprite _tiled_sprite;
	private tk2dSlicedSprite _sliced_sprite;
	private tk2dClippedSprite _clipped_sprite;

	/// <summary>
	/// The first component found in this order wins, and the switch below reads the matching field.
	/// </summary>
	private void Start () {
		if (GetComponent<tk2dSprite>() != null) {
			_sprite = GetComponent<tk2dSprite>();
			Sprite_type = Type_of_sprite.Sprite;
		} else if (GetComponent<tk2dTiledSprite>() != null) {
			_tiled_sprite = GetComponent<tk2dTiledSprite>();
			Sprite_type = Type_of_sprite.Tiled_sprite;
		} else if (GetComponent<tk2dSlicedSprite>() != null) {
			_sliced_sprite = GetComponent<tk2dSlicedSprite>();
			Sprite_type = Type_of_sprite.Sliced_sprite;
		} else if (GetComponent<tk2dClippedSprite>() != null) {
			_clipped_sprite = GetComponent<tk2dClippedSprite>();
			Sprite_type = Type_of_sprite.Clipped_sprite;
		}

		switch (Sprite_type) {
		case Type_of_sprite.Sprite: Main_Color = _sprite.color; break;
		case Type_of_sprite.Sliced_sprite: Main_Color = _sliced_sprite.color; break;
		case Type_of_sprite.Clipped_sprite: Main_Color = _clipped_sprite.color; break;
		case Type_of_sprite.Tiled_sprite: Main_Color = _tiled_sprite.color; break;
		}


	}

	private void Update () {
		Color color = Main_Color * Get_Color_from_Difficulty ();

		// Skipping unchanged colors avoids reassigning the sprite color every frame.
		if (color != Current_Color) {
			switch (Sprite_type) {
			case Type_of_sprite.Sprite: _sprite.color = color; break;
			case Type_of_sprite.Sliced_sprite: _sliced_sprite.color = color; break;
			case Type_of_sprite.Clipped_sprite: _clipped_sprite.color = color; break;
			case Type_of_sprite.Tiled_sprite: _tiled_sprite.color = color; break;
			}
		}

		Current_Color = color;
	}

	/// <summary>
	/// Red stays 1 while green and blue fall linearly. At difficulty 0 the tint is white, at half
	/// of MAX it is (1, 0.5, 0.5), and at MAX it is pure red. Alpha is 1, so the base alpha is
	/// kept.
	/// </summary>
	public static Color Get_Color_from_Difficulty () {
		return new Color(1f, (Difficulty.MAX_DIFFICULTY - Difficulty.Difficulty_of_game())/Difficulty.MAX_DIFFICULTY, (Difficulty.MAX_DIFFICULTY - Difficulty.Difficulty_of_game())/Difficulty.MAX_DIFFICULTY);
	}

}
