/*
 * Pooled particle effects: Create_Effects asks Set_Effect_Active_and_Move to reuse inactive
 * children of the effect's folder under Main.Objects, each launched in a random direction with a
 * lifetime. Each active effect then moves by its velocity plus optional gravity in FixedUpdate,
 * and in Update is tinted by the difficulty light colour and fades out until its life runs out and
 * it is destroyed.
 */
using UnityEngine;

public class Effect : MonoBehaviour {

	public enum Type_of_effect { None, Meat_pixel, Giant_meat_pixel, Rainbow_pixel }

	private Vector2 Velocity = new Vector2(0, 0);
	public bool Lighted = true;
	public float Gravity_scale;

	private const float LIFE__MEAT_PIXEL = 1f, LIFE__RAINBOW_PIXEL = 1f;
	private Color Main_color;
	private Transform _transform;
	private float Life;
	private Effect.Type_of_effect Type;
	private tk2dSprite _sprite;

	private const string NAME_MEAT_PIXEL = "Meat_Pixel";

	private void Awake() {
		_transform = transform;
		_sprite = GetComponent<tk2dSprite> ();
		// Kept as the untinted base colour, so each re-tint starts from it rather than
		// compounding.
		Main_color = _sprite.color;
	}

	private void FixedUpdate () {
		// Gravity only accumulates into velocity when a scale is set; otherwise the effect drifts
		// in a straight line.
		if (Gravity_scale != 0) Velocity += Gravity_scale*Physics2D.gravity*Time.deltaTime;
		_transform.position += new Vector3 (Velocity.x, Velocity.y, 0) * Time.deltaTime;
	}

	private void Update () {
		Life -= Time.deltaTime;
		if (Life <= 0) GetComponent<Object_on_Scene> ().Destroy_Object ();
		else {
			if (Type == Type_of_effect.Meat_pixel || Type == Type_of_effect.Giant_meat_pixel || Type == Type_of_effect.Rainbow_pixel) {
				// Alpha is the remaining life fraction; with life 1, a pixel fades from opaque to
				// invisible over one second.
				_sprite.color = new Color (Main_color.r*Light.Get_Color_from_Difficulty().r, Main_color.g*Light.Get_Color_from_Difficulty().g, Main_color.b*Light.Get_Color_from_Difficulty().b, Life/LIFE__MEAT_PIXEL);
			}
		}
	}

	public static void Create_Effects (Effect.Type_of_effect type_of_effect, Vector3 position, Vector2 start_speed, int count) {
		for (int i = 0; i < count; i++) {
			// Each particle gets its own random speed between 2.5 and 15 and a life of 1 second.
			Set_Effect_Active_and_Move (type_of_effect, new Vector2 (position.x, position.y), 0, Random.Range (2.5f, 15f), 1);
		}
	}

	private static bool Set_Effect_Active_and_Move (Type_of_effect type, Vector2 position, float rotation, float speed, float life) {
		bool Object_found = false;
		string name_of_effect = string.Empty;
		switch (type) {
		case Type_of_effect.Meat_pixel:
			name_of_effect = NAME_MEAT_PIXEL;
			break;
		}

		Transform Obj_Folder = Main.Objects.transform.FindChild (name_of_effect);

		// Takes the first inactive pooled object; if every child is active, nothing is spawned and
		// false is returned.
		foreach (Transform Obj in Obj_Folder) {
			GameObject Game_Obj = Obj.gameObject;

			if (!Game_Obj.activeSelf) {
				Obj.GetComponent<Object_on_Scene>().Create_Object(position, rotation);

				Color Base_color = Obj.GetComponent<Effect>().Main_color;
				Obj.GetComponent<Effect>()._sprite.color = new Color(Base_color.r*Light.Get_Color_from_Difficulty().r, Base_color.g*Light.Get_Color_from_Difficulty().g, Base_color.b*Light.Get_Color_from_Difficulty().b, 1f);

				Object_found = true;

				// A random angle over the full circle spreads particles evenly around the spawn
				// point.
				float Angle = Random.Range(0f, 2f*Mathf.PI);

				Game_Obj.transform.position = position;

				Effect Object_script = Game_Obj.GetComponent<Effect>();

				Object_script.Velocity = new Vector2(Mathf.Cos(Angle)*speed, Mathf.Sin(Angle)*speed);
				Object_script.Life = life;
				if (Object_script.Lighted) Object_script._sprite.color *= Light.Get_Color_from_Difficulty();

				Game_Obj.GetComponent<Effect>().Type = type;

				// Stops after one object so each call spawns at most one effect.
				break;
			}
		}
		return Object_found;
	}
}
