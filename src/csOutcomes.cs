/*
 * Creates one outcome at a time from a positive or a negative prefab list, parents it under this
 * object and activates it. The outcome in play is a static field, so it is shared by every
 * csOutcomes instance, and each Generate call first deactivates and destroys whichever one exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class csOutcomes : csComponent
{
	public enum OutcomeType { Positive, Negative }

	public List<csOutcome> _positiveOutcomesPrefabs = new List<csOutcome>();
	public List<csOutcome> _negativeOutcomesPrefabs = new List<csOutcome>();

	private static csOutcome _outcomeCurrent = null;

	public void Generate(OutcomeType _outcomeType)
	{
		List<csOutcome> outcomes = _outcomeType == OutcomeType.Positive ? _positiveOutcomesPrefabs : _negativeOutcomesPrefabs;

		if (outcomes != null && outcomes.Count > 0)
			Generate(_outcomeType, Random.Range(0, outcomes.Count));
	}

	public void Generate(OutcomeType _outcomeType, int _index)
	{
		DestroyCurrentOutcome();

		List<csOutcome> outcomes = _outcomeType == OutcomeType.Positive ? _positiveOutcomesPrefabs : _negativeOutcomesPrefabs;

		// An index out of range still leaves no outcome in play, since the old one was already
		// destroyed.
		if (outcomes != null && _index >= 0 && _index < outcomes.Count)
			Generate(outcomes[_index]);
	}

	/// <summary>
	/// The current outcome is torn down first; the new one (or null) takes its place.
	/// </summary>
	public void Generate(csOutcome _prefab)
	{
		DestroyCurrentOutcome();

		csOutcome outcome = (_prefab != null) ? Instantiate(_prefab) : null;

		if (outcome)
		{
			if (outcome.transform)
			{
				outcome.transform.SetParent(transform);
				outcome.transform.localPosition = Vector3.zero;
				outcome.transform.localRotation = Quaternion.identity;
				outcome.transform.localScale = Vector3.one;
			}

			outcome.ActivateOutcome();
		}		

		_outcomeCurrent = outcome;
	}

	public void DestroyCurrentOutcome()
	{
		if (_outcomeCurrent && _outcomeCurrent.gameObject)
		{
			_outcomeCurrent.DeactivateOutcome();
			Destroy(_outcomeCurrent.gameObject);
			// Cleared so the index overload's teardown and Generate's own do not deactivate it twice.
			_outcomeCurrent = null;
		}
	}
};
