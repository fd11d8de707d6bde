// Does the Unity editor's part: the game's scene and the prefabs under Resources, built in code
// (engine scenes are not written). Art and sounds are blank placeholders.
using UnityEngine;

public static class Scene
{
	public static void Build()
	{
		// Reset comes first because every new GameObject adds itself to Engine.Objects.
		Engine.Reset();

		// Prefabs sit under an inactive object, as assets outside the running scene.
		Transform assets = new GameObject("Resources").transform;
		// While this holder is inactive, no child is active in the hierarchy. Prefab scripts
		// therefore never wake, and Camera.main and the status ignore them; only Instantiate's
		// copies come alive.
		assets.gameObject.SetActive(false);

		// Each clip is registered under its Resources path and named by that path, and that name
		// is what Engine.Heard records when it plays.
		foreach (string sound in new[] { "Player/Death", "Player/Jump", "Player/Fall", "Grave/Fall", "Effects/Click", "Effects/Hardmode_On" })
		{
			Engine.Register("Sound/" + sound, new AudioClip { name = "Sound/" + sound });
		}

		GameObject player = Prefab(assets, "Characters/Player");
		player.tag = "player";
		player.AddComponent<Rigidbody2D>().gravityScale = 4;
		// A 1 by 1 box centred 0.5 above the pivot puts the pivot on the box's bottom edge.
		Make_Box(player, 1, 1, 0.5f, false);
		player.AddComponent<Player_Script>();
		GameObject sprite = Child(player, "Sprite");
		sprite.AddComponent<tk2dSlicedSprite>();
		// The animator's Play looks clips up by these exact names.
		sprite.AddComponent<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation { clips = new[] { Clip("idle"), Clip("run"), Clip("jump"), Clip("fly") } };
		sprite.AddComponent<Light>();
		Child(player, "Sound_Run").AddComponent<AudioSource>();
		Child(player, "Sound_Fly").AddComponent<AudioSource>();

		GameObject grave = Prefab(assets, "Characters/Grave");
		grave.AddComponent<Rigidbody2D>().gravityScale = 2;
		Make_Box(grave, 0.8f, 1, 0.5f, false);
		grave.AddComponent<tk2dSprite>();
		grave.AddComponent<Light>();
		grave.AddComponent<Fall_Sound>();

		// Arguments after the text are Y, Floating, Resizing and Max_life; only Hardmode_On gets a
		// nonzero Max_life (2).
		Make_Text(assets, "Tap_to_Start", "TAP TO START", 1, true, true, 0);
		Make_Text(assets, "Tap_to_Restart", "GAME OVER!", 2, true, false, 0);
		Make_Text(assets, "Score", "", 0, false, false, 0);
		Make_Text(assets, "Hardmode_On", "HARDMODE ON!", 3, true, false, 2);

		// Objects holds one child per kind, each a fixed pool: 40 wall spikes, 40 shuriken, 45
		// meat pixels and 3 bonuses. The status reads the kind names.
		GameObject objects = Prefab(assets, "Objects");
		GameObject spikes = Child(objects, "Wall_Spikes");
		GameObject shuriken = Child(objects, "Shuriken");
		for (int i = 0; i < 40; i++)
		{
			// Spikes get 1 by 0.74 trigger boxes and shuriken 0.8 by 0.8, both centred on the
			// pivot.
			Make_Trap(Child(spikes, "Wall_Spikes"), 1, 0.74f);
			Make_Trap(Child(shuriken, "Shuriken"), 0.8f, 0.8f);
		}
		GameObject meat_pixels = Child(objects, "Meat_Pixel");
		for (int i = 0; i < 45; i++)
		{
			GameObject pixel = Child(meat_pixels, "Meat_Pixel");
			// Pixels are a fifth of a unit on each side.
			pixel.transform.localScale = new Vector3(0.2f, 0.2f, 1);
			pixel.AddComponent<Effect>().Gravity_scale = 1;
			pixel.AddComponent<Object_on_Scene>();
			pixel.AddComponent<tk2dSprite>().color = new Color(0.8f, 0, 0);
		}
		GameObject bonuses = Child(objects, "Bonus");
		for (int i = 0; i < 3; i++)
		{
			GameObject bonus = Child(bonuses, "Bonus");
			bonus.AddComponent<Bonus>().bonus_type = Bonus.Type_of_bonus.Random_bonus;
			bonus.AddComponent<Object_on_Scene>();
			Make_Box(bonus, 1, 1, 0, true);
			bonus.AddComponent<tk2dSlicedSprite>();
			bonus.AddComponent<Rainbow_Color>();
		}

		// The scene.
		GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
		// An orthographic size of 5 makes the view 10 units tall, y from -5 to 5 about the camera,
		// and 10 times the screen's aspect wide.
		camera.AddComponent<Camera>().orthographicSize = 5;
		camera.AddComponent<Camera_Script>();

		GameObject floor = new GameObject("Floor") { tag = "ground" };
		// A 1-unit-tall box centred at y -0.5 has its top at y 0, the ground that bottom-pivoted
		// bodies stand on.
		floor.transform.position = new Vector3(0, -0.5f, 0);
		Make_Box(floor, 100, 1, 0, false);
		floor.AddComponent<tk2dTiledSprite>();
		floor.AddComponent<Move_Floor>();
		floor.AddComponent<Light>();

		GameObject ceiling = new GameObject("Ceiling");
		// The ceiling's underside is at y 9.
		ceiling.transform.position = new Vector3(0, 9.5f, 0);
		Make_Box(ceiling, 100, 1, 0, false);

		GameObject debug_text = new GameObject("Debug_Text");
		debug_text.AddComponent<GUIText>();
		debug_text.AddComponent<Test>();

		// Main comes last, with its AudioSource already on it. Its Awake, which AddComponent runs
		// at once, therefore follows every other object and prefab.
		GameObject main = new GameObject("Main");
		main.AddComponent<AudioSource>();
		main.AddComponent<Main>();
	}

	private static GameObject Prefab(Transform assets, string path)
	{
		// The name is the text after the last slash, so "Characters/Player" gives "Player"; a path
		// with no slash keeps the whole string. It is registered under the full path.
		GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		prefab.transform.parent = assets;
		Engine.Register(path, prefab);
		return prefab;
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	private static tk2dSpriteAnimationClip Clip(string name)
	{
		return new tk2dSpriteAnimationClip { name = name };
	}

	private static void Make_Box(GameObject owner, float width, float height, float center_y, bool trigger)
	{
		BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.center = new Vector2(0, center_y);
		box.isTrigger = trigger;
	}

	private static void Make_Text(Transform assets, string name, string text, float y, bool floating, bool resizing, float max_life)
	{
		GameObject prefab = Prefab(assets, "Texts/" + name);
		prefab.AddComponent<TextMesh>().text = text;
		// The prefab is inactive, so Awake has not run when these values are set after
		// AddComponent.
		Text script = prefab.AddComponent<Text>();
		script.Y = y;
		script.Floating = floating;
		script.Resizing = resizing;
		script.Max_life = max_life;
	}

	private static void Make_Trap(GameObject trap, float width, float height)
	{
		trap.AddComponent<Spikes>();
		trap.AddComponent<Object_on_Scene>();
		Make_Box(trap, width, height, 0, true);
		trap.AddComponent<tk2dSprite>();
		trap.AddComponent<Light>();
	}
}
