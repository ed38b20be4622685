/*
 * Drives one thought card in the spell activity: it reacts to the tracked finger and keeps
 * choosing where its target transform should go. In Update, while the wrapper is active, a finger
 * within touch distance triggers InteractWithTarget, which updates the owning csSpell's counters,
 * hides the card and plays a sound. Otherwise, once per _timeUpdateDelay, the target moves to a
 * random point in the upper half of the screen, or onto the finger for a negative Following card,
 * and a Dividing card may split. Reset shows the card again and places it.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class csThoughtCard : csComponent
{
    public GameObject _wrapper = null;
    public Image _imageThought = null;

    private csSpell.ThoughtType _thoughtType = csSpell.ThoughtType.Positive;
    private csSpell _spell = null;
    private csAttachToTransform _finger = null;
    private RectTransform _rectFinger = null;
    private RectTransform _rectThought = null;
    public RectTransform _thoughtCardTarget = null;
    private csGUI _gui = null;
    private csActivitySpell _activitySpell = null;
    private csSoundsPlaybackController _sounds = null;

    public csAttachToTransform _attach = null;
    public Image _updateFlash = null;
    public List<Image> _imagesBorders = new List<Image>();
    public Color _colorPositiveThought = Color.white;
    public Color _colorNegativeThought = Color.white;

    /// <summary>
    /// With the default 1 s delay and _divideThoughtCardProbability, a Dividing card splits with a
    /// 0.15 chance each second.
    /// </summary>
    private float _timeUpdateDelay = 1.0f;
    private float _timeLastUpdate = float.NegativeInfinity;

    public float _attachInitialSmoothPositionDelta = 0.5f;

    public enum ThoughtCardType
    {
        Normal = 0,
        Following,
        Dividing
    }

    private float _thoughtCardTypeFollowingDifficulty = 1.5f;
    private float _thoughtCardTypeFollowingProbability = 0.25f;
    private float _thoughtCardTypeDividingDifficulty = 2.5f;
    private float _thoughtCardTypeDividingProbability = 0.33f;
    public ThoughtCardType _thoughtCardType = ThoughtCardType.Normal;

    private float _divideThoughtCardProbability = 0.15f;

    private csAttachToTransform _Finger
    {
        get
        {
            // Finger and finger rect come from the spell activity on first use and stay cached
            // once found.
            return (_finger ?? (_finger = _ActivitySpell ? _ActivitySpell._finger : null));
        }
    }

    private RectTransform _RectFinger
    {
        get
        {
            return (_rectFinger ?? (_rectFinger = _Finger ? _Finger.GetComponent<RectTransform>() : null));
        }
    }

    private RectTransform _RectThought
    {
        get
        {
            return (_rectThought ?? (_rectThought = GetComponent<RectTransform>()));
        }
    }

    private csGUI _GUI
    {
        get
        {
            return (_gui ?? (_gui = csClassFetcher<csGUI>.GetInstance()));
        }
    }

    private csActivitySpell _ActivitySpell
    {
        get
        {
            return (_activitySpell ?? (_activitySpell = _GUI ? _GUI.GetActivityByName("activitySpell") as csActivitySpell : null));
        }
    }

    private float _minDistanceToTargetToInteract
    {
        get
        {
            // Touch distance is half the summed widths, scaled by the GUI's x scale: widths 100
            // and 80 at scale 0.5 give 45. It is 0 when any piece is missing.
            return _RectFinger && _RectThought && _GUI ? (_RectFinger.rect.width + _RectThought.rect.width) / 2.0f * _GUI.transform.localScale.x : 0.0f;
        }
    }

    private csSoundsPlaybackController _Sounds
    {
        get
        {
            return (_sounds ?? (_sounds = csClassFetcher<csSoundsPlaybackController>.GetInstance()));
        }
    }

    public void SetThought(csSpell.ThoughtType _thoughtType, Sprite _sprite)
    {
        if (_sprite != null)
        {
            // A null sprite leaves the current image in place.
            _imageThought.sprite = _sprite;
        }

        this._thoughtType = _thoughtType;

        if (_imagesBorders != null)
        {
            foreach (Image _imageBorder in _imagesBorders)
            {
                if (_imageBorder != null)
                {
                    _imageBorder.color = (_thoughtType == csSpell.ThoughtType.Positive ? _colorPositiveThought : _colorNegativeThought);
                }
            }
        }
    }

    public void SetSpell(csSpell _spell)
    {
        this._spell = _spell;
    }

    public void InteractWithTarget(bool _safe = false)
    {
        if (_spell)
        {
            // A negative card makes the cast fail unless _safe, which only lowers the negative
            // count.
            if (_thoughtType == csSpell.ThoughtType.Negative)
            {
                if (!_safe)
                {
                    _spell.CollideWithNegativeThought();
                }
                else
                {
                    _spell.RemoveNegativeThought();
                }
            }
            else
            {
                _spell.RemovePositiveThought();
            }
        }

        if (_wrapper)
        {
            // Hiding the wrapper stops Update from handling this card again until Reset.
            _wrapper.SetActive(false);
        }

        if (_Sounds)
        {
            _Sounds.PlaySound("soundCollect");
        }
    }

    public void Reset(csThoughtCard _cloneOf = null)
    {
        if (_wrapper)
        {
            _wrapper.SetActive(true);
        }

        if (_RectThought)
        {
            // A card made from another starts at that card's position; otherwise at a random
            // point.
            _RectThought.position = (_cloneOf && _cloneOf._RectThought ? _cloneOf._RectThought.position : GetRandomPointOnScreen());
        }

        if (_updateFlash)
        {
            // The flash becomes opaque white here and Update fades it out.
            _updateFlash.color = Color.white;
        }
    }

    protected void Update()
    {
        if (_wrapper && _wrapper.activeSelf)
        {
            if (_RectFinger && _RectThought && Vector2.Distance(_RectFinger.position, _RectThought.position) <= _minDistanceToTargetToInteract)
            {
                InteractWithTarget();
            }

            // Otherwise the card retargets once per _timeUpdateDelay. Because _timeLastUpdate starts
            // at negative infinity, it also retargets on the first frame.
            else if (Time.time - _timeLastUpdate >= _timeUpdateDelay)
            {
                _timeLastUpdate = Time.time;

                if (_thoughtCardTarget)
                {
                    // Only negative Following cards chase the finger; a positive Following card
                    // still gets random points.
                    _thoughtCardTarget.position = (_thoughtCardType == ThoughtCardType.Following && _RectFinger && _thoughtType == csSpell.ThoughtType.Negative ? _RectFinger.position : GetRandomPointOnScreen());
                }

                if (_thoughtCardType == ThoughtCardType.Dividing && Random.Range(0.0f, 1.0f) < _divideThoughtCardProbability)
                {
                    DivideCard();
                }
            }

            float _lerpSpeed = 10.0f;
            if (_updateFlash)
            {
                // A factor of 10 × deltaTime means each frame at 60 fps covers about a sixth of
                // the remaining way to transparent; the fade only runs while the wrapper is
                // active.
                _updateFlash.color = Color.Lerp(_updateFlash.color, new Color(1.0f, 1.0f, 1.0f, 0.0f), _lerpSpeed * Time.deltaTime);
            }
        }
    }

    private Vector3 GetRandomPointOnScreen()
    {
        // x anywhere across the screen width, y in the upper half of the screen height, in pixels.
        return Vector3.right * Random.Range(0.0f, Screen.width) + Vector3.up * Random.Range(Screen.height / 2.0f, Screen.height);
    }

    public void SetThoughtCardType(float _difficulty)
    {
        // Following is tried first, so from difficulty 2.5 a card is Following 25%, Dividing about
        // 0.75 × 0.33 ≈ 25%, otherwise Normal; from 1.5 to below 2.5 only Following can occur;
        // below 1.5 every card is Normal.
        if (_difficulty >= _thoughtCardTypeFollowingDifficulty && Random.Range(0.0f, 1.0f) < _thoughtCardTypeFollowingProbability)
        {
            SetThoughtCardType(ThoughtCardType.Following);
        }
        else if (_difficulty >= _thoughtCardTypeDividingDifficulty && Random.Range(0.0f, 1.0f) < _thoughtCardTypeDividingProbability)
        {
            SetThoughtCardType(ThoughtCardType.Dividing);
        }
        else
        {
            SetThoughtCardType(ThoughtCardType.Normal);
        }
    }

    public void SetThoughtCardType(ThoughtCardType _thoughtCardType)
    {
        this._thoughtCardType = _thoughtCardType;
    }

    private void DivideCard()
    {
        if (_ActivitySpell)
        {
            _ActivitySpell.GenerateThoughtCard(0.0f, this);
            _ActivitySpell.SetSpell(_spell);
        }

        if (_spell && _ActivitySpell)
        {
            // The new card is taken to be the last one: it is registered at index count − 1 with
            // this card's type, raising the matching counter.
            _spell.GenerateThought(_ActivitySpell.GetThoughtsNumber() - 1, _thoughtType);
        }

        if (_updateFlash)
        {
            _updateFlash.color = Color.white;
        }
    }

    public csSpell.ThoughtType GetThoughtType()
    {
        return _thoughtType;
    }

    public csSpell GetSpell()
    {
        return _spell;
    }
}
