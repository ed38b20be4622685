using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does, on a saved-data file of its own, and drives it by typed commands.</summary>
public abstract class csGameTest
{
    protected readonly string _prefsFile = Path.Combine(Path.GetTempPath(), "spellduel-test.prefs");

    protected csGameTest()
    {
        File.Delete(_prefsFile);
        Environment.SetEnvironmentVariable("LANGUAGE", "en_US");
        Advertisement.result = ShowResult.Finished;
        csConsole.Start(_prefsFile);
    }

    /// <summary>Types the commands and returns the last screen printed.</summary>
    protected static string Do(params string[] _commands)
    {
        string _screen = null;
        foreach (string _command in _commands)
        {
            _screen = csConsole.Execute(_command);
        }
        return _screen;
    }

    protected static GameObject Named(string _name) => Host.objects.First(_o => _o.name == _name);

    protected static T Get<T>(string _name) => Named(_name).GetComponent<T>();

    protected static string Drag(Vector3 _from, Vector3 _to) => Do($"drag {_from.x:0} {_from.y:0} {_to.x:0} {_to.y:0}");

    protected static csThoughtCard[] Cards(csSpell.ThoughtType _type) => Host.objects.Select(_o => _o.GetComponent<csThoughtCard>()).Where(_c => _c && _c._wrapper.activeInHierarchy && _c.GetThoughtType() == _type).ToArray();

    /// <summary>Drags the finger onto each positive card in turn, as a player does, along a path clear of the negative cards and the bonuses.</summary>
    protected static void CollectPositives()
    {
        for (int _tries = 0; _tries < 40 && Cards(csSpell.ThoughtType.Positive) is csThoughtCard[] _cards && _cards.Length > 0; _tries++)
        {
            Vector3 _finger = Named("finger").transform.position;
            GameObject[] _obstacles = Cards(csSpell.ThoughtType.Negative).Select(_card => _card.gameObject).Concat(Host.objects.Where(_o => _o.name.StartsWith("imageBonus") && _o.activeInHierarchy)).ToArray();
            csThoughtCard _clear = _cards.FirstOrDefault(_card => _obstacles.All(_o => Enumerable.Range(0, 11).Min(_i => (Vector3.Lerp(_finger, _card.transform.position, _i / 10f) - _o.transform.position).magnitude) > 80f));
            if (_clear)
            {
                Drag(_finger, _clear.transform.position);
            }
            else if (_finger.y > 200f)
            {
                // Cards wander over the upper half only, so a finger left among them is moved down out of their way.
                Drag(_finger, new Vector3(_finger.x, 150f, 0f));
            }
            Do("wait 0.3");
        }
    }
}
