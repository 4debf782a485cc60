// Replacement of 2D Toolkit's sprite animation (tk2d plug-in, not available here), written from the game's calls: clips play their frames over game time, fire frame events and completion.
using System;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public bool triggerEvent;
	public string eventInfo = string.Empty;
}

public class tk2dSpriteAnimationClip
{
	/// <summary>
	/// Only Loop and Once exist here; tk2d also has modes such as LoopSection, PingPong and Single.
	/// </summary>
	public enum WrapMode
	{
		Loop,
		Once,
	}

	public string name = string.Empty;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationFrame GetFrame(int frame)
	{
		return frames[frame];
	}
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		for (int i = 0; i < clips.Length; i++)
		{
			if (clips[i] != null && clips[i].name == name)
				return clips[i];
		}
		return null;
	}

	public tk2dSpriteAnimationClip GetClipById(int id)
	{
		if (id < 0 || id >= clips.Length)
			return null;
		return clips[id];
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	tk2dSpriteAnimationClip currentClip;
	float clipFps = 30f;
	float clipTime;
	int lastFrame = -1;
	bool playing;
	bool paused;

	tk2dSpriteAnimationClip placeholderDefault;

	public tk2dSpriteAnimationClip DefaultClip
	{
		get
		{
			// A missing default clip gives a placeholder here, where tk2d gives null; the result
			// is still null when no "*" row of the placeholder list applies.
			tk2dSpriteAnimationClip clip = Library == null ? null : Library.GetClipById(DefaultClipId);
			if (clip == null)
			{
				if (placeholderDefault == null)
					placeholderDefault = Placeholder(string.Empty);
				clip = placeholderDefault;
			}
			return clip;
		}
	}

	static string[] placeholderRows;

	// The game's animation art is missing: a clip the library lacks is a blank placeholder, as Resources/Animation/PlaceholderClips describes.
	static tk2dSpriteAnimationClip Placeholder(string name)
	{
		if (placeholderRows == null)
		{
			TextAsset rows = Resources.Load<TextAsset>("Animation/PlaceholderClips");
			placeholderRows = rows == null ? new string[0] : rows.text.Split('\n');
		}
		foreach (string row in placeholderRows)
		{
			string[] cols = row.Trim().Split(' ');
			if (cols.Length < 4 || cols[0].StartsWith("#") || (cols[0] != "*" && !name.EndsWith(cols[0])))
				continue;
			tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
			clip.name = name;
			clip.frames = new tk2dSpriteAnimationFrame[int.Parse(cols[1])];
			for (int i = 0; i < clip.frames.Length; i++)
				clip.frames[i] = new tk2dSpriteAnimationFrame();
			clip.fps = float.Parse(cols[2], System.Globalization.CultureInfo.InvariantCulture);
			clip.wrapMode = (tk2dSpriteAnimationClip.WrapMode)Enum.Parse(typeof(tk2dSpriteAnimationClip.WrapMode), cols[3]);
			if (cols.Length > 4)
			{
				string[] frameEvent = cols[4].Split(':');
				tk2dSpriteAnimationFrame frame = clip.frames[int.Parse(frameEvent[0])];
				frame.triggerEvent = true;
				frame.eventInfo = frameEvent[1];
			}
			return clip;
		}
		return null;
	}

	public float ClipFps
	{
		get { return clipFps; }
		set { clipFps = value; }
	}

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = Library == null ? null : Library.GetClipByName(name);
		if (clip == null && currentClip != null && currentClip.name == name)
			clip = currentClip;
		if (clip == null)
			clip = Placeholder(name);
		if (clip == null)
		{
			// tk2d logs an unknown clip name as an error, not a warning, and has no placeholder
			// fallback.
			Debug.LogWarning(string.Format("tk2dSpriteAnimator: no clip named '{0}' in the library of {1}", name, gameObject.name));
			return;
		}
		if (clip == currentClip && playing)
			return;

		currentClip = clip;
		clipFps = clip.fps;
		clipTime = 0f;
		lastFrame = -1;
		playing = clip.frames.Length > 0;
		paused = false;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	void Update()
	{
		if (!playing || paused)
			return;

		tk2dSpriteAnimationClip clip = currentClip;
		int count = clip.frames.Length;
		clipTime += Time.deltaTime * clipFps;
		int frame = (int)clipTime;
		bool finished = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && frame >= count;
		if (finished)
			frame = count - 1;

		// Frames here only carry events; tk2d also switches the sprite to each frame's sprite as
		// it passes.
		while (lastFrame < frame)
		{
			lastFrame++;
			if (clip.frames[lastFrame % count].triggerEvent && AnimationEventTriggered != null)
				AnimationEventTriggered(this, clip, lastFrame % count);
			if (clip != currentClip)
				return;
		}

		if (finished)
		{
			playing = false;
			if (AnimationCompleted != null)
				AnimationCompleted(this, clip);
		}
		else if (clipTime >= count)
		{
			clipTime -= count * (int)(clipTime / count);
			lastFrame = (int)clipTime;
		}
	}
}
