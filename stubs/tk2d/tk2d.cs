// Stand-in for 2D Toolkit's sprites and sprite animator: the sprites hold their colour (the sliced
// one its scale too) and the animator its current clip; nothing is drawn. Written from the game's calls.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1);
}

public class tk2dTiledSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1);
}

public class tk2dClippedSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1);
}

public class tk2dSlicedSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1);
	public Vector3 scale = new Vector3(1, 1, 1);
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

public class tk2dSpriteAnimation : Object
{
	public tk2dSpriteAnimationClip[] clips;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }

	public void Play(string name)
	{
		CurrentClip = System.Array.Find(Library.clips, clip => clip.name == name);
	}
}
