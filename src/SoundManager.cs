using System.Collections.Generic;
using UnityEngine;

// Which named sounds are playing or paused. Audio is a device: no sound is made.
public class SoundManager : MonoBehaviour
{
	static SoundManager instance;
	public static SoundManager Instance { get { return instance; } }

	// The sounds of the race, paused with the game.
	public string[] gameplaySounds = new string[0];

	HashSet<string> playing = new HashSet<string>();
	HashSet<string> paused = new HashSet<string>();
	// Sounds that PauseGameplaySounds and PauseAllSounds paused, brought back on resume.
	HashSet<string> pausedGameplay = new HashSet<string>();
	HashSet<string> pausedAll = new HashSet<string>();

	void Awake()
	{
		instance = this;
	}

	// Plays the sound from its start.
	public void Play(string name)
	{
		paused.Remove(name);
		pausedGameplay.Remove(name);
		pausedAll.Remove(name);
		playing.Add(name);
	}

	public void Stop(string name)
	{
		playing.Remove(name);
		paused.Remove(name);
		pausedGameplay.Remove(name);
		pausedAll.Remove(name);
	}

	public void Pause(string name)
	{
		if (playing.Remove(name))
			paused.Add(name);
	}

	public void PauseGameplaySounds()
	{
		foreach (string name in gameplaySounds)
		{
			if (playing.Contains(name))
			{
				Pause(name);
				pausedGameplay.Add(name);
			}
		}
	}

	public void ResumeGameplaySounds()
	{
		Resume(pausedGameplay);
	}

	public void PauseAllSounds()
	{
		foreach (string name in new List<string>(playing))
		{
			Pause(name);
			pausedAll.Add(name);
		}
	}

	public void ResumeAllSounds()
	{
		Resume(pausedAll);
	}

	void Resume(HashSet<string> names)
	{
		foreach (string name in names)
		{
			if (paused.Remove(name))
				playing.Add(name);
		}
		names.Clear();
	}

	public bool IsPlaying(string name)
	{
		return playing.Contains(name);
	}

	public bool IsPaused(string name)
	{
		return paused.Contains(name);
	}
}
