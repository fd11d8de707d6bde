// Stand-in for Unity's audio, camera and text components (AudioClip, AudioSource, Camera, TextMesh,
// GUIText). No audio and no renderer: a sound played is recorded in Engine.Heard by its clip's name,
// the camera only maps the viewport to the world, texts hold what they would show.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Engine.Heard.Add(clip.name);
		}
	}

	// Orthographic, looking at its own position.
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject o in Engine.Objects)
				{
					Camera camera = o.GetComponent<Camera>();
					if (camera != null && camera.enabled && o.tag == "MainCamera" && o.activeInHierarchy) return camera;
				}
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			return transform.position + new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
		}
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1);
		public float characterSize = 1;
	}

	public sealed class GUIText : Behaviour
	{
		public string text = "";
	}
}
