// The start command: builds the scene, then plays it on commands typed on standard input and
// prints after each wait what a player would see and hear.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Scene.Build calls Engine.Reset before making anything, and each script's Awake runs as it is
// added. From then on the game moves only when a wait command runs frames.
Scene.Build();
Console.WriteLine("Commands: press KEY, release KEY (Space, W, UpArrow, KeypadEnter, R, P, Escape, Mouse0, Mouse1, Mouse2), wait SECONDS");
string line;
// Input ends the loop at end of file, or once the game has asked to quit. A quit during a wait
// also stops that wait's remaining frames.
while (!Engine.Quitting && (line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	// The key must match a KeyCode name exactly, case included, so "space" is refused while
	// "Space" is accepted; "None" is always refused.
	if (words.Length == 2 && (words[0] == "press" || words[0] == "release") && words[1] != "None" && Enum.GetNames<KeyCode>().Contains(words[1]))
	{
		if (words[0] == "press") Engine.Press(Enum.Parse<KeyCode>(words[1]));
		else Engine.Release(Enum.Parse<KeyCode>(words[1]));
	}
	else if (words.Length == 2 && words[0] == "wait" &&
	         float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && float.IsFinite(seconds) && seconds >= 0)
	{
		// Seconds are rounded to whole frames, so a wait under half a frame runs none but still
		// prints the status; an exact half rounds to the even count.
		for (int frame = (int)Math.Round(seconds / Engine.FRAME_TIME); frame > 0 && !Engine.Quitting; frame--) Engine.Frame();
		Console.WriteLine(Status());
	}
	else
	{
		Console.WriteLine("? \"" + line + "\": expected press KEY, release KEY or wait SECONDS");
	}
}
if (Engine.Quitting) Console.WriteLine("The game quit.");

static string Status()
{
	Camera camera = Camera.main;
	// The camera's world x at viewport 0 and 1 bound what counts as on screen below.
	float left = camera.ViewportToWorldPoint(new Vector3(0, 0, 0)).x, right = camera.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
	Player_Script player = Main._Player_Script;
	Vector3 at = player.transform.position;

	// Objects under the inactive Resources holder are not active in the hierarchy, so only texts
	// in play are listed.
	string texts = string.Join(" | ", Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<TextMesh>() != null)
		.Select(o => o.GetComponent<TextMesh>().text.Replace("\n", " / ")));
	// Height is clamped at 0, so slight sinking into the floor still reads 0.00. While the player
	// is hidden, the grave's height is shown instead.
	string shown = Main.Player.activeSelf ? $"y {Math.Max(0, at.y):0.00}, {player._animator.CurrentClip.name}, size {player.Size}" :
		$"hidden, grave at y {Main.Grave.transform.position.y:0.00}";

	List<string> on_screen = new List<string>();
	Transform nearest = null;
	foreach (Transform kind in Main.Objects.transform)
	{
		// Each child of Main.Objects is a kind holding a pool; only its active members count, and
		// the on-screen edges are inclusive.
		List<Transform> live = kind.Cast<Transform>().Where(o => o.gameObject.activeSelf).ToList();
		on_screen.Add(kind.gameObject.name + " " + live.Count(o => o.position.x >= left && o.position.x <= right));
		foreach (Transform trap in live)
		{
			// The next trap is the spike or shuriken with the smallest x that is strictly right of
			// the player, whatever its height.
			if ((kind.gameObject.name == "Wall_Spikes" || kind.gameObject.name == "Shuriken") && trap.position.x > at.x &&
			    (nearest == null || trap.position.x < nearest.position.x)) nearest = trap;
		}
	}
	string ahead = nearest == null ? "none" : $"{nearest.gameObject.name} {nearest.position.x - at.x:0.0} m ahead at y {nearest.position.y:0.00}";

	List<string> loops = new List<string>();
	foreach (string sound in new[] { "Sound_Run", "Sound_Fly" })
	{
		if (Main.Player.activeSelf && player.transform.FindChild(sound).GetComponent<AudioSource>().enabled) loops.Add(sound);
	}
	string heard = string.Join(", ", Engine.Heard);
	// Clearing after each report makes "heard" list only the sounds since the previous wait.
	Engine.Heard.Clear();

	// Distance is Current_X floored, so 12.9 prints as 12.
	return $"{Time.time:0.00} s | texts: {texts} | player: {shown} | distance {Mathf.FloorToInt(player.Current_X)} m" +
		$" | on screen: {string.Join(", ", on_screen)} | next trap: {ahead} | loops: {string.Join(", ", loops)} | heard: {heard}";
}
