/*
 * Each test here pins down a single rule through direct calls on components, mostly found by
 * object name, together with typed commands and time steps: pooling, motion helpers, quiz ties,
 * level bounds, the screen stack, dealing, damage, outcomes, translation fallback and failed ads.
 * Every test shares the csGameTest setup, so it starts on a fresh game and an empty saved-data
 * file.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The rules, branches and error paths that the game's features rest on.</summary>
public class csRuleTests : csGameTest
{
    [Fact]
    public void ObjectPoolReusesTheOldestCopyWhenAllAreBusyAndPushesBackAfterADelay()
    {
        // A pool of one kind with two copies; one Host.Step lets it build the copies before
        // anything is popped.
        csObjectPooling _pool = new GameObject("pool").AddComponent<csObjectPooling>();
        _pool._objectsNumber = 1;
        _pool._objectsPrefabs = new[] { Host.NewPrefab("coin") };
        _pool._objectsCopies = new[] { 2 };
        Host.Step();
        GameObject _first = _pool.PopInstance("coin");
        Do("wait 0.1");
        GameObject _second = _pool.PopInstance("coin");
        Do("wait 0.1");
        Assert.NotSame(_first, _second);
        // With both copies busy, the third pop reuses the oldest one, and a name that is not
        // pooled returns null.
        Assert.Same(_first, _pool.PopInstance("coin"));
        Assert.Null(_pool.PopInstance("gem"));
        // A delayed push keeps the copy active for the whole delay; it is hidden only after a full
        // second has passed.
        _pool.PushInstanceAfter(_second, 1f);
        Do("wait 0.5");
        Assert.True(_second.activeSelf);
        Do("wait 0.6");
        Assert.False(_second.activeSelf);
        Assert.Same(_second, _pool.PopInstance("coin"));
        // The two delayed pushes must not fire after the immediate push and pop, so 1.1 s later
        // the reused copy is still active.
        _pool.PushInstanceAfter(_second, 1f);
        _pool.PushInstanceAfter(_second, 1f);
        _pool.PushInstance(_second);
        Assert.Same(_second, _pool.PopInstance("coin"));
        Do("wait 1.1");
        Assert.True(_second.activeSelf);
    }

    [Fact]
    public void MotionHelpersFollowMoveStopEffectsAndPlaceTheFinish()
    {
        Do("wait 1");
        Transform _target = new GameObject("target").transform;
        _target.position = new Vector3(1f, 2f, 0f);
        csAttachToTransform _follower = new GameObject("follower").AddComponent<csAttachToTransform>();
        // Without smooth movement the follower jumps straight to the target plus its offset: (1,
        // 2, 0) plus up gives (1, 3, 0).
        _follower._target = _target;
        _follower._displacement = Vector3.up;
        _follower._useSmoothMovement = false;
        GameObject _body = new GameObject("body");
        _body.AddComponent<Rigidbody>();
        csAttachToTransform _bodyFollower = _body.AddComponent<csAttachToTransform>();
        _bodyFollower._target = _target;
        // The rigidbody follower only moves part of the way to the target in 0.1 s, so its x ends
        // between 0.01 and 0.99.
        _bodyFollower._useRigidbodyMovement = true;
        csConstantTransform _mover = new GameObject("mover").AddComponent<csConstantTransform>();
        _mover._usePositionTransformation = true;
        _mover._positionTransformation = Vector3.right;
        // The mover ignores the time scale, so it keeps moving right by about one unit per second
        // even while the game is stopped.
        _mover._useTimeScale = false;
        GameObject _effect = new GameObject("effect");
        _effect.AddComponent<CFX_AutoStopLoopedEffect>();
        CFX_Demo_Translate _translate = _effect.AddComponent<CFX_Demo_Translate>();
        Do("wait 0.1");
        Assert.Equal(new Vector3(1f, 3f, 0f), _follower.transform.position);
        Assert.InRange(_body.transform.position.x, 0.01f, 0.99f);
        Time.timeScale = 0f;
        Host.Run(1f);
        Assert.InRange(_mover.transform.position.x, 1f, 1.2f);
        Time.timeScale = 1f;
        // After 2.5 s more the looped effect has stopped itself and the demo translation is
        // disabled.
        Host.Run(2.5f);
        Assert.False(_effect.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(_translate.enabled);
        Do("click buttonFinish");
        // The finish trigger is placed three units along x from its parent.
        Assert.Equal(new Vector3(3f, 0f, 0f), Named("triggerFinish").transform.localPosition);
    }

    [Fact]
    public void QuizTiesGoToTheLowestResultAndAnUnknownAnswerIsIgnored()
    {
        Do("click buttonQuizPatronus");
        // An answer index past the shown buttons is ignored, and the quiz stays on question 1 of
        // 2.
        Get<csQuizzes>("quizzes").AnswerCurrentQuestion(7);
        Assert.Contains("text textQuizHeader: \"1/2\"", Do("show"));
        Do("click buttonAnswer2", "click buttonAnswer1");
        // Answers 2 then 1 weigh two results equally, and the tie goes to wolf.
        Assert.Equal("wolf", PlayerPrefs.GetString("patronus"));
    }

    [Fact]
    public void LevelsClampTheCurrentLevelUnlockUpToItAndStayOnTheLast()
    {
        csLevels _levels = Get<csLevels>("world");
        // Index 9 is clamped to 3, the last of four levels, and every level up to it is unlocked,
        // so the unlocked count becomes 4.
        _levels.SetCurrentLevel(9);
        Assert.Equal(3, _levels._levelCurrent);
        Assert.Equal(4, _levels._levelsActive);
        Assert.Contains("text level3Open: \"Level 4\"", Do("wait 1"));
        // Completing the last level leaves it current instead of moving past the end.
        _levels.CompleteCurrentLevel();
        Assert.Equal(3, _levels._levelCurrent);
        // The unlocked count never drops below 1, so setting 0 reads back as 1.
        _levels._levelsActive = 0;
        Assert.Equal(1, _levels._levelsActive);
    }

    [Fact]
    public void OnlyTheTopScreenClosesAndClosingAllLeavesNone()
    {
        csGUI _gui = Get<csGUI>("canvas");
        Do("click buttonQuizFaculty");
        // Only the screen on top can close: closing the menu below the quiz, or a result that was
        // opened and closed again, leaves the quiz current and visible.
        _gui.CloseActivity("activityMenu");
        Assert.Equal("activityQuiz", _gui.GetCurrentActivityName());
        _gui.OpenActivity("activityResult");
        _gui.CloseActivity("activityResult");
        Assert.Equal("activityQuiz", _gui.GetCurrentActivityName());
        Assert.True(Named("activityQuiz").activeSelf);
        // Closing all screens empties the stack: the current name is an empty string and every
        // screen is hidden.
        _gui.CloseAllActivities();
        Assert.Equal(string.Empty, _gui.GetCurrentActivityName());
        Assert.False(Named("activityQuiz").activeSelf);
        Assert.False(Named("activityMenu").activeSelf);
    }

    [Fact]
    public void DealingGivesBothTypesAndHarderLevelsDealFollowingAndDividingCards()
    {
        // Two thoughts give one card of each kind, and on the first level every card is Normal.
        Get<csActivitySpell>("activitySpell")._thoughtsNumber = 2;
        Do("click buttonPlay", "click buttonSpellSpark");
        Assert.Single(Cards(csSpell.ThoughtType.Positive));
        Assert.Single(Cards(csSpell.ThoughtType.Negative));
        Assert.All(Cards(csSpell.ThoughtType.Positive).Concat(Cards(csSpell.ThoughtType.Negative)), _c => Assert.Equal(csThoughtCard.ThoughtCardType.Normal, _c._thoughtCardType));
        // Waiting 8.5 s lets the round run out before going back.
        Do("wait 8.5", "click buttonDuelBack");
        Get<csActivitySpell>("activitySpell")._thoughtsNumber = 6;
        Get<csLevels>("world").SetCurrentLevel(3);
        // Seeding the random source makes the deal at level index 3 repeatable, so it is sure to
        // contain Following and Dividing cards.
        UnityEngine.Random.InitState(3);
        Do("click buttonPlay", "click buttonSpellSpark");
        csThoughtCard[] _cards = Cards(csSpell.ThoughtType.Positive).Concat(Cards(csSpell.ThoughtType.Negative)).ToArray();
        Assert.Contains(_cards, _c => _c._thoughtCardType == csThoughtCard.ThoughtCardType.Following);
        Assert.Contains(_cards, _c => _c._thoughtCardType == csThoughtCard.ThoughtCardType.Dividing);
    }

    [Fact]
    public void TouchingANegativeThoughtOrRunningOutOfTimeHurtsThePlayer()
    {
        Do("click buttonPlay", "click buttonSpellSpark");
        // Touching a negative card takes 0.35 off the player's bar, 1 to 0.65, and shows the
        // negative outcome image.
        Drag(Named("finger").transform.position, Cards(csSpell.ThoughtType.Negative)[0].transform.position);
        Do("wait 0.3");
        Assert.Equal(0.65f, Get<Slider>("sliderPlayer").value, 3);
        Assert.Contains("image imageNegativeOutcome", Do("show"));
        // A round times out at about 8 s: at 7.9 s the bar is unchanged, by 8.1 s it drops another
        // 0.35 to 0.3, and the opponent is untouched.
        Do("click buttonSpellSpark", "wait 7.9");
        Assert.Equal(0.65f, Get<Slider>("sliderPlayer").value, 3);
        Do("wait 0.2");
        Assert.Equal(0.3f, Get<Slider>("sliderPlayer").value, 3);
        Assert.Equal(1f, Get<Slider>("sliderOpponent").value);
    }

    [Fact]
    public void KnockedOutPlayerSeesANegativeOutcomeAndTheLevelStaysIncomplete()
    {
        Do("click buttonPlay");
        // Three timed-out rounds at 0.35 each use up the player's full bar; the outcome appears
        // 0.6 s after the last.
        for (int _round = 0; _round < 3; _round++)
        {
            Do("click buttonSpellSpark", "wait 8.2");
        }
        string _screen = Do("wait 0.6");
        Assert.Contains("=== activityOutcome ===", _screen);
        Assert.Matches("text textOutcomeHeader: \"(You have fallen.|You stumble and fall.)\"", _screen);
        Assert.Contains("soundDefeat", _screen);
        Assert.DoesNotContain("soundVictory", _screen);
        // A loss unlocks nothing and hides the spell context and its cast button.
        Assert.Equal(1, PlayerPrefs.GetInt("levels_active", 1));
        Assert.False(Named("context0").activeSelf);
        Assert.False(Named("buttonSpellSpark").activeSelf);
    }

    [Fact]
    public void PatronusWinShowsTheSavedPatronus()
    {
        PlayerPrefs.SetInt("levels_active", 2);
        // Level index 1 needs two levels unlocked and uses the patronus spell, whose win shows the
        // saved patronus.
        Get<csSpellPatronus>("spellPatronus").SetPatronus("wolf");
        Get<csLevels>("world").SetCurrentLevel(1);
        Do("click buttonPlay");
        for (int _round = 0; _round < 2; _round++)
        {
            Do("click buttonSpellPatronus");
            Assert.Contains("text textSpellEnd: \"Let your guardian come forth!\"", Do("show"));
            // Swapping twice puts the counts back, so the cards gathered below are the ones dealt.
            Get<csSpell>("spellPatronus").SwapPositiveNegativeThoughtsNumbers();
            Get<csSpell>("spellPatronus").SwapPositiveNegativeThoughtsNumbers();
            foreach (csThoughtCard _card in Cards(csSpell.ThoughtType.Positive))
            {
                _card.InteractWithTarget();
            }
            Do("wait 0.1");
        }
        string _screen = Do("wait 0.6");
        Assert.Contains("text textOutcomeHeader: \"Your guardian: Wolf!\"", _screen);
        Assert.Contains("image art art_wolf", _screen);
        // Two wins take both of the opponent's lives; the outcome names the wolf, shows its art,
        // and unlocks a third level.
        Assert.Equal(3, PlayerPrefs.GetInt("levels_active"));
    }

    [Fact]
    public void OutcomesSetCameraEffectsUntilTornDownShowUntranslatedKeysAndShakesEndAtRest()
    {
        csOutcomes _outcomes = Get<csOutcomes>("outcomesSpark");
        VignetteAndChromaticAberration _effect = Get<VignetteAndChromaticAberration>("camera");
        Do("click buttonPlay", "click buttonDuelBack");
        // Unlimited shakes keep the camera off its resting offset of (0, 0, -10), here by 0.01.
        Camera.main.GetComponent<csCamera>()._unlimitedShakes = true;
        _outcomes.Generate(csOutcomes.OutcomeType.Negative, 0);
        Do("wait 0.2");
        // The first negative outcome sets the camera's chromatic aberration to 32; the second sets
        // it back to 0 and spawns a fall instead of a death.
        Assert.Equal(32f, _effect.chromaticAberration);
        Assert.Equal(0.01f, (Get<csAttachToTransform>("camera")._displacement - new Vector3(0f, 0f, -10f)).magnitude, 3);
        _outcomes.Generate(csOutcomes.OutcomeType.Negative, 1);
        Do("wait 0.2");
        Assert.Equal(0f, _effect.chromaticAberration);
        Assert.DoesNotContain(Host.objects, _o => _o.name == "death(Clone)");
        Assert.Contains(Host.objects, _o => _o.name == "fall(Clone)");
        _outcomes._positiveOutcomesPrefabs[0]._footerPhrase = "no_such_key";
        // Showing a new outcome removes the previous one's spawned object, and a phrase key with
        // no translation is shown as the key itself.
        _outcomes.Generate(_outcomes._positiveOutcomesPrefabs[0]);
        Do("wait 0.1");
        Assert.DoesNotContain(Host.objects, _o => _o.name == "fall(Clone)");
        Assert.Equal("no_such_key", Get<Text>("textOutcomeFooter").text);
        GameObject _shaker = new GameObject("shaker");
        _shaker.SetActive(false);
        csCamera _autoShaking = _shaker.AddComponent<csCamera>();
        _autoShaking._autoShake = true;
        _autoShaking._attach = _shaker.AddComponent<csAttachToTransform>();
        _autoShaking._attach._displacement = Vector3.up;
        // An auto-shaking camera starts when its object is activated, and after a second its
        // offset is back at rest.
        _shaker.SetActive(true);
        Do("wait 1");
        Assert.Equal(Vector3.up, _autoShaking._attach._displacement);
    }

    [Fact]
    public void TranslationFallsBackToTheFirstAndCanKeepToTheDefaultLanguage()
    {
        csLocalization _localization = Get<csLocalization>("application");
        // A language with no table falls back to the first one, English here, with the default
        // font, and an unknown key gives null.
        Environment.SetEnvironmentVariable("LANGUAGE", "de_DE");
        Assert.Equal("Spell Duel", _localization.GetTranslation("menu_title"));
        Assert.Equal("fontDefault", _localization.GetFont().name);
        Assert.Null(_localization.GetTranslation("no_such_key"));
        Environment.SetEnvironmentVariable("LANGUAGE", "pl_PL");
        // With only the default language allowed, Polish is ignored for text, but the font
        // returned is the Latin one.
        _localization._useOnlyDefaultLanguage = true;
        Assert.Equal("Spell Duel", _localization.GetTranslation("menu_title"));
        Assert.Equal("fontLatin", _localization.GetFont().name);
    }

    [Fact]
    public void SkippedOrFailedRewardedAdsChangeNothing()
    {
        Do("click buttonQuizFaculty", "click buttonAnswer1", "click buttonAnswer1", "click buttonResultBack");
        // Neither a skipped ad nor a failed one clears the faculty saved by answering 1 and 1; the
        // failure is written to the log.
        Advertisement.result = ShowResult.Skipped;
        Do("click buttonAdQuiz");
        Advertisement.result = ShowResult.Failed;
        Do("click buttonAdLastQuiz");
        Assert.Equal("faculty_eagle", PlayerPrefs.GetString("faculty"));
        Assert.Contains("Error: The ad failed to be shown.", Host.log);
    }
}
