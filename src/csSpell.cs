/*
 * Runs one spell round as a timed minigame and settles its result in combat. BeginSpell shows
 * localized phrases, starts cycling the thought preview, has the spell activity build thought
 * cards, then calls EndSpell at once, which swaps the UI containers and starts EndSpellHelper.
 * That coroutine waits until the cast time runs out, every positive thought is collected or a
 * negative one is hit, then hurts the loser and, on a death, opens the outcome screen. The thought
 * counters and collision flag are shared state, reset by GenerateThoughts and changed by
 * csThoughtCard through the public Add, Remove and Collide methods.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class csSpell : csComponent
{
    public csOutcomes _outcomes = null;
    private csGUI _gui = null;
    private csActivitySpell _activitySpell = null;
    private csContexts _contexts = null;

    public string _name = string.Empty;

    public string _spellStartPhrase = string.Empty;

    public string _spellEndPhrase = string.Empty;

    public float _spellCastTime = 0.5f;
    private float _showOutcomeDelay = 0.5f;

    public List<Sprite> _imagesPositiveThoughts = new List<Sprite>();

    public List<Sprite> _imagesNegativeThoughts = new List<Sprite>();

    private int _currentThoughtIndex = -1;

    public enum ThoughtType
    {
        Positive = 0,
        Negative
    }

    /// <summary>
    /// Seconds between preview image changes in PermutateThoughtsHelper.
    /// </summary>
    public float _thoughtDuration = 0.05f;

    /// <summary>
    /// Divided by the difficulty in GetPositiveThoughtProbability, so 0.5 at difficulty 2 gives a
    /// 0.25 chance of a positive thought.
    /// </summary>
    public float _positiveThoughtDefaultProbability = 0.5f;
    private ThoughtType _currentThoughtType = ThoughtType.Positive;

    private Coroutine _permutateThoughtsCoroutine = null;
    /// <summary>
    /// These two counts and the flag below are reset by GenerateThoughts; the exit of
    /// EndSpellHelper's loop and the outcome depend only on the positive count and the flag.
    /// </summary>
    private int _negativeThoughtsNumber = 0;
    private int _positiveThoughtsNumber = 0;
    private bool _collidedWithNegativeThought = false;

    private csPlayer _player = null;
    private csLevels _levels = null;
    public List<csButtonSpell> _buttonsSpells = new List<csButtonSpell>();
    private csSoundsPlaybackController _sounds = null;

    private csGUI _GUI
    {
        get
        {
            // Each accessor fetches its singleton on first use and caches it; a null result is not
            // stored, so the next access fetches again.
            return (_gui ?? (_gui = csClassFetcher<csGUI>.GetInstance()));
        }
    }

    private csActivitySpell _ActivitySpell
    {
        get
        {
            // The spell activity is looked up by name and cast; if the GUI is missing or the
            // activity is not a csActivitySpell this yields null.
            return (_activitySpell ?? (_activitySpell = _GUI ? _GUI.GetActivityByName("activitySpell") as csActivitySpell : null));
        }
    }

    private csContexts _Contexts
    {
        get
        {
            return (_contexts ?? (_contexts = csClassFetcher<csContexts>.GetInstance()));
        }
    }

    private csPlayer _Player
    {
        get
        {
            return (_player ?? (_player = csClassFetcher<csPlayer>.GetInstance()));
        }
    }

    private csOpponent _Opponent
    {
        get
        {
            // Not cached: read from the current context on every access, so it follows context
            // changes and is null when no context is current.
            return _Contexts.GetCurrentContext() ? _Contexts.GetCurrentContext()._opponent : null;
        }
    }

    private csLevels _Levels
    {
        get
        {
            return (_levels ?? (_levels = csClassFetcher<csLevels>.GetInstance()));
        }
    }

    private csSoundsPlaybackController _Sounds
    {
        get
        {
            return (_sounds ?? (_sounds = csClassFetcher<csSoundsPlaybackController>.GetInstance()));
        }
    }

    public virtual void BeginSpell()
    {
        // Shake main camera

        csCamera camera = Camera.main ? Camera.main.GetComponent<csCamera>() : null;
        if (camera)
        {
            camera.StartShake();
        }

        // Localize spell start and end phrases

        csLocalization localization = csClassFetcher<csLocalization>.GetInstance();
        // When no localization instance exists, or a translation comes back null, the raw phrase
        // is shown instead.
        string localizedSpellStartPhrase = localization ? localization.GetTranslation(_spellStartPhrase) : null;
        string localizedSpellEndPhrase = localization ? localization.GetTranslation(_spellEndPhrase) : null;

        // Update activity spell

        if (_ActivitySpell)
        {
            // Everything from here to the call to EndSpell is skipped when no spell activity
            // exists, so then only the camera shake takes effect.
            if (_ActivitySpell._textSpellStart)
            {
                _ActivitySpell._textSpellStart.text = (localizedSpellStartPhrase ?? _spellStartPhrase);
                _ActivitySpell._textSpellStart.gameObject.SetActive(true);
            }

            if (_ActivitySpell._textSpellEnd)
            {
                _ActivitySpell._textSpellEnd.text = (localizedSpellEndPhrase ?? _spellEndPhrase);
                _ActivitySpell._textSpellEnd.gameObject.SetActive(true);
            }

            if (_ActivitySpell._imageThoughts)
            {
                _ActivitySpell._imageThoughts.gameObject.SetActive(true);
                // Preview cycling only starts when the thought image exists; EndSpellHelper stops
                // it under the same check.
                StartPermutateThoughts();
            }

            if (_ActivitySpell._positiveOutcome)
            {
                _ActivitySpell._positiveOutcome.SetActive(false);
            }

            if (_ActivitySpell._negativeOutcome)
            {
                _ActivitySpell._negativeOutcome.SetActive(false);
            }

            if (_ActivitySpell._raycastBlock)
            {
                // Blocks UI raycasts for the cast; it is lifted in EndSpellHelper when nobody
                // dies, and in CompleteSpell.
                _ActivitySpell._raycastBlock.gameObject.SetActive(true);
            }

            // Generate thoughts

            GenerateThoughts();
            // Cards and counters are built before the activity receives this spell, the same order
            // used in csThoughtCard.DivideCard.
            _ActivitySpell.SetSpell(this);

            // EndSpell is called straight away: the cast does not wait for input but runs as the
            // timed coroutine EndSpell starts.
            EndSpell();
        }
    }

    public virtual void EndSpell()
    {
        if (_ActivitySpell)
        {
            if (_ActivitySpell._containerNormal)
            {
                _ActivitySpell._containerNormal.SetActive(false);
            }

            if (_ActivitySpell._containerSpell)
            {
                _ActivitySpell._containerSpell.SetActive(true);
            }
        }

        StartCoroutine(EndSpellHelper());
    }

    protected virtual IEnumerator EndSpellHelper()
    {
        float _timeStart = Time.time;
        // Cast time grows with the square root of difficulty: 0.5 s at difficulty 4 becomes 1.0 s,
        // and at difficulty 1 stays 0.5 s.
        float _calculatedSpellCastTime = _spellCastTime * Mathf.Sqrt(GetDifficulty());

        // Checked once per frame and left on whichever comes first: time out, positive count
        // reaching zero, or a negative collision. A round with no positive thoughts leaves before
        // the first frame.
        while (Time.time - _timeStart <= _calculatedSpellCastTime && _positiveThoughtsNumber > 0 && !_collidedWithNegativeThought)
        {
            if (_ActivitySpell && _ActivitySpell._sliderTime)
            {
                // The slider drains from 1 to 0; 0.25 s into a 1.0 s cast it shows 0.75.
                _ActivitySpell._sliderTime.value = 1.0f - Mathf.Clamp((Time.time - _timeStart) / _calculatedSpellCastTime, 0.0f, 1.0f);
            }

            yield return null;
        }

        // Flash

        if (_GUI)
        {
            _GUI.Flash();
        }

        // Update activity spell

        if (_ActivitySpell)
        {
            if (_ActivitySpell._textSpellStart)
            {
                _ActivitySpell._textSpellStart.gameObject.SetActive(false);
            }

            if (_ActivitySpell._textSpellEnd)
            {
                _ActivitySpell._textSpellEnd.gameObject.SetActive(false);
            }

            if (_ActivitySpell._imageThoughts)
            {
                _ActivitySpell._imageThoughts.gameObject.SetActive(false);
                StopPermutateThoughts();
            }

            if (_ActivitySpell._containerNormal)
            {
                _ActivitySpell._containerNormal.SetActive(true);
            }

            if (_ActivitySpell._containerSpell)
            {
                _ActivitySpell._containerSpell.SetActive(false);
            }
        }

        // Play sound end

        if (_Sounds)
        {
            _Sounds.PlaySound("soundSpellEnd");
        }

        // Evaluate outcome

        csOutcomes.OutcomeType _outcomeType = _positiveThoughtsNumber <= 0 && !_collidedWithNegativeThought ? csOutcomes.OutcomeType.Positive : csOutcomes.OutcomeType.Negative;

        // Update characters

        if (_Player && _Player._character && _Opponent && _Opponent._character)
        {
            if (_outcomeType == csOutcomes.OutcomeType.Positive)
            {
                if (_ActivitySpell && _ActivitySpell._positiveOutcome)
                {
                    _ActivitySpell._positiveOutcome.SetActive(true);
                }

                _Opponent._character.Hurt(_Player._character.GetCombatPower());
            }
            else
            {
                if (_ActivitySpell && _ActivitySpell._negativeOutcome)
                {
                    _ActivitySpell._negativeOutcome.SetActive(true);
                }

                _Player._character.Hurt(_Opponent._character.GetCombatPower());
            }

            // Checked after the damage; if both reach zero the opponent's death takes precedence
            // and the outcome is positive.
            bool _deadOpponent = _Opponent._character.GetLifeAmount() <= 0;
            bool _deadPlayer = _Player._character.GetLifeAmount() <= 0;

            if (_deadOpponent || _deadPlayer)
            {
                // Pauses _showOutcomeDelay seconds with the round's outcome image active before
                // the outcome screen opens.
                yield return new WaitForSeconds(_showOutcomeDelay);

                GenerateOutcome(_deadOpponent ? csOutcomes.OutcomeType.Positive : csOutcomes.OutcomeType.Negative);

                if (_deadOpponent)
                {
                    // Only a win completes the current level.
                    _Levels.CompleteCurrentLevel();

                    if (_Sounds)
                    {
                        _Sounds.PlaySound("soundVictory");
                    }
                }
                else if (_Sounds)
                {
                    _Sounds.PlaySound("soundDefeat");
                }

                if (_GUI)
                {
                    _GUI.Flash();
                    _GUI.CloseActivity();
                    _GUI.OpenActivity("activityOutcome");
                }

                if (_Contexts)
                {
                    _Contexts.DeactivateCurrentContext();
                }
            }
            else if (_ActivitySpell && _ActivitySpell._raycastBlock)
            {
                _ActivitySpell._raycastBlock.gameObject.SetActive(false);
            }
        }

        if (_ActivitySpell)
        {
            // Clears the activity's spell reference once the round is settled.
            _ActivitySpell.SetSpell(null);
        }

        CompleteSpell();
    }

    /// <summary>
    /// Stops the camera shake started in BeginSpell and lifts the raycast block; EndSpellHelper
    /// calls it last, and csSpells can also call it directly.
    /// </summary>
    public virtual void CompleteSpell()
    {
        csCamera camera = Camera.main ? Camera.main.GetComponent<csCamera>() : null;
        if (camera)
        {
            camera.StopShake();
        }

        if (_ActivitySpell && _ActivitySpell._raycastBlock)
        {
            _ActivitySpell._raycastBlock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing when no csOutcomes is assigned.
    /// </summary>
    protected virtual void GenerateOutcome(csOutcomes.OutcomeType _outcomeType)
    {
        if (_outcomes)
        {
            _outcomes.Generate(_outcomeType);
        }
    }

    private void StartPermutateThoughts()
    {
        _permutateThoughtsCoroutine = StartCoroutine(PermutateThoughtsHelper());
    }

    private void StopPermutateThoughts()
    {
        // Does nothing if cycling was never started.
        if (_permutateThoughtsCoroutine != null)
        {
            StopCoroutine(_permutateThoughtsCoroutine);
        }
    }

    /// <summary>
    /// Endless loop, ended only by StopPermutateThoughts: every _thoughtDuration seconds it draws a
    /// type with the same probability used for cards and shows a random sprite of that type. A null
    /// or empty list for the drawn type leaves the previous sprite shown.
    /// </summary>
    private IEnumerator PermutateThoughtsHelper()
    {
        _currentThoughtType = ThoughtType.Positive;
        _currentThoughtIndex = -1;

        while (true)
        {
            _currentThoughtType = (Random.Range(0.0f, 1.0f) < GetPositiveThoughtProbability() ? ThoughtType.Positive : ThoughtType.Negative);

            List<Sprite> _imagesThoughts = (_currentThoughtType == ThoughtType.Positive ? _imagesPositiveThoughts : _imagesNegativeThoughts);
            if (_imagesThoughts != null && _imagesThoughts.Count > 0)
            {
                if (_ActivitySpell && _ActivitySpell._imageThoughts)
                {
                    _ActivitySpell._imageThoughts.sprite = _imagesThoughts[Random.Range(0, _imagesThoughts.Count)];
                }
            }

            yield return new WaitForSeconds(_thoughtDuration);
        }
    }

    private void GenerateThoughts()
    {
        // Counters are zeroed before the activity builds its cards, so afterwards they equal the
        // number of cards of each type created below.
        _negativeThoughtsNumber = 0;
        _positiveThoughtsNumber = 0;
        _collidedWithNegativeThought = false;

        if (_ActivitySpell)
        {
            _ActivitySpell.GenerateThoughtCards(GetDifficulty());

            int _thoughtsNumber = _ActivitySpell.GetThoughtsNumber();

            // Generate a positive thought guaranteed

            int _indexPositive = Random.Range(0, _thoughtsNumber);

            // Generate a negative thought guaranteed

            int _indexNegative = -1;
            do
            {
                _indexNegative = Random.Range(0, _thoughtsNumber);
            }
            while (_indexPositive == _indexNegative && _thoughtsNumber >= 2);

            for (int _index = 0; _index < _thoughtsNumber; _index++)
            {
                ThoughtType _thoughtType = ((Random.Range(0.0f, 1.0f) < GetPositiveThoughtProbability() || _index == _indexPositive) && _index != _indexNegative) ? ThoughtType.Positive : ThoughtType.Negative;
                GenerateThought(_index, _thoughtType);
            }

            if (_ActivitySpell._fingerTracker)
            {
                _ActivitySpell._fingerTracker.Reset();
            }
        }
    }

    public void GenerateThought(int _index, ThoughtType _thoughtType)
    {
        // Counts the thought before handing it to the activity; csThoughtCard.DivideCard also
        // calls this for a newly added card, so counts track the cards.
        Sprite _sprite = GetRandomImageThought(_thoughtType);

        if (_thoughtType == ThoughtType.Negative)
        {
            AddNegativeThought();
        }
        else
        {
            AddPositiveThought();
        }

        _ActivitySpell.SetThought(_index, _thoughtType, _sprite);
    }

    /// <summary>
    /// Returns null when the list for that type is null or empty; csThoughtCard.SetThought then
    /// keeps its previous sprite.
    /// </summary>
    public Sprite GetRandomImageThought(ThoughtType _thoughtType)
    {
        Sprite _sprite = null;

        List<Sprite> _imagesThoughts = (_thoughtType == ThoughtType.Positive ? _imagesPositiveThoughts : _imagesNegativeThoughts);
        if (_imagesThoughts != null && _imagesThoughts.Count > 0)
        {
            _sprite = _imagesThoughts[Random.Range(0, _imagesThoughts.Count)];
        }

        return _sprite;
    }

    public void ActivateSpell()
    {
        if (_buttonsSpells != null)
        {
            foreach (csButtonSpell _buttonSpell in _buttonsSpells)
            {
                // Unassigned or destroyed buttons fail Unity's object check and are skipped.
                if (_buttonSpell)
                {
                    _buttonSpell.Activate();
                }
            }
        }
    }

    public void DeactivateSpell()
    {
        if (_buttonsSpells != null)
        {
            foreach (csButtonSpell _buttonSpell in _buttonsSpells)
            {
                if (_buttonSpell)
                {
                    _buttonSpell.Deactivate();
                }
            }
        }
    }

    private float GetPositiveThoughtProbability()
    {
        // Difficulty below 0.5 yields a probability above 1, so every draw is positive; difficulty
        // 2 gives 0.25.
        return _positiveThoughtDefaultProbability / GetDifficulty();
    }

    private float GetDifficulty()
    {
        // Defaults to 1 with no current context, leaving cast time and probability unscaled.
        return _Contexts.GetCurrentContext() ? _Contexts.GetCurrentContext().GetDifficulty() : 1.0f;
    }

    /// <summary>
    /// These counters are not clamped and can go below zero; csThoughtCard calls the Remove methods
    /// when a card is touched.
    /// </summary>
    public void RemoveNegativeThought()
    {
        _negativeThoughtsNumber--;
    }

    public void RemovePositiveThought()
    {
        _positiveThoughtsNumber--;
    }

    public void AddNegativeThought()
    {
        _negativeThoughtsNumber++;
    }

    public void AddPositiveThought()
    {
        _positiveThoughtsNumber++;
    }

    /// <summary>
    /// After the exchange, EndSpellHelper's loop and outcome check read what was the negative count
    /// as the positive one.
    /// </summary>
    public void SwapPositiveNegativeThoughtsNumbers()
    {
        int _auxNegativeThroughNumber = _negativeThoughtsNumber;

        _negativeThoughtsNumber = _positiveThoughtsNumber;
        _positiveThoughtsNumber = _auxNegativeThroughNumber;
    }

    /// <summary>
    /// Sets the flag that ends EndSpellHelper's loop at its next check and forces a negative
    /// outcome; the negative count also drops by one.
    /// </summary>
    public void CollideWithNegativeThought()
    {
        RemoveNegativeThought();
        _collidedWithNegativeThought = true;
    }
}
