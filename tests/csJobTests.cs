/*
 * Each test starts a fresh game through csGameTest, drives it with typed commands, and reads the
 * printed screen, PlayerPrefs, the saved-data file and the Host log to check one player-facing
 * feature end to end. Tests share static game state, which the constructor resets, so their order
 * does not matter but they cannot run in parallel.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does, through the start's scene and typed commands.</summary>
public class csJobTests : csGameTest
{
    [Fact]
    public void AppStatePausesRestartsQuitsAndShowsFrameRate()
    {
        // Pausing sets the time scale to zero; unpausing also shows a tip, so that tip is
        // dismissed before the scale is checked again.
        Do("click buttonPause");
        Assert.Equal(0f, Time.timeScale);
        Do("click buttonUnpause", "click buttonTipHide");
        Assert.Equal(1f, Time.timeScale);
        // A scale set below one is expected to climb by 0.05 per frame: after one Host.Step, 0.5
        // becomes 0.55.
        Time.timeScale = 0.5f;
        Host.Step();
        Assert.Equal(0.55f, Time.timeScale, 3);
        // After 2.1 seconds the frame-rate text reads 60 and the tip has hidden itself.
        Assert.Contains("text textFps: \"60\"", Do("wait 2.1"));
        Assert.False(Named("textTip").activeSelf);
        Do("click buttonLink");
        Assert.Contains("Open URL: https://example.com/spellduel", Host.log);
        GameObject _application = Named("application");
        // Restart shows the curtain and needs about a second to reload, after which the old
        // application object tests false as destroyed and a new one is found by name.
        Assert.Contains("image curtain", Do("click buttonRestart", "wait 1.1"));
        Assert.False(_application);
        Assert.True(Named("application"));
        PlayerPrefs.SetString("faculty", "faculty_lion");
        // Erasing clears every key, so the saved-data file holds an empty JSON object even right
        // after a faculty was written.
        Do("click buttonErase");
        Assert.Equal("{}", File.ReadAllText(_prefsFile));
        Do("click buttonQuit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void ScreensOpenOnAStackWithTheirDependentObjectsAndTheBackKey()
    {
        Assert.True(Named("map").activeSelf);
        // Opening the quiz hides the map, and the Cancel key pops back to the menu, which shows
        // the map again.
        Assert.Contains("=== activityQuiz ===", Do("click buttonQuizFaculty"));
        Assert.False(Named("map").activeSelf);
        Assert.Contains("=== activityMenu ===", Do("key Cancel"));
        Assert.True(Named("map").activeSelf);
        // The level index is zero-based, so a fresh game reports level 0.
        Assert.Contains("text textDebug: \"debug: level 0\"", Do("click buttonDebug"));
        Assert.Contains("image flash", Do("click buttonAdQuiz"));
        // After the flash has had 0.5 s to finish, turning flashes off stops the next ad button
        // from showing it; the setting is saved as 0, checked against a default of 1 so a missing
        // key would fail.
        Assert.DoesNotContain("image flash", Do("wait 0.5", "click buttonFlashOff", "click buttonAdQuiz"));
        Assert.Equal(0, PlayerPrefs.GetInt("flashes", 1));
    }

    [Fact]
    public void QuizShowsEachQuestionAndSavesTheTopWeightedResult()
    {
        // Answer buttons are numbered from zero and only as many appear as the question has
        // answers; here there are three, so buttonAnswer3 is absent.
        string _screen = Do("click buttonQuizPatronus");
        Assert.Contains("text textQuizHeader: \"1/2\"", _screen);
        Assert.Contains("text textQuestion: \"Pick a place.\"", _screen);
        Assert.Contains("[buttonAnswer2] A warm windowsill", _screen);
        Assert.DoesNotContain("buttonAnswer3", _screen);
        Assert.Contains("text textQuizHeader: \"2/2\"", Do("click buttonAnswer2"));
        // Answering 2 then 2 weights the result towards cat, which is saved and shown on the
        // result screen with only the patronus panel visible.
        _screen = Do("click buttonAnswer2");
        Assert.Equal("cat", PlayerPrefs.GetString("patronus"));
        Assert.Contains("=== activityResult ===", _screen);
        Assert.True(Named("panelPatronus").activeInHierarchy);
        Assert.False(Named("panelFaculty").activeInHierarchy);
    }

    [Fact]
    public void FacultyPanelShowsTheSavedFacultyTranslated()
    {
        // The same answers in the faculty quiz save the badger faculty; its panel text is
        // translated and printed with its screen position and colour.
        string _screen = Do("click buttonQuizFaculty", "click buttonAnswer2", "click buttonAnswer2");
        Assert.Contains("text textFaculty: \"House of the Badger\" at (240, 600) RGBA(1, 0.92, 0.02, 1)", _screen);
        Assert.Contains("image imageFaculty art_faculty_badger", _screen);
    }

    [Fact]
    public void PatronusPanelShowsTheSavedPatronusAndItsLiveCopy()
    {
        // The unlock applies to wolf only; the saved patronus written here is then replaced by the
        // quiz result.
        csSpellPatronus _spell = Get<csSpellPatronus>("spellPatronus");
        _spell.SetPatronus("wolf");
        _spell.UnlockPatronus("wolf");
        Assert.True(_spell.IsPatronusUnlocked("wolf"));
        Assert.False(_spell.IsPatronusUnlocked("cat"));
        string _screen = Do("click buttonQuizPatronus", "click buttonAnswer0", "click buttonAnswer1");
        Assert.Equal("deer", PlayerPrefs.GetString("patronus"));
        Assert.Contains("text textPatronus: \"DEER\"", _screen);
        // The panel keeps a live copy of the saved patronus as the first child of patronusCurrent.
        Assert.Equal("deer(Clone)", Named("patronusCurrent").transform.GetChild(0).name);
    }

    [Fact]
    public void GiftCodeSetsThePatronusOnlyForTheRightCode()
    {
        // A code with extra words is rejected and leaves the current patronus unchanged; with
        // nothing saved it reports deer.
        Assert.Contains("text textGiftIncorrect", Do("type inputGiftCode omts please", "click buttonGift"));
        Assert.Equal("deer", Get<csSpellPatronus>("spellPatronus").GetCurrentPatronus()._name);
        // The code typed as OmTs is accepted, the error text is gone, and the patronus is stored
        // as omts.
        string _screen = Do("type inputGiftCode OmTs", "click buttonGift");
        Assert.Contains("text textGiftCorrect", _screen);
        Assert.DoesNotContain("text textGiftIncorrect", _screen);
        Assert.Equal("omts", PlayerPrefs.GetString("patronus"));
    }

    [Fact]
    public void LevelMapSelectsUnlockedLevelsAndScrollsWithinItsBounds()
    {
        // Unlocking a second level needs a restart so the map is rebuilt from the saved count.
        PlayerPrefs.SetInt("levels_active", 2);
        Do("click buttonRestart", "wait 1.1");
        Assert.Contains("text level1Open: \"Level 2\" at (440, 400)", Do("show"));
        // Tapping level 2 at its screen spot makes it current (index 1) and the map moves so it
        // sits at x 240.
        Do("tap 440 400", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("level_current"));
        Assert.Contains("text level1Open: \"Level 2\" at (240, 400)", Do("show"));
        // A long drag to the right is clamped: the camera target stops at x 7.5, so the tap at the
        // old spot no longer lands on a new level and the current level stays 1.
        Do("drag 470 300 10 300", "wait 1");
        Assert.Equal(7.5f, Named("cameraTarget").transform.position.x);
        Do("tap 240 400", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("level_current"));
    }

    [Fact]
    public void DuelWonByCollectingEveryPositiveThoughtCompletesTheLevel()
    {
        // Casting shows the start text and deals cards of both kinds at once.
        string _screen = Do("click buttonPlay", "click buttonSpellSpark");
        Assert.Contains("text textSpellStart: \"Gather your thoughts...\"", _screen);
        Assert.NotEmpty(Cards(csSpell.ThoughtType.Negative));
        csSpell _spark = Get<csSpell>("spellSpark");
        string[] _thoughts = _spark._imagesPositiveThoughts.Concat(_spark._imagesNegativeThoughts).Select(_sprite => _sprite.name).ToArray();
        // The thoughts image is read from the first screen and five more frames 0.1 s apart; every
        // sprite shown must be one of the spell's thoughts, and they must change at least once.
        string[] _shown = new[] { _screen }.Concat(Enumerable.Range(0, 5).Select(_ => Do("wait 0.1"))).Select(_s => Regex.Match(_s, "image imageThoughts (\\S+)").Groups[1].Value).ToArray();
        Assert.All(_shown, _name => Assert.Contains(_name, _thoughts));
        Assert.True(_shown.Distinct().Count() > 1);
        CollectPositives();
        Sprite _lastThought = Get<Image>("imageThoughts").sprite;
        // Once every positive card is gathered the thoughts image stops updating: it is no longer
        // printed and its sprite stays the same.
        Assert.DoesNotContain("image imageThoughts", Do("wait 0.2"));
        Assert.Same(_lastThought, Get<Image>("imageThoughts").sprite);
        // The cards wander at random, so a round can be lost; the player has three lives to the opponent's two.
        for (int _casts = 1; _casts < 4 && !_screen.Contains("=== activityOutcome ==="); _casts++)
        {
            Do("click buttonSpellSpark");
            CollectPositives();
            _screen = Do("wait 0.6");
        }
        // Winning empties the opponent's bar, plays the victory sound, unlocks a second level and
        // makes it current.
        Assert.Contains("=== activityOutcome ===", _screen);
        Assert.Equal(0f, Get<Slider>("sliderOpponent").value);
        Assert.Matches("text textOutcomeHeader: \"(Sparks fly!|Your shield holds!)\"", _screen);
        Assert.Contains("soundVictory", _screen);
        Assert.Equal(2, PlayerPrefs.GetInt("levels_active"));
        Assert.Equal(1, PlayerPrefs.GetInt("level_current"));
    }

    [Fact]
    public void BonusCollectedTurnsTheCardsStillShownAndEndsTheRoundByTheSwappedCounts()
    {
        // A probability of 1 makes a bonus appear on every cast.
        Get<csBonuses>("bonuses")._bonusActivationProbability = 1f;
        Do("click buttonPlay", "click buttonSpellSpark");
        csBonus _bonus = Host.objects.Select(_o => _o.GetComponent<csBonus>()).First(_b => _b && _b.IsActive());
        int _positives = Cards(csSpell.ThoughtType.Positive).Length;
        int _negatives = Cards(csSpell.ThoughtType.Negative).Length;
        // The two counts must differ, or the swap below could not be seen.
        Assert.NotEqual(_positives, _negatives);
        // Collecting the bonus removes it and turns the cards on screen, so the positive and
        // negative counts trade places.
        _bonus.InteractWithFinger();
        Assert.False(_bonus.IsActive());
        Assert.Equal(_negatives, Cards(csSpell.ThoughtType.Positive).Length);
        Assert.Equal(_positives, Cards(csSpell.ThoughtType.Negative).Length);
        // Gathering all of the new positives wins the round and takes one of the opponent's two
        // lives, halving its bar to 0.5.
        foreach (csThoughtCard _card in Cards(csSpell.ThoughtType.Positive))
        {
            _card.InteractWithTarget();
        }
        Do("wait 0.1");
        Assert.Equal(0.5f, Get<Slider>("sliderOpponent").value);
    }

    [Fact]
    public void TextsAreTranslatedByTheMachineLanguage()
    {
        // The language is read from the machine when the game starts, so the game is started again
        // after changing it.
        System.Environment.SetEnvironmentVariable("LANGUAGE", "pl_PL");
        csConsole.Start(_prefsFile);
        Assert.Contains("text textTitle: \"Pojedynek na zaklęcia\"", Do("show"));
        Assert.Equal("fontPolish", Get<Text>("textTitle").font.name);
    }

    [Fact]
    public void SoundsPlayAndMuteIsSavedWithOneContainerKeptAcrossLoads()
    {
        // One container of sounds survives the restart, and its mute setting carries over.
        Assert.Contains("sounds playing: music", Do("click buttonMusic"));
        Do("click buttonMuteOn", "click buttonRestart", "wait 1.1");
        Assert.Single(Host.objects, _o => _o.GetComponent<csSoundsContainer>());
        Assert.True(Get<AudioSource>("music").mute);
        Assert.DoesNotContain("music", Do("show"));
        // Sound pitch follows the cached time scale, and pausing puts the pitch back to 1.
        Get<csApplication>("application").SetCachedTimeScale(0.5f);
        Do("wait 0.1");
        Assert.Equal(0.5f, Get<AudioSource>("soundButton").pitch);
        Do("click buttonPause");
        Assert.Equal(1f, Get<AudioSource>("soundButton").pitch);
        Do("click buttonQuit");
        // Quitting saves the mute flag, so a new start from the same file comes up muted.
        Assert.Equal(1, PlayerPrefs.GetInt("_mute"));
        csConsole.Start(_prefsFile);
        Assert.True(Get<AudioSource>("music").mute);
    }

    [Fact]
    public void ShareSendsEachTextWithTheStoreLink()
    {
        // Three shares are made: a plain one, a letter, and a quiz result after finishing the
        // faculty quiz.
        Do("click buttonShareSimple", "click buttonShareLetter", "click buttonQuizFaculty", "click buttonAnswer0", "click buttonAnswer0", "click buttonShareResult");
        string[] _shared = Host.log.Where(_line => _line.EndsWith("https://play.google.com/store/apps/details?id=com.example.spellduel")).ToArray();
        // Each shared text ends with the same store link, and the three texts differ.
        Assert.Equal(3, _shared.Distinct().Count());
    }

    [Fact]
    public void FinishedRewardedAdClearsTheQuizResultsAndReturnsToTheMenu()
    {
        Do("click buttonAd");
        Assert.Contains("Ad shown", Host.log.Last());
        // Answering 0 and 0 in both quizzes saves a faculty and then a patronus, the patronus
        // last.
        Do("click buttonQuizFaculty", "click buttonAnswer0", "click buttonAnswer0", "click buttonResultBack", "click buttonQuizPatronus", "click buttonAnswer0", "click buttonAnswer0");
        // The ad for the last quiz clears only the most recent result, the patronus, and returns
        // to the menu; the ad for the quiz then clears the faculty too.
        Assert.Contains("=== activityMenu ===", Do("click buttonResultBack", "click buttonAdLastQuiz"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("patronus"));
        Assert.Equal("faculty_lion", PlayerPrefs.GetString("faculty"));
        Do("click buttonAdQuiz");
        Assert.Equal(string.Empty, PlayerPrefs.GetString("faculty"));
    }
}
