/*
 * Player counterpart of csOpponent: it drives the player health slider of the spell activity from
 * life changes, heals its csCharacter on Reset, registers with csInput at Start, and keeps the
 * player's name in PlayerPrefs.
 */
using UnityEngine;

public class csPlayer : csListener, csICharacterController
{
	public csCharacter _character = null;

	private csGUI _gui = null;
	private csActivitySpell _activitySpell = null;

	public string _name
	{
		// Reads an empty string until a name has been set; each assignment is written to disk at
		// once by PlayerPrefs.Save.
		get { return PlayerPrefs.GetString("player_name", string.Empty); }
		set { PlayerPrefs.SetString("player_name", value); PlayerPrefs.Save(); }
	}

	private csGUI _GUI
	{
		get { return _gui ?? (_gui = csClassFetcher<csGUI>.GetInstance()); }
	}

	private csActivitySpell _ActivitySpell
	{
		get { return _activitySpell ?? (_activitySpell = _GUI ? _GUI.GetActivityByName("activitySpell") as csActivitySpell : null); }
	}

	protected void Start()
	{
		csInput input = csClassFetcher<csInput>.GetInstance();

		if (input)
			input.AddListener(this);
	}

	public override void UpdateListener(object[] _arguments)
	{
		csArgumentsReader arguments = new csArgumentsReader(_arguments);

		if (arguments != null)
		{
		}
	}

	public void Reset()
	{
		if (_character)
			_character.Heal();
	}

	public void Die()
	{
	}

	public void OnLifeAmountChanged(float _lifeAmount, float _maximumLifeAmount)
	{
		if (_ActivitySpell && _ActivitySpell._sliderPlayerHealth)
		{
			_ActivitySpell._sliderPlayerHealth.value = _lifeAmount / _maximumLifeAmount;

			Animation animation = _ActivitySpell._sliderPlayerHealth.GetComponent<Animation>();

			// Full life, compared with a float tolerance, updates the slider without playing its
			// animation.
			if (!Mathf.Approximately(_lifeAmount, _maximumLifeAmount) && animation)
				animation.Play();
		}
	}
};
