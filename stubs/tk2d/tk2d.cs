// Stand-in for 2D Toolkit (tk2d): sprites, sprite collections, sprite animators, the tk2d camera
// and text meshes. Nothing is drawn: each keeps what is set on it, and an animator's Play makes
// the named clip its current clip.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++) if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) return i;
		return 0;
	}
}

public class tk2dSpriteCollection : MonoBehaviour
{
	public tk2dSpriteCollectionData spriteCollection;
}

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public bool FlipX;
	public int SortingOrder;
	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
	public void SetSprite(string spriteName) { SetSprite(Collection, spriteName); }
	public void SetSprite(tk2dSpriteCollectionData collection, int newSpriteId) { Collection = collection; spriteId = newSpriteId; }
	public void SetSprite(tk2dSpriteCollectionData collection, string spriteName)
	{
		Collection = collection;
		spriteId = collection != null ? collection.GetSpriteIdByName(spriteName) : 0;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, LoopSection, Once, PingPong, RandomFrame, RandomLoop, Single }
	public string name = string.Empty;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
	/// <summary>The named clip; a clip that no asset holds is a blank one with that name.</summary>
	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		tk2dSpriteAnimationClip clip = clips.FirstOrDefault(c => c != null && c.name == name);
		if (clip == null)
		{
			clip = new tk2dSpriteAnimationClip { name = name };
			// The blank clip is also appended to clips, so later lookups return that same clip;
			// tk2d itself returns null for a name it does not hold.
			clips = clips.Concat(new[] { clip }).ToArray();
		}
		return clip;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	tk2dSpriteAnimationClip current;
	bool playing;
	float startedAt;
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;

	public tk2dSpriteAnimationClip CurrentClip { get { return current; } }
	public tk2dSpriteAnimationClip DefaultClip { get { return Library != null && DefaultClipId < Library.clips.Length ? Library.clips[DefaultClipId] : null; } }
	/// <summary>Looping clips play until stopped; the others for their frames at their fps.</summary>
	public bool IsPlaying(string name) { return Playing && current.name == name; }
	public bool IsPlaying(tk2dSpriteAnimationClip clip) { return Playing && current == clip; }
	public bool Playing
	{
		get
		{
			if (!playing || current == null) return false;
			bool once = current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once || current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Single;
			return !once || Time.time - startedAt < current.frames.Length / Mathf.Max(current.fps, 0.0001f);
		}
	}
	public void Play() { Play(current ?? DefaultClip); }
	public void Play(string name) { Play(GetClipByName(name)); }
	public void Play(tk2dSpriteAnimationClip clip)
	{
		current = clip;
		playing = clip != null;
		startedAt = Time.time;
	}
	public void Stop() { playing = false; }
	public void Pause() { playing = false; }
	public void Resume() { playing = current != null; }
	/// <summary>
	/// Without a Library this returns a fresh blank clip with the name, which is not stored; tk2d
	/// returns null here.
	/// </summary>
	public tk2dSpriteAnimationClip GetClipByName(string name) { return Library != null ? Library.GetClipByName(name) : new tk2dSpriteAnimationClip { name = name }; }
}

public class tk2dCameraSettings
{
	public float orthographicPixelsPerMeter = 100f;
}

/// <summary>Sizes its camera so one world unit spans orthographicPixelsPerMeter pixels.</summary>
public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraSettings CameraSettings = new tk2dCameraSettings();
	public new Camera camera { get { return GetComponent<Camera>(); } }
	void Awake() { LateUpdate(); }
	void LateUpdate()
	{
		if (camera != null) camera.orthographicSize = camera.pixelHeight / 2f / CameraSettings.orthographicPixelsPerMeter;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public float scale = 1f;
}
