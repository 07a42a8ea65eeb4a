// A plain stand-in for the SpriteStudio animation player (a renderer): an animation plays for its frame count on
// the engine stand-in's frames, then reports that it is no longer playing.
using UnityEngine;

public class Script_SpriteStudio_Root : MonoBehaviour
{
	/// <summary>Frames an animation runs when no animation data is shipped (two seconds at 60 fps).</summary>
	public const int BlankFrameCount = 120;

	int framesLeft = BlankFrameCount;

	public bool StatusIsPlaying { get { return framesLeft > 0; } }

	void Update()
	{
		if (framesLeft > 0) framesLeft--;
	}
}
