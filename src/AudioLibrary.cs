using UnityEngine;

public class AudioLibrary : MonoBehaviour
{
	public static Transform audioListenerTransform;


	// this is the singleton instance
	public static AudioLibrary instance;

	public AudioClip titleMusic;
	public AudioClip[] gameMusics;
    public AudioClip uiClick;
    public AudioClip critterDie;
    public AudioClip critterGoHome;
    public AudioClip split;
    public AudioClip unsplit;
    public AudioClip dragSplit;
    public AudioClip takeoff;


    /// <summary>
    /// Falls back to Globals.audioLibrary when no instance was assigned; it returns null if that is
    /// also unset.
    /// </summary>
    public static AudioLibrary list
	{
		get
		{
			if (instance == null)
			{
				instance = Globals.audioLibrary;
			}

			return instance;
		}
	}


    /**
	 * Plays a one-shot sound at a game object's position (positional audio).
	 *
	 * @param clip The audio clip to play
	 * @param xform The object being tracked
	 * @param vol The volume for this sound, from 0 - 1
	 *
	 * @return The playing sound object, which can be controlled
	 */
	public static SoundKit.SKSound sfxPoint(AudioClip clip, Transform xform, float vol = 1)
	{
		// Samples the position once, so the sound stays where the object was when it started. Use
		// sfxTracked to follow the object.
		return sfxPoint(clip, xform.position, vol);
	}


	/**
	 * Plays a one-shot sound at a world position (positional audio).
	 *
	 * @param clip The audio clip to play
	 * @param position The world position where the sound will be played
	 * @param vol The volume for this sound, from 0 - 1
	 *
	 * @return The playing sound object, which can be controlled
	 */
	public static SoundKit.SKSound sfxPoint(AudioClip clip, Vector3 worldPosition, float vol = 1)
	{
		// trigger the sound
		SoundKit.SKSound sound = SoundKit.instance.playSound(clip, vol, 1f, 0f);

		// if we got a successful playing sound
		if (sound != null)
			sound.UpdatePositionalAudio(worldPosition, audioListenerTransform.position);

		// audioListenerTransform must be set before any positional sound plays, because its
		// position is read whenever a sound starts.
		return sound;
	}


	/**
	 * Plays a tracked sound that follows an object (tracked audio).
	 *
	 * @param clip The audio clip to play
	 * @param xform The object being tracked
	 * @param vol The volume for this sound, from 0 - 1
	 */
	public static SoundKit.SKSound sfxTracked(AudioClip clip, Transform xform, float vol = 1, bool loop = false)
	{
		SoundKit.SKSound sound = SoundKit.instance.playSound(clip, vol, 1f, 0f);

		// no sound was played, so there is nothing to track
		if (sound == null)
			return null;

		// send this to trackAudio
		sound.setTracked(xform, audioListenerTransform);
		// Looping is applied after tracking starts, on the same sound, so a looped tracked sound
		// keeps following the object.
		sound.setLoop(loop);

		return sound;
	}


	/**
	 * Plays a sound (non-positional).
	 *
	 * @param clip The audio clip to play
	 * @param vol The volume for this sound, from 0 - 1
	 */
	public static SoundKit.SKSound sfx(AudioClip clip, float vol = 1)
	{
		return SoundKit.instance.playSound(clip, vol);
	}


	/**
	 * Plays a sound on an infinite loop (non-positional).
	 * @param clip The audio clip to play
	 *
	 * @return The loopedSound object
	 */
	public static SoundKit.SKSound sfxLoop(AudioClip clip)
	{
		return SoundKit.instance.playSoundLooped(clip);
	}


	public static void music(AudioClip clip)
	{
		SoundKit.instance.playBackgroundMusic(clip, true, true, true, 2f, 2f);
	}
}
