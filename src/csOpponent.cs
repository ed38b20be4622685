/*
 * Shows an opponent's life on the opponent health slider of the spell activity and heals its
 * csCharacter on Reset; the GUI and activity are looked up lazily and cached once found.
 */
using UnityEngine;

public class csOpponent : csComponent, csICharacterController
{
	public csCharacter _character = null;

	private csGUI _gui = null;
	private csActivitySpell _activitySpell = null;

	private csGUI _GUI
	{
		get { return _gui ?? (_gui = csClassFetcher<csGUI>.GetInstance()); }
	}

	private csActivitySpell _ActivitySpell
	{
		get { return _activitySpell ?? (_activitySpell = _GUI ? _GUI.GetActivityByName("activitySpell") as csActivitySpell : null); }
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
		if (_ActivitySpell && _ActivitySpell._sliderOpponentHealth)
		{
			// Shows the life fraction, e.g. 30 of 120 gives 0.25; the slider's Animation plays on
			// any change except a return to full life.
			_ActivitySpell._sliderOpponentHealth.value = _lifeAmount / _maximumLifeAmount;

			Animation animation = _ActivitySpell._sliderOpponentHealth.GetComponent<Animation>();

			if (!Mathf.Approximately(_lifeAmount, _maximumLifeAmount) && animation)
				animation.Play();
		}
	}
};
