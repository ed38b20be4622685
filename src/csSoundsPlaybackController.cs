/*
 * Forwards sound requests to the csSoundsContainer found at Start; any call made before Start, or
 * when no container was found, does nothing.
 */
using UnityEngine;

public class csSoundsPlaybackController : csComponent
{
	private csSoundsContainer _soundsContainer = null;

	protected void Start()
	{
		_soundsContainer = csClassFetcher<csSoundsContainer>.GetInstance();
	}

	public void MuteSound(bool _mute)
	{
		if (_soundsContainer)
			_soundsContainer.Mute(_mute);
	}

	public void PlaySound(string _name)
	{
		if (_soundsContainer)
			_soundsContainer.Play(_name);
	}

	public void StopSound(string _name)
	{
		if (_soundsContainer)
			_soundsContainer.Stop(_name);
	}

	public void PauseSound(string _name)
	{
		if (_soundsContainer)
			_soundsContainer.Pause(_name);
	}
};
