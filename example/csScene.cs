// The start's scene. In the engine a scene file makes the game's objects and wires their fields; here this
// code does the same from the classes in src/, with blank placeholders for art. It holds no game logic:
// buttons call the public methods that the game's classes offer the UI.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the whole scene in code and wires every field and button listener, in a fixed order: game
/// systems and sounds, the camera and the level map, spells and the duel contexts, quizzes and
/// faculties, then the canvas and its five screens. Objects are created through Node or UI, both
/// ending in Place, so each gets its parent, local position and active state when made; UI objects
/// also get a RectTransform, which is what csConsole's At uses to report pixel positions. Outcomes
/// and the thought card are made as prefabs through Host.NewPrefab instead. Button listeners are
/// lambdas over components made earlier in Build.
/// </summary>
public static class csScene
{
    /// <summary>
    /// Registered and loaded under this name by csConsole.Start, and loaded again by the menu's
    /// Restart button.
    /// </summary>
    public const string NAME = "main";

    public static void Build()
    {
        // Game systems.

        GameObject _systems = new GameObject("application");
        // All game systems sit on this one root object, next to csApplication.
        csApplication _application = _systems.AddComponent<csApplication>();
        _application._fpsDisplay = true;
        _systems.AddComponent<csInput>();
        _systems.AddComponent<csGame>();
        _systems.AddComponent<csAnalytics>();
        _systems.AddComponent<csTutorials>();
        csLocalization _localization = _systems.AddComponent<csLocalization>();
        // A default font plus one entry per language; only English and Polish get their own font
        // here.
        _localization._defaultFont = new Font { name = "fontDefault" };
        _localization._fonts.Add(new csLocalization.csLocalizationFont { _font = new Font { name = "fontLatin" }, _language = SystemLanguage.English });
        _localization._fonts.Add(new csLocalization.csLocalizationFont { _font = new Font { name = "fontPolish" }, _language = SystemLanguage.Polish });
        csAds _ads = _systems.AddComponent<csAds>();
        csShare _share = _systems.AddComponent<csShare>();
        // The NativeShare component lives on the same systems object and is handed to csShare
        // through its field.
        _share._nativeShare = _systems.AddComponent<NativeShare>();
        _share._linkAppStore = "https://apps.apple.com/app/id0000000000";
        _share._linkGooglePlay = "https://play.google.com/store/apps/details?id=com.example.spellduel";
        csSoundsPlaybackController _sounds = _systems.AddComponent<csSoundsPlaybackController>();

        GameObject _soundsObject = new GameObject("sounds");
        csSoundsContainer _soundsContainer = _soundsObject.AddComponent<csSoundsContainer>();
        // _sounds and _reinitializeOnStart are parallel arrays indexed alike, so entry i of each
        // describes the same sound; only music is flagged for reinitialization.
        string[] _soundNames = { "soundButton", "soundCollect", "soundSpellEnd", "soundVictory", "soundDefeat", "music" };
        _soundsContainer._sounds = new AudioSource[_soundNames.Length];
        _soundsContainer._reinitializeOnStart = new bool[_soundNames.Length];
        for (int _index = 0; _index < _soundNames.Length; _index++)
        {
            // Each AudioSource sits on its own child named after the sound, and since a
            // component's name is its object's name, Screen lists playing sounds by these names.
            _soundsContainer._sounds[_index] = Node(_soundNames[_index], _soundsObject.transform).AddComponent<AudioSource>();
            _soundsContainer._reinitializeOnStart[_index] = _soundNames[_index] == "music";
        }

        // Camera and map.

        GameObject _world = new GameObject("world");
        csLevels _levels = _world.AddComponent<csLevels>();
        // The same transform is given to the camera's attach component as _target and to the map
        // as _cameraMapTarget, which links camera and map.
        Transform _cameraTarget = Node("cameraTarget", _world.transform).transform;

        GameObject _cameraObject = new GameObject("camera");
        _cameraObject.AddComponent<Camera>();
        csCamera _camera = _cameraObject.AddComponent<csCamera>();
        _camera._attach = _cameraObject.AddComponent<csAttachToTransform>();
        _camera._attach._target = _cameraTarget;
        _camera._attach._displacement = new Vector3(0f, 0f, -10f);
        _camera._vignetteAndChromaticAberration = _cameraObject.AddComponent<VignetteAndChromaticAberration>();

        GameObject _mapObject = Node("map", _world.transform);
        csMap _map = _mapObject.AddComponent<csMap>();
        _map._cameraMapTarget = _cameraTarget;
        // The range 0 to 7.5 equals the x span of the four level nodes made below, placed at 0,
        // 2.5, 5 and 7.5.
        _map._cameraMapTargetMinMax = new Vector2(0f, 7.5f);
        _levels._map = _map;
        GameObject _marker = Node("marker", _mapObject.transform);
        _marker.AddComponent<TextMesh>().text = "v";
        // The marker is a TextMesh, so Screen lists it as text, and csLevels holds its attach
        // component as _markerCurrent.
        _levels._markerCurrent = _marker.AddComponent<csAttachToTransform>();
        _levels._markerCurrent._displacement = new Vector3(0f, 1.5f, 0f);

        // Triggers sit 3 units below the map origin; the finish marker is their child, and the
        // menu's Place finish button calls SetTriggerFinish(3f).
        csTriggers _triggers = Node("triggers", _mapObject.transform, 0f, -3f).AddComponent<csTriggers>();
        _triggers._distanceVector = new Vector3(1f, 0f, 0f);
        _triggers._triggerFinish = Node("triggerFinish", _triggers.transform).transform;
        _triggers._triggerFinish.gameObject.AddComponent<TextMesh>().text = "finish";

        // Spells, their outcomes and the duel's sides.

        GameObject _spellsObject = new GameObject("spells");
        csSpells _spells = _spellsObject.AddComponent<csSpells>();
        // Patronus uses the csSpellPatronus subclass and spark the base csSpell; Spell sets both
        // up alike.
        csSpellPatronus _spellPatronus = Spell<csSpellPatronus>("spellPatronus", "patronus", _spellsObject.transform);
        csSpell _spellSpark = Spell<csSpell>("spellSpark", "spark", _spellsObject.transform);
        _spells._spells.AddRange(new[] { _spellPatronus, _spellSpark });

        GameObject _contextsObject = new GameObject("contexts");
        csContexts _contexts = _contextsObject.AddComponent<csContexts>();
        GameObject _playerObject = Node("player", _contextsObject.transform);
        csPlayer _player = _playerObject.AddComponent<csPlayer>();
        // The player has combat power 50 and every opponent 35; difficulty is what differs between
        // duels.
        _player._character = Character(_playerObject, 50f);
        string[] _opponentNames = { "Shadow", "Goblin", "Wraith", "Dragon" };
        for (int _index = 0; _index < _opponentNames.Length; _index++)
        {
            // Each context starts inactive and carries its opponent and its opponent label as
            // children, so these count as active in hierarchy only once that context object is
            // activated.
            GameObject _contextObject = Node("context" + _index, _contextsObject.transform, 0f, 0f, false);
            csContext _context = _contextObject.AddComponent<csContext>();
            // Difficulty grows by 0.75 per context: 1, 1.75, 2.5 and 3.25 for the four opponents.
            _context._difficulty = 1f + _index * 0.75f;
            _context._spells.Add(_spellSpark);
            // The first context offers only spark; every later one offers spark and patronus.
            if (_index > 0)
            {
                _context._spells.Add(_spellPatronus);
            }
            GameObject _opponentObject = Node("opponent" + _index, _contextObject.transform);
            _context._opponent = _opponentObject.AddComponent<csOpponent>();
            _context._opponent._character = Character(_opponentObject, 35f);
            Label("textOpponent" + _index, _contextObject.transform, 240f, 740f, "Opponent: " + _opponentNames[_index]);
            _contexts._contexts.Add(_context);

            // Level nodes sit 2.5 units apart along the map's x axis, and _id equals the loop
            // index, so level i is bound to context i.
            GameObject _levelObject = Node("level" + _index, _mapObject.transform, _index * 2.5f, 0f);
            csLevel _level = _levelObject.AddComponent<csLevel>();
            _level._id = _index;
            _level._context = _context;
            // Each level has a 2 by 2 by 1 box collider and two TextMesh children, open and
            // locked, both active when built.
            _levelObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
            _level._gameObjectActive = Node("level" + _index + "Open", _levelObject.transform);
            _level._gameObjectActive.AddComponent<TextMesh>().text = "Level " + (_index + 1);
            _level._gameObjectInactive = Node("level" + _index + "Locked", _levelObject.transform);
            _level._gameObjectInactive.AddComponent<TextMesh>().text = "Level " + (_index + 1) + " (locked)";
        }

        // Quizzes and faculties.

        GameObject _quizzesObject = new GameObject("quizzes");
        csQuizzes _quizzes = _quizzesObject.AddComponent<csQuizzes>();
        csFaculties _faculties = _quizzesObject.AddComponent<csFaculties>();
        // Faculty names serve twice: as faculty entries here and as the faculty quiz's result
        // values below, so list order ties answer indexes to faculties.
        string[] _facultyNames = { "faculty_lion", "faculty_eagle", "faculty_badger" };
        // Colors and names are parallel arrays; faculty i takes color i and a sprite named art_
        // plus its name.
        Color[] _facultyColors = { Color.red, new Color(0f, 0f, 1f), Color.yellow };
        for (int _index = 0; _index < _facultyNames.Length; _index++)
        {
            _faculties._faculties.Add(new csFaculties.csFaculty { _name = _facultyNames[_index], _color = _facultyColors[_index], _image = new Sprite { name = "art_" + _facultyNames[_index] } });
        }

        // Screens.

        GameObject _canvas = UI("canvas", null, 0f, 0f);
        // The canvas has no parent and so is a root object; every screen is made as its child.
        csGUI _gui = _canvas.AddComponent<csGUI>();

        // Activities are created inactive; _activities lists all five while
        // _activitiesStackInitial holds only the menu. The names passed to OpenActivity in this
        // method are these object names.
        csActivityMenu _menu = UI("activityMenu", _canvas.transform, 0f, 0f, false).AddComponent<csActivityMenu>();
        csActivityQuiz _quiz = UI("activityQuiz", _canvas.transform, 0f, 0f, false).AddComponent<csActivityQuiz>();
        csActivityResult _result = UI("activityResult", _canvas.transform, 0f, 0f, false).AddComponent<csActivityResult>();
        csActivitySpell _spell = UI("activitySpell", _canvas.transform, 0f, 0f, false).AddComponent<csActivitySpell>();
        csActivityOutcome _outcome = UI("activityOutcome", _canvas.transform, 0f, 0f, false).AddComponent<csActivityOutcome>();
        _gui._activities = new csActivity[] { _menu, _quiz, _result, _spell, _outcome };
        _gui._activitiesStackInitial = new csActivity[] { _menu };
        // Shared by the Back buttons of the quiz, result and outcome screens and by Leave duel: it
        // closes every activity before opening the menu.
        Action _toMenu = () =>
        {
            _gui.CloseAllActivities();
            _gui.OpenActivity("activityMenu");
        };

        // Curtain and flash are centered at (240, 400), the middle of the 480 by 800 window set in
        // csConsole.Start, and start inactive and fully transparent.
        _gui._curtain = Picture("curtain", _canvas.transform, 240f, 400f, new Sprite { name = "art_curtain" }, new Color(0f, 0f, 0f, 0f), false);
        _gui._flash = Picture("flash", _canvas.transform, 240f, 400f, new Sprite { name = "art_flash" }, new Color(1f, 1f, 1f, 0f), false);
        _gui._debug = Label("textDebug", _canvas.transform, 240f, 20f, string.Empty);
        _gui._fps = Label("textFps", _canvas.transform, 450f, 780f, string.Empty);

        // The menu, with the map shown beside it.

        _menu._dependentObjects.Add(_mapObject);
        // Dependent objects and their values are parallel lists; the map object is paired with
        // true.
        _menu._dependentObjectsValues.Add(true);
        // Hotkey puts a csHotkey on the screen object bound to one button: Quit on the menu, Back
        // on the quiz, result and outcome screens.
        Hotkey(_menu.gameObject, Button("buttonQuit", _menu.transform, "Quit", _application.Quit));
        // The title and the Play label start with their phrase key as text, and each gets a
        // csLocalize named with that same key.
        Label("textTitle", _menu.transform, 240f, 760f, "menu_title").gameObject.AddComponent<csLocalize>()._name = "menu_title";
        // The spell screen is opened before PlayCurrentLevel is called.
        Button("buttonPlay", _menu.transform, "button_play", () =>
        {
            _gui.OpenActivity("activitySpell");
            _levels.PlayCurrentLevel();
        }).gameObject.AddComponent<csLocalize>()._name = "button_play";
        // The strings given to StartQuiz match the _name values passed to Quiz further down.
        Button("buttonQuizFaculty", _menu.transform, "Faculty quiz", () =>
        {
            _gui.OpenActivity("activityQuiz");
            _quizzes.StartQuiz("faculty");
        });
        Button("buttonQuizPatronus", _menu.transform, "Patronus quiz", () =>
        {
            _gui.OpenActivity("activityQuiz");
            _quizzes.StartQuiz("patronus");
        });
        Button("buttonShareSimple", _menu.transform, "Share", _share.ShareSimple);
        Button("buttonShareLetter", _menu.transform, "Share letter", _share.ShareLetter);
        Button("buttonAd", _menu.transform, "Ad", _ads.ShowAd);
        // Both rewarded-ad buttons call the same method and differ only by the string they pass.
        Button("buttonAdQuiz", _menu.transform, "Ad: retake quizzes", () => _ads.ShowRewardedAd("quiz"));
        Button("buttonAdLastQuiz", _menu.transform, "Ad: retake last quiz", () => _ads.ShowRewardedAd("lastquiz"));
        Button("buttonPause", _menu.transform, "Pause", _application.Pause);
        Button("buttonUnpause", _menu.transform, "Unpause", _application.Unpause);
        Button("buttonRestart", _menu.transform, "Restart", () => _application.LoadLevel(NAME));
        Button("buttonErase", _menu.transform, "Erase data", _application.EraseData);
        Button("buttonLink", _menu.transform, "Website", () => _application.OpenURL("https://example.com/spellduel"));
        Button("buttonFlashOn", _menu.transform, "Flashes on", () => _gui.SetUseFlash(true));
        Button("buttonFlashOff", _menu.transform, "Flashes off", () => _gui.SetUseFlash(false));
        // Logs the current level index through _gui.Log.
        Button("buttonDebug", _menu.transform, "Debug", () => _gui.Log("debug: level " + _levels._levelCurrent));
        Button("buttonMusic", _menu.transform, "Music", () => _sounds.PlaySound("music"));
        Button("buttonMuteOn", _menu.transform, "Mute", () => _sounds.MuteSound(true));
        Button("buttonMuteOff", _menu.transform, "Unmute", () => _sounds.MuteSound(false));
        Button("buttonFinish", _menu.transform, "Place finish", () => _triggers.SetTriggerFinish(3f));
        GameObject _tip = Label("textTip", _menu.transform, 240f, 60f, "Tap a level, then Play.").gameObject;
        // The tip is shown at once through Activate and hidden after 2 seconds through
        // SetActiveAfter.
        Button("buttonTipShow", _menu.transform, "Show tip", () => _application.Activate(_tip));
        Button("buttonTipHide", _menu.transform, "Hide tip in 2 s", () => _application.SetActiveAfter(_tip, false, 2f));

        // The gift panel is a child of the menu; its correct and incorrect labels share one
        // position and both start active.
        GameObject _giftsObject = UI("gifts", _menu.transform, 0f, 0f);
        csGifts _gifts = _giftsObject.AddComponent<csGifts>();
        // The console's type command reaches this field by its object name, inputGiftCode.
        _gifts._inputFieldCode = UI("inputGiftCode", _giftsObject.transform, 240f, 120f).AddComponent<InputField>();
        Button("buttonGift", _giftsObject.transform, "Use code", _gifts.ActivateGift);
        _gifts._indicatorCorrect = Label("textGiftCorrect", _giftsObject.transform, 240f, 90f, "Code accepted").gameObject;
        _gifts._indicatorIncorrect = Label("textGiftIncorrect", _giftsObject.transform, 240f, 90f, "Wrong code").gameObject;

        // The quiz screen.

        Hotkey(_quiz.gameObject, Button("buttonQuizBack", _quiz.transform, "Back", _toMenu));
        _quiz._textHeader = Label("textQuizHeader", _quiz.transform, 240f, 760f, string.Empty);
        _quiz._textQuestion = Label("textQuestion", _quiz.transform, 240f, 640f, string.Empty);
        // Made with no sprite, so Screen does not list this image until a sprite is assigned.
        _quiz._imageQuestion = Picture("imageQuestion", _quiz.transform, 240f, 500f, null, Color.white);
        for (int _index = 0; _index < 4; _index++)
        {
            // Each iteration copies the index into its own variable; a lambda capturing _index
            // itself would see its final value 4 on every button.
            int _answer = _index;
            _quiz._buttonsAnswers.Add(Button("buttonAnswer" + _index, _quiz.transform, string.Empty, () => _quizzes.AnswerCurrentQuestion(_answer)));
        }

        // The result screen, with one panel per quiz.

        Hotkey(_result.gameObject, Button("buttonResultBack", _result.transform, "Back", _toMenu));
        Button("buttonShareResult", _result.transform, "Share result", _share.ShareResult);
        // Each result panel starts inactive and is passed to its quiz as a result object.
        GameObject _panelFaculty = UI("panelFaculty", _result.transform, 0f, 0f, false);
        csFacultyUIWrapper _facultyWrapper = _panelFaculty.AddComponent<csFacultyUIWrapper>();
        _facultyWrapper._textFaculty = Label("textFaculty", _panelFaculty.transform, 240f, 600f, string.Empty);
        _facultyWrapper._imageFaculty = Picture("imageFaculty", _panelFaculty.transform, 240f, 450f, null, Color.white);
        GameObject _panelPatronus = UI("panelPatronus", _result.transform, 0f, 0f, false);
        _panelPatronus.AddComponent<csPatronusUIWrapper>()._textPatronus = Label("textPatronus", _panelPatronus.transform, 240f, 600f, string.Empty);
        UI("patronusCurrent", _panelPatronus.transform, 240f, 450f).AddComponent<csPatronusCurrentWrapper>();

        // After the values, arguments alternate question text and answer array; answer j gets
        // result index j, so Courage maps to index 0, which is faculty_lion.
        Quiz(_quizzes, "quizFaculty", "faculty", new List<GameObject> { _panelFaculty }, new List<string>(_facultyNames),
            "Which do you value most?", new[] { "Courage", "Wisdom", "Loyalty" },
            "Where would you rather spend an evening?", new[] { "On an adventure", "In a library", "With friends" });
        // The patronus quiz's values deer, wolf and cat match the names of the first three
        // patronus outcomes below.
        Quiz(_quizzes, "quizPatronus", "patronus", new List<GameObject> { _panelPatronus }, new List<string> { "deer", "wolf", "cat" },
            "Pick a place.", new[] { "A forest glade", "A snowy mountain", "A warm windowsill" },
            "Pick a time of day.", new[] { "Dawn", "Night", "Noon" });

        // The outcome screen: an outcome is shown under the outcomes of the spell that was cast.

        Hotkey(_outcome.gameObject, Button("buttonOutcomeBack", _outcome.transform, "Back", _toMenu));
        _outcome._textHeader = Label("textOutcomeHeader", _outcome.transform, 240f, 700f, string.Empty);
        _outcome._textFooter = Label("textOutcomeFooter", _outcome.transform, 240f, 300f, string.Empty);
        // Outcomes are prefabs; death and fall are shared as the negative outcomes of both spells.
        csOutcome _death = Outcome<csOutcomeDeath>("death");
        csOutcome _fall = Outcome<csOutcome>("fall");
        // Fall gets a csConstantTransform with a position transformation of -30 on y.
        csConstantTransform _falling = _fall.gameObject.AddComponent<csConstantTransform>();
        _falling._usePositionTransformation = true;
        _falling._positionTransformation = new Vector3(0f, -30f, 0f);
        csOutcome _sparks = Outcome<csOutcome>("sparks");
        // Sparks carries the two effect components, added to the prefab before it becomes a
        // positive outcome of spark.
        _sparks.gameObject.AddComponent<CFX_AutoStopLoopedEffect>();
        _sparks.gameObject.AddComponent<CFX_Demo_Translate>();
        _spellPatronus._outcomes = Outcomes("outcomesPatronus", _outcome.transform, new[] { Outcome<csOutcome>("deer"), Outcome<csOutcome>("wolf"), Outcome<csOutcome>("cat"), Outcome<csOutcome>("omts") }, _death, _fall);
        _spellSpark._outcomes = Outcomes("outcomesSpark", _outcome.transform, new[] { _sparks, Outcome<csOutcome>("shield") }, _death, _fall);

        // The duel screen.

        _spell._sliderPlayerHealth = Bar("sliderPlayer", _spell.transform, 120f, 60f);
        // Both health bars are made through Bar, so they start at value 1.
        _spell._sliderOpponentHealth = Bar("sliderOpponent", _spell.transform, 360f, 700f);
        // Spell texts and images start inactive; raycastBlock is a transparent full-screen image.
        _spell._textSpellStart = Label("textSpellStart", _spell.transform, 240f, 380f, string.Empty, false);
        _spell._textSpellEnd = Label("textSpellEnd", _spell.transform, 240f, 340f, string.Empty, false);
        _spell._imageThoughts = Picture("imageThoughts", _spell.transform, 240f, 250f, null, Color.white, false);
        _spell._positiveOutcome = Picture("imagePositiveOutcome", _spell.transform, 240f, 300f, new Sprite { name = "art_hit" }, Color.green, false).gameObject;
        _spell._negativeOutcome = Picture("imageNegativeOutcome", _spell.transform, 240f, 300f, new Sprite { name = "art_miss" }, Color.red, false).gameObject;
        _spell._raycastBlock = Picture("raycastBlock", _spell.transform, 240f, 400f, null, new Color(0f, 0f, 0f, 0f), false);
        // containerNormal starts active with the leave and cast buttons; containerSpell starts
        // inactive with the time bar, finger and bonuses.
        _spell._containerNormal = UI("containerNormal", _spell.transform, 0f, 0f);
        _spell._containerSpell = UI("containerSpell", _spell.transform, 0f, 0f, false);
        // The current context is deactivated before returning, which also takes its opponent and
        // label children out of the hierarchy's active objects.
        Button("buttonDuelBack", _spell._containerNormal.transform, "Leave duel", () =>
        {
            _contexts.DeactivateCurrentContext();
            _toMenu();
        });
        // Spell buttons are made inactive by SpellButton and registered in their spell's
        // _buttonsSpells list.
        _spellPatronus._buttonsSpells.Add(SpellButton("buttonSpellPatronus", _spell._containerNormal.transform, "Cast patronus", _spells, _spellPatronus));
        _spellSpark._buttonsSpells.Add(SpellButton("buttonSpellSpark", _spell._containerNormal.transform, "Cast spark", _spells, _spellSpark));
        _spell._sliderTime = Bar("sliderTime", _spell._containerSpell.transform, 240f, 780f);

        // The thought card prefab is kept both on the screen and as the pool's only prefab kind.
        _spell._thoughtCardPrefab = ThoughtCard();
        _spell._objectPooling = UI("thoughtCards", _spell.transform, 0f, 0f).AddComponent<csObjectPooling>();
        // _objectsNumber, _objectsPrefabs and _objectsCopies line up: one prefab with 12 copies.
        _spell._objectPooling._objectsNumber = 1;
        _spell._objectPooling._objectsPrefabs = new[] { _spell._thoughtCardPrefab };
        _spell._objectPooling._objectsCopies = new[] { 12 };
        _spell._fingerTracker = UI("fingerTracker", _spell._containerSpell.transform, 240f, 100f).AddComponent<csFingerTracker>();
        // The finger's attach component targets the tracker, and the tracker gets the finger's
        // RectTransform back, so each refers to the other; the finger is sized 60 by 60.
        _spell._finger = Picture("finger", _spell._containerSpell.transform, 240f, 100f, new Sprite { name = "art_finger" }, Color.white).gameObject.AddComponent<csAttachToTransform>();
        _spell._finger._target = _spell._fingerTracker.transform;
        _spell._finger.GetComponent<RectTransform>().sizeDelta = new Vector2(60f, 60f);
        _spell._fingerTracker._finger = _spell._finger.GetComponent<RectTransform>();

        csBonuses _bonuses = UI("bonuses", _spell._containerSpell.transform, 0f, 0f).AddComponent<csBonuses>();
        // Two swap bonuses, each a UI node with an inactive picture as its graphics, both named
        // swap and registered with csBonuses.
        for (int _index = 0; _index < 2; _index++)
        {
            csBonusSwap _bonus = UI("bonusSwap" + _index, _bonuses.transform, 0f, 0f).AddComponent<csBonusSwap>();
            _bonus._name = "swap";
            _bonus._graphics = Picture("imageBonusSwap" + _index, _bonus.transform, 0f, 0f, new Sprite { name = "art_bonus_swap" }, Color.white, false).GetComponent<RectTransform>();
            _bonuses._bonuses.Add(_bonus);
        }
    }

    /// <summary>
    /// Plain objects with a Transform; a null parent leaves them at the root.
    /// </summary>
    private static GameObject Node(string _name, Transform _parent, float _x = 0f, float _y = 0f, bool _active = true)
    {
        GameObject _node = new GameObject(_name);
        Place(_node, _parent, _x, _y, _active);
        return _node;
    }

    /// <summary>
    /// Same as Node but with a RectTransform, which makes csConsole report the object's position in
    /// pixels.
    /// </summary>
    private static GameObject UI(string _name, Transform _parent, float _x, float _y, bool _active = true)
    {
        GameObject _node = new GameObject(_name, typeof(RectTransform));
        Place(_node, _parent, _x, _y, _active);
        return _node;
    }

    /// <summary>
    /// Parenting happens before the local position is set, so the coordinates are relative to the
    /// parent; the active state is applied last.
    /// </summary>
    private static void Place(GameObject _node, Transform _parent, float _x, float _y, bool _active)
    {
        _node.transform.SetParent(_parent);
        _node.transform.localPosition = new Vector3(_x, _y, 0f);
        _node.SetActive(_active);
    }

    private static Text Label(string _name, Transform _parent, float _x, float _y, string _text, bool _active = true)
    {
        Text _label = UI(_name, _parent, _x, _y, _active).AddComponent<Text>();
        _label.text = _text;
        return _label;
    }

    /// <summary>
    /// A null sprite is allowed; Screen then leaves the image out.
    /// </summary>
    private static Image Picture(string _name, Transform _parent, float _x, float _y, Sprite _sprite, Color _color, bool _active = true)
    {
        Image _image = UI(_name, _parent, _x, _y, _active).AddComponent<Image>();
        _image.sprite = _sprite;
        _image.color = _color;
        return _image;
    }

    /// <summary>
    /// Every bar carries an Animation component and starts full at value 1.
    /// </summary>
    private static Slider Bar(string _name, Transform _parent, float _x, float _y)
    {
        GameObject _bar = UI(_name, _parent, _x, _y);
        _bar.AddComponent<Animation>();
        Slider _slider = _bar.AddComponent<Slider>();
        _slider.value = 1f;
        return _slider;
    }

    /// <summary>
    /// The label is a child named after the button plus Label, which Screen shows as the button's
    /// text and skips as a separate text line.
    /// </summary>
    private static Button Button(string _name, Transform _parent, string _label, Action _onClick)
    {
        GameObject _node = UI(_name, _parent, 0f, 0f);
        Label(_name + "Label", _node.transform, 0f, 0f, _label);
        Button _button = _node.AddComponent<Button>();
        _button.onClick.AddListener(_onClick);
        return _button;
    }

    private static void Hotkey(GameObject _screen, Button _button)
    {
        _screen.AddComponent<csHotkey>()._button = _button;
    }

    /// <summary>
    /// The lambda reads _spell._name when clicked, not when built; the button starts inactive and
    /// the returned csButtonSpell sits on the same object.
    /// </summary>
    private static csButtonSpell SpellButton(string _name, Transform _parent, string _label, csSpells _spells, csSpell _spell)
    {
        Button _button = Button(_name, _parent, _label, () => _spells.BeginSpell(_spell._name));
        _button.gameObject.SetActive(false);
        return _button.gameObject.AddComponent<csButtonSpell>();
    }

    /// <summary>
    /// The owner object is also the character's controller object.
    /// </summary>
    private static csCharacter Character(GameObject _owner, float _combatPower)
    {
        csCharacter _character = _owner.AddComponent<csCharacter>();
        _character._controllerObject = _owner;
        _character._combatPower = _combatPower;
        return _character;
    }

    /// <summary>
    /// Phrase keys follow spell_NAME_start and spell_NAME_end; each spell gets an 8 second cast
    /// time and two happy and two sad thought sprites.
    /// </summary>
    private static T Spell<T>(string _objectName, string _name, Transform _parent) where T : csSpell
    {
        T _spell = Node(_objectName, _parent).AddComponent<T>();
        _spell._name = _name;
        _spell._spellStartPhrase = "spell_" + _name + "_start";
        _spell._spellEndPhrase = "spell_" + _name + "_end";
        _spell._spellCastTime = 8f;
        for (int _index = 1; _index <= 2; _index++)
        {
            _spell._imagesPositiveThoughts.Add(new Sprite { name = "art_thought_happy" + _index });
            _spell._imagesNegativeThoughts.Add(new Sprite { name = "art_thought_sad" + _index });
        }
        return _spell;
    }

    /// <summary>
    /// _questionsAndAnswers must alternate a string and a string array and have even length,
    /// otherwise a cast or an index fails; _resultKey is the same as _name.
    /// </summary>
    private static void Quiz(csQuizzes _quizzes, string _objectName, string _name, List<GameObject> _resultObjects, List<string> _values, params object[] _questionsAndAnswers)
    {
        csQuiz _quiz = Node(_objectName, _quizzes.transform).AddComponent<csQuiz>();
        _quiz._name = _name;
        _quiz._resultKey = _name;
        _quiz._resultObjects = _resultObjects;
        _quiz._resultsValues = _values;
        for (int _index = 0; _index < _questionsAndAnswers.Length; _index += 2)
        {
            // The sprite number is the pair number: _index 0 gives art_question1, _index 2 gives
            // art_question2.
            csQuiz.csQuestion _question = new csQuiz.csQuestion { _controller = _quiz, _text = (string)_questionsAndAnswers[_index], _image = new Sprite { name = "art_question" + (_index / 2 + 1) } };
            string[] _answers = (string[])_questionsAndAnswers[_index + 1];
            for (int _answer = 0; _answer < _answers.Length; _answer++)
            {
                _question._answers.Add(new csQuiz.csAnswer { _text = _answers[_answer], _resultsIndexes = new List<int> { _answer } });
            }
            _quiz._questions.Add(_question);
        }
        _quizzes._quizzes.Add(_quiz);
    }

    /// <summary>
    /// Each outcome prefab gets header and footer phrase keys built from its name and an art
    /// picture child.
    /// </summary>
    private static T Outcome<T>(string _name) where T : csOutcome
    {
        GameObject _prefab = Host.NewPrefab(_name, typeof(RectTransform));
        T _outcome = _prefab.AddComponent<T>();
        _outcome._name = _name;
        _outcome._headerPhrase = "outcome_" + _name + "_header";
        _outcome._footerPhrase = "outcome_" + _name + "_footer";
        Picture("art", _prefab.transform, 0f, 0f, new Sprite { name = "art_" + _name }, Color.white);
        return _outcome;
    }

    /// <summary>
    /// Positive outcomes come as an array and negative ones as the trailing params, so any count of
    /// negatives can follow.
    /// </summary>
    private static csOutcomes Outcomes(string _name, Transform _parent, csOutcome[] _positive, params csOutcome[] _negative)
    {
        csOutcomes _outcomes = UI(_name, _parent, 240f, 500f).AddComponent<csOutcomes>();
        _outcomes._positiveOutcomesPrefabs.AddRange(_positive);
        _outcomes._negativeOutcomesPrefabs.AddRange(_negative);
        return _outcomes;
    }

    /// <summary>A card wanders after a target of its own, so the pooled prefab holds both side by side.</summary>
    private static GameObject ThoughtCard()
    {
        // The prefab root comes from Host.NewPrefab; the 80 by 80 card and its target are both UI
        // children of it.
        GameObject _prefab = Host.NewPrefab("thoughtCard", typeof(RectTransform));
        GameObject _cardObject = UI("card", _prefab.transform, 0f, 0f);
        _cardObject.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 80f);
        csThoughtCard _card = _cardObject.AddComponent<csThoughtCard>();
        _card._thoughtCardTarget = UI("cardTarget", _prefab.transform, 0f, 0f).GetComponent<RectTransform>();
        _card._attach = _cardObject.AddComponent<csAttachToTransform>();
        _card._attach._target = _card._thoughtCardTarget;
        // The attach starts with the card's own initial smooth delta.
        _card._attach._smoothPositionDelta = _card._attachInitialSmoothPositionDelta;
        _card._wrapper = UI("cardWrapper", _cardObject.transform, 0f, 0f);
        // Thought image, border and flash share the wrapper, which is a child of the card.
        _card._imageThought = Picture("imageCard", _card._wrapper.transform, 0f, 0f, null, Color.white);
        _card._imagesBorders.Add(Picture("imageCardBorder", _card._wrapper.transform, 0f, 0f, null, Color.white));
        _card._colorPositiveThought = Color.green;
        _card._colorNegativeThought = Color.red;
        _card._updateFlash = Picture("imageCardFlash", _card._wrapper.transform, 0f, 0f, null, Color.white);
        return _prefab;
    }
}
