/*
 * Singleton that owns the game's AudioSources, addressed by GameObject name, and applies a global
 * mute saved in PlayerPrefs and a pitch that follows game speed. It subscribes to scene loads in
 * Awake and unsubscribes in OnDestroy; on each load it stops the sources flagged in
 * _reinitializeOnStart. Mute is read back in Start and written on quit and on destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class csSoundsContainer : csSingletonComponent
{
	private csApplication _application = null;

	/// <summary>
	/// Starts at -1 so that the first Update reading a different pitch writes it to every source.
	/// </summary>
	private float _pitch = -1;
	private bool _mute = false;

	public AudioSource[] _sounds = null;
	public bool[] _reinitializeOnStart = null;

	protected void OnSceneLoaded(Scene _scene, LoadSceneMode _loadSceneMode)
	{
		_application = csClassFetcher<csApplication>.GetInstance();

		if (_sounds == null || _reinitializeOnStart == null)
			return;
		// Flags pair with sources by position, so arrays of different lengths make the whole stop
		// pass skip.
		if (_sounds.Length != _reinitializeOnStart.Length)
			return;

		for (int i = 0; i < _sounds.Length; i++)
		{
			if (_reinitializeOnStart[i] && _sounds[i] != null)
				_sounds[i].Stop();
		}
	}

	public void Play(string _name)
	{
		AudioSource sound = null;

		if (_sounds != null)
		{
			for (int i = 0; i < _sounds.Length; i++)
			{
				// The loop does not stop at a match, so when several sources share a name the last
				// one in the array is used.
				if (_sounds[i] && _sounds[i].name.Equals(_name))
					sound = _sounds[i];
			}
		}

		if (sound)
			sound.Play();
	}

	public void Pause(string _name)
	{
		AudioSource sound = null;

		if (_sounds != null)
		{
			for (int i = 0; i < _sounds.Length; i++)
			{
				if (_sounds[i] && _sounds[i].name.Equals(_name))
					sound = _sounds[i];
			}
		}

		if (sound)
			sound.Pause();
	}

	public void Stop(string _name)
	{
		AudioSource sound = null;

		if (_sounds != null)
		{
			for (int i = 0; i < _sounds.Length; i++)
			{
				if (_sounds[i] && _sounds[i].name.Equals(_name))
					sound = _sounds[i];
			}
		}

		if (sound)
			sound.Stop();
	}

	public void Mute(bool _state)
	{
		_mute = _state;

		if (_sounds != null)
		{
			for (int i = 0; i < _sounds.Length; i++)
			{
				if (_sounds[i])
					_sounds[i].mute = _mute;
			}
		}
	}

	public bool IsMute()
	{
		return _mute;
	}

	protected void Start()
	{
		_application = csClassFetcher<csApplication>.GetInstance();

		LoadData();
	}

	protected void OnApplicationQuit()
	{
		SaveData();
	}

	protected override void Awake()
	{
		base.Awake();

		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		SceneManager.sceneLoaded -= OnSceneLoaded;

		SaveData();
	}

	public void LoadData()
	{
		if (PlayerPrefs.GetInt("_mute", 0) == 1)
			Mute(true);
		else
			Mute(false);
	}

	public void SaveData()
	{
		if (_mute)
			PlayerPrefs.SetInt("_mute", 1);
		else
			PlayerPrefs.SetInt("_mute", 0);

		PlayerPrefs.Save();
	}

	protected void Update()
	{
		float pitch = _pitch;

		if (_application)
			_pitch = _application.IsPaused() ? 1 : _application.GetCachedTimeScale();

		if (!Mathf.Approximately(pitch, _pitch))
		{
			for (int i = 0; i < _sounds.Length; i++)
			{
				if (_sounds[i])
					_sounds[i].pitch = _pitch;
			}
		}
	}
};
