/*
 * Base outcome that, when activated, fills the outcome activity's header and footer texts from its
 * phrase keys; subclasses add effects by overriding the virtual activate and deactivate methods.
 */
using UnityEngine;
using System;

public class csOutcome : csComponent
{
	public string _name = string.Empty;
	public string _type = string.Empty;
	public string _headerPhrase = string.Empty;
	public string _footerPhrase = string.Empty;

	private csGUI _gui = null;
	private csActivityOutcome _activityOutcome = null;

	private csGUI _GUI
	{
		get { return _gui ?? (_gui = csClassFetcher<csGUI>.GetInstance()); }
	}

	private csActivityOutcome _ActivityOutcome
	{
		get { return _activityOutcome ?? (_activityOutcome = _GUI ? _GUI.GetActivityByName("activityOutcome") as csActivityOutcome : null); }
	}

	public virtual void ActivateOutcome()
	{
		if (_ActivityOutcome)
		{
			csLocalization localization = csClassFetcher<csLocalization>.GetInstance();

			// Without csLocalization, or without a translation, the keys are shown unchanged.
			string headerPhrase = localization ? (localization.GetTranslation(_headerPhrase) ?? _headerPhrase) : _headerPhrase;
			string footerPhrase = localization ? (localization.GetTranslation(_footerPhrase) ?? _footerPhrase) : _footerPhrase;

			if (_ActivityOutcome._textHeader)
				_ActivityOutcome._textHeader.text = headerPhrase.Replace("<NEWLINE>", Environment.NewLine);

			if (_ActivityOutcome._textFooter)
				_ActivityOutcome._textFooter.text = footerPhrase.Replace("<NEWLINE>", Environment.NewLine);
		}
	}

	/// <summary>
	/// Empty in the base class; csOutcomes calls it just before destroying the outcome.
	/// </summary>
	public virtual void DeactivateOutcome()
	{
		// override to deactivate
	}
};
