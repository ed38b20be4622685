/*
 * Holds a list of csSpell components and forwards BeginSpell, EndSpell and CompleteSpell calls to
 * the one chosen by list index or by its _name. An index out of range, a name with no match, or a
 * null entry makes the call do nothing.
 */
using System.Collections.Generic;

public class csSpells : csComponent
{
    public List<csSpell> _spells = new List<csSpell>();

    private csSpell GetSpell(int _index)
    {
        return _spells != null && _index >= 0 && _index < _spells.Count ? _spells[_index] : null;
    }

    /// <summary>
    /// Returns the first spell whose _name matches exactly, case-sensitive; null and destroyed
    /// entries are skipped.
    /// </summary>
    private csSpell GetSpell(string _name)
    {
        if (_spells != null)
        {
            foreach (csSpell _spell in _spells)
            {
                if (_spell != null && _spell._name.Equals(_name))
                {
                    return _spell;
                }
            }
        }

        return null;
    }

    public void BeginSpell(int _index)
    {
        csSpell _spell = GetSpell(_index);
        if (_spell)
        {
            _spell.BeginSpell();
        }
    }

    public void EndSpell(int _index)
    {
        csSpell _spell = GetSpell(_index);
        if (_spell)
        {
            _spell.EndSpell();
        }
    }

    public void CompleteSpell(int _index)
    {
        csSpell _spell = GetSpell(_index);
        if (_spell)
        {
            _spell.CompleteSpell();
        }
    }

    public void BeginSpell(string _name)
    {
        csSpell _spell = GetSpell(_name);
        if (_spell)
        {
            _spell.BeginSpell();
        }
    }

    public void EndSpell(string _name)
    {
        csSpell _spell = GetSpell(_name);
        if (_spell)
        {
            _spell.EndSpell();
        }
    }

    public void CompleteSpell(string _name)
    {
        csSpell _spell = GetSpell(_name);
        if (_spell)
        {
            _spell.CompleteSpell();
        }
    }
}
