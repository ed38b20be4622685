/*
 * Deals thought cards for the spell duel from an object pool and keeps them in a list. It then
 * hands them a thought type and sprite by index, or a spell. Each card sits in a child of a pooled
 * instance. Before each new deal, that parent instance goes back to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The spell duel screen. It deals the thought cards of a cast from the object pool.
/// </summary>
public class csActivitySpell : csActivity
{
    public Text _textSpellStart;
    public Text _textSpellEnd;
    public Image _imageThoughts;
    public GameObject _positiveOutcome;
    public GameObject _negativeOutcome;
    public GameObject _containerNormal;
    public GameObject _containerSpell;
    public Image _raycastBlock;
    public Slider _sliderTime;
    public Slider _sliderPlayerHealth;
    public Slider _sliderOpponentHealth;
    public csAttachToTransform _finger;
    public csFingerTracker _fingerTracker;

    public csObjectPooling _objectPooling;
    public GameObject _thoughtCardPrefab;
    /// <summary>
    /// This is how many cards GenerateThoughtCards asks for. GetThoughtsNumber counts the cards
    /// actually dealt, which is fewer when the pool returns nothing or an instance without a card.
    /// </summary>
    public int _thoughtsNumber = 4;

    private List<csThoughtCard> _thoughtCards = new List<csThoughtCard>();

    public override string GetName()
    {
        return "activitySpell";
    }

    public override void UpdateUI(object[] _arguments)
    {
    }

    /// <summary>
    /// Puts the cards of the last cast back in the pool and deals _thoughtsNumber new ones. A pooled
    /// object holds the card beside the target it wanders after.
    /// </summary>
    public void GenerateThoughtCards(float _difficulty)
    {
        foreach (csThoughtCard _thoughtCard in _thoughtCards)
        {
            // The card's parent is the pooled instance, since GenerateThoughtCard found the card
            // among the children of what PopInstance returned.
            _objectPooling.PushInstance(_thoughtCard.transform.parent.gameObject);
        }

        // The list is cleared after pushing, so the next deal does not push these instances again.
        _thoughtCards.Clear();

        for (int _index = 0; _index < _thoughtsNumber; _index++)
        {
            GenerateThoughtCard(_difficulty, null);
        }
    }

    public void GenerateThoughtCard(float _difficulty, csThoughtCard _cloneOf)
    {
        // Instances are looked up by the prefab's name.
        GameObject _instance = _objectPooling.PopInstance(_thoughtCardPrefab.name);
        csThoughtCard _thoughtCard = _instance ? _instance.GetComponentInChildren<csThoughtCard>() : null;

        // With no instance, or none holding a card, nothing is added, and the deal ends short by
        // one.
        if (_thoughtCard)
        {
            // The type is set from the difficulty before Reset, which gets the card to copy or
            // null.
            _thoughtCard.SetThoughtCardType(_difficulty);
            _thoughtCard.Reset(_cloneOf);
            _thoughtCards.Add(_thoughtCard);
        }
    }

    public int GetThoughtsNumber()
    {
        return _thoughtCards.Count;
    }

    public void SetThought(int _index, csSpell.ThoughtType _thoughtType, Sprite _sprite)
    {
        // _index must be below GetThoughtsNumber(), or the list indexer throws
        // ArgumentOutOfRangeException.
        _thoughtCards[_index].SetThought(_thoughtType, _sprite);
    }

    public void SetSpell(csSpell _spell)
    {
        foreach (csThoughtCard _thoughtCard in _thoughtCards)
        {
            _thoughtCard.SetSpell(_spell);
        }
    }

    public List<csThoughtCard> GetThoughtCards()
    {
        // This is the live list, not a copy, so callers such as csBonusSwap see the cards of the
        // current deal.
        return _thoughtCards;
    }
}
