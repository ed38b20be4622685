/// <summary>
/// Bonus that turns every card still shown into the other type and swaps the spell's remaining
/// counts to match.
/// </summary>
public class csBonusSwap : csBonus
{
    public override void InteractWithFinger()
    {
        base.InteractWithFinger();

        if (!_ActivitySpell)
        {
            return;
        }

        csSpell _spell = null;

        foreach (csThoughtCard _thoughtCard in _ActivitySpell.GetThoughtCards())
        {
            if (_thoughtCard._wrapper && _thoughtCard._wrapper.activeSelf && _thoughtCard.GetSpell())
            {
                _spell = _thoughtCard.GetSpell();

                csSpell.ThoughtType _thoughtType = (_thoughtCard.GetThoughtType() == csSpell.ThoughtType.Positive ? csSpell.ThoughtType.Negative : csSpell.ThoughtType.Positive);
                _thoughtCard.SetThought(_thoughtType, _spell.GetRandomImageThought(_thoughtType));
            }
        }

        if (_spell)
        {
            _spell.SwapPositiveNegativeThoughtsNumbers();
        }
    }

    public override void StopInteractionEffect()
    {
    }
}
