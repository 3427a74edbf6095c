// Stand-in for SoundKit, written for this project from its callers: no audio device, it keeps the playing sounds and their state.
using System.Collections.Generic;
using UnityEngine;

public class SoundKit : MonoBehaviour
{
	static SoundKit _instance;
	public float musicVolume = 1f;
	public SKSound backgroundSound;
	public List<SKSound> sounds = new List<SKSound>();

	public static SoundKit instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("SoundKit");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SoundKit>();
			}
			return _instance;
		}
	}

	public SKSound playSound(AudioClip clip, float volume)
	{
		return playSound(clip, volume, 1f, 0f);
	}

	public SKSound playSound(AudioClip clip, float volume, float pitch, float pan)
	{
		var sound = new SKSound(clip, volume, pitch, pan);
		sounds.Add(sound);
		return sound;
	}

	public SKSound playSoundLooped(AudioClip clip)
	{
		var sound = playSound(clip, 1f);
		sound.setLoop(true);
		return sound;
	}

	public void playBackgroundMusic(AudioClip clip, bool loop, bool fadeOutPrevious, bool fadeIn, float fadeOutDuration, float fadeInDuration)
	{
		if (backgroundSound != null && backgroundSound.isPlaying)
			backgroundSound.fadeOut(fadeOutPrevious ? fadeOutDuration : 0f, true);
		backgroundSound = playSound(clip, musicVolume);
		backgroundSound.setLoop(loop);
		if (fadeIn)
		{
			backgroundSound.Volume = 0f;
			backgroundSound.fadeTo(musicVolume, fadeInDuration, false);
		}
	}

	void Update()
	{
		foreach (var sound in sounds.ToArray())
			sound.advance(Time.unscaledDeltaTime);
	}

	public class SKSound
	{
		public AudioClip clip;
		public float pan;
		public bool loop, isPlaying = true;
		float baseVolume, elapsed, fadeFrom, fadeTarget, fadeDuration, fadeTime;
		bool fading, stopAfterFade;
		Transform source, listener;

		public float Volume { get; set; }
		public float Pitch { get; set; }

		internal SKSound(AudioClip clip, float volume, float pitch, float pan)
		{
			this.clip = clip;
			baseVolume = Volume = volume;
			Pitch = pitch;
			this.pan = pan;
		}

		public void setLoop(bool loop)
		{
			this.loop = loop;
		}

		public void fadeOut(float duration, bool stop)
		{
			fadeTo(0f, duration, stop);
		}

		internal void fadeTo(float volume, float duration, bool stop)
		{
			fadeFrom = Volume;
			fadeTarget = volume;
			fadeDuration = duration;
			fadeTime = 0f;
			fading = true;
			stopAfterFade = stop;
		}

		// Pan is the source's x offset from the listener over 10 units, clamped to -1..1; the volume falls
		// linearly from the played volume to 0 at 40 units of x-y distance.
		public void UpdatePositionalAudio(Vector3 sourcePosition, Vector3 listenerPosition)
		{
			float dx = sourcePosition.x - listenerPosition.x, dy = sourcePosition.y - listenerPosition.y;
			pan = Mathf.Clamp(dx / 10f, -1f, 1f);
			Volume = baseVolume * Mathf.Clamp01(1f - Mathf.Sqrt(dx * dx + dy * dy) / 40f);
		}

		public void setTracked(Transform source, Transform listener)
		{
			this.source = source;
			this.listener = listener;
		}

		public void stop()
		{
			isPlaying = false;
			fading = false;
			if (_instance != null)
				_instance.sounds.Remove(this);
		}

		internal void advance(float deltaTime)
		{
			if (!isPlaying)
				return;
			if (source != null && listener != null)
			{
				UpdatePositionalAudio(source.position, listener.position);
				fadeFrom = Volume;
			}
			if (fading)
			{
				fadeTime += deltaTime;
				float t = fadeDuration > 0f ? Mathf.Clamp01(fadeTime / fadeDuration) : 1f;
				Volume = fadeFrom + (fadeTarget - fadeFrom) * t;
				if (t >= 1f)
				{
					fading = false;
					if (stopAfterFade)
					{
						stop();
						return;
					}
				}
			}
			elapsed += deltaTime;
			if (!loop && elapsed >= (clip != null ? clip.length : 0f))
				stop();
		}
	}
}
