// Stand-in for Unity's platform services (Input, Screen, Application, PlayerPrefs, Resources, Debug):
// keys come from the host through Engine.Press and Engine.Release; the screen is 1280x720 and never
// drawn, so a screenshot is a blank PNG; PlayerPrefs live in a plain file; the platform is a Linux player
// unless Engine.Platform says otherwise. Written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, R, P, KeypadEnter, Space, W, UpArrow, Mouse0, Mouse1, Mouse2 }

	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static bool multiTouchEnabled;

		/// <summary>
		/// Always 0, and touches is always empty, so no touch ever arrives here, unlike Unity on a
		/// touch screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public enum ScreenOrientation { AutoRotation }

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait, autorotateToPortraitUpsideDown;
		public static ScreenOrientation orientation;

		/// <summary>
		/// Always the single 1280x720 entry, whatever the display. Unity lists the display's
		/// supported modes.
		/// </summary>
		public static Resolution[] resolutions { get { return new[] { new Resolution { width = 1280, height = 720 } }; } }

		/// <summary>
		/// The fullscreen argument is ignored. Unity also switches the window into or out of full
		/// screen.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, WindowsPlayer, LinuxPlayer, OSXPlayer, FlashPlayer, MetroPlayerX64, MetroPlayerX86, MetroPlayerARM, NaCl, OSXDashboardPlayer, OSXWebPlayer, WindowsWebPlayer }

	public static class Application
	{
		public static int targetFrameRate;

		public static RuntimePlatform platform { get { return Engine.Platform; } }

		public static void Quit()
		{
			// Only raises the flag for the host to read. Unity ends the player and saves
			// PlayerPrefs on quitting.
			Engine.Quitting = true;
		}

		// Nothing is rendered: a blank PNG of the screen's size, where the name says ('\' read as Windows reads it).
		public static void CaptureScreenshot(string filename)
		{
			using (FileStream file = File.Create(filename.Replace('\\', Path.DirectorySeparatorChar)))
				PngBuilder.Create(Screen.width, Screen.height, false).Save(file);
		}
	}

	// Saved as key=value lines in the file that PLAYER_PREFS_FILE names, else in ~/.config/unity3d/Endless_Runner/prefs.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values;

		static string File_path
		{
			get
			{
				return Environment.GetEnvironmentVariable("PLAYER_PREFS_FILE") ??
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Endless_Runner", "prefs");
			}
		}

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, int>();
					if (File.Exists(File_path))
					{
						foreach (string[] pair in File.ReadAllLines(File_path).Select(line => line.Split('=')))
							values[pair[0]] = int.Parse(pair[1]);
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(File_path)));
			File.WriteAllLines(File_path, Values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
