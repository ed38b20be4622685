// The start: does the engine's part and no more. It sets the screen, points saved data at a file in the
// working folder, loads the game's scene, runs the frames, takes typed commands one a line and prints the
// screen after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed text: Main calls Start once to set the culture, window size and prefs
/// file and to load the scene, then hands each input line to Execute until Host.quit is set or
/// input ends. Execute turns a line into one action on the host or the UI and returns Screen's dump
/// of the active objects, or USAGE or a short error when the line is not accepted. All state is
/// static and lives in Host, so Start must run before Execute or Screen. Most actions end with
/// Host.Step or Host.Run before the screen is read.
/// </summary>
public static class csConsole
{
    /// <summary>
    /// Printed once at startup and returned by Execute for any line no case accepts, such as an
    /// empty line, an unknown word or a wrong count of arguments.
    /// </summary>
    public const string USAGE = "commands: click NAME | type NAME TEXT | tap X Y | drag X1 Y1 X2 Y2 | key NAME | wait SECONDS | show";

    public static void Main()
    {
        Start("game.prefs");
        Console.WriteLine(USAGE);
        Console.Write(Screen());
        string _line;
        // The quit flag is tested before reading, so once a command sets it no further line is
        // consumed; ReadLine returning null at end of input also ends the loop.
        while (!Host.quit && (_line = Console.ReadLine()) != null)
        {
            // Each command is echoed first so a transcript shows it above the screen it produced.
            Console.WriteLine("> " + _line);
            Console.Write(Execute(_line));
        }
    }

    /// <summary>What the engine's player does at launch.</summary>
    public static void Start(string _prefsFile)
    {
        // Set first so the 0.00 formats in Screen write a dot as the decimal separator whatever
        // the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Reset();
        UnityEngine.Screen.SetResolution(480, 800, false);
        PlayerPrefs.UseFile(_prefsFile);
        // The scene is registered under its name before LoadScene asks for that name, and the host
        // is stepped once before Main prints the first screen.
        Host.RegisterScene(csScene.NAME, csScene.Build);
        Host.LoadScene(csScene.NAME);
        Host.Step();
    }

    /// <summary>Carries out one typed command and returns the screen that follows.</summary>
    public static string Execute(string _line)
    {
        // Runs of spaces yield no empty words, so a blank line gives no words at all,
        // FirstOrDefault returns null and the default case answers with USAGE.
        string[] _words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the command is parsed as a number; a word that fails becomes NaN so the
        // numeric guards reject it, e.g. "tap 10 x" gives [10, NaN] and falls to USAGE.
        float[] _numbers = _words.Skip(1).Select(_w => float.TryParse(_w, NumberStyles.Float, CultureInfo.InvariantCulture, out float _n) ? _n : float.NaN).ToArray();
        switch (_words.FirstOrDefault())
        {
            case "click" when _words.Length == 2:
                // Visible yields null when no active object has the name; the null-conditional and
                // Unity's bool test send that case, an object without a Button, and a disabled
                // button to the message below.
                Button _button = Visible(_words[1])?.GetComponent<Button>();
                if (_button && _button.isActiveAndEnabled)
                {
                    // A listener that throws is logged and the host is still stepped, so one
                    // failing handler does not end the console loop.
                    try
                    {
                        _button.onClick.Invoke();
                    }
                    catch (Exception _exception)
                    {
                        Debug.LogError(_exception);
                    }
                    Host.Step();
                    break;
                }
                // This path returns early: the host is not stepped and no screen is printed.
                return "no button " + _words[1] + " on screen\n";
            case "type" when _words.Length >= 2:
                InputField _field = Visible(_words[1])?.GetComponent<InputField>();
                if (!_field)
                {
                    return "no input field " + _words[1] + " on screen\n";
                }
                // Words after the field name are joined with single spaces, so repeated spaces
                // collapse; "type NAME" alone sets an empty text.
                _field.text = string.Join(" ", _words.Skip(2));
                Host.Step();
                break;
            // A tap is a drag with zero moves: Began and Ended at one point, two steps in all. A
            // drag uses 12 moves, so 14 steps.
            case "tap" when _numbers.Length == 2 && !_numbers.Any(float.IsNaN):
                Drag(new Vector2(_numbers[0], _numbers[1]), new Vector2(_numbers[0], _numbers[1]), 0);
                break;
            case "drag" when _numbers.Length == 4 && !_numbers.Any(float.IsNaN):
                Drag(new Vector2(_numbers[0], _numbers[1]), new Vector2(_numbers[2], _numbers[3]), 12);
                break;
            case "key" when _words.Length == 2:
                Host.PressButton(_words[1]);
                Host.Step();
                break;
            // NaN fails the >= test, so a non-numeric or negative duration is rejected.
            case "wait" when _numbers.Length == 1 && _numbers[0] >= 0f:
                Host.Run(_numbers[0]);
                break;
            case "show":
                break;
            default:
                return USAGE + "\n";
        }
        return Screen();
    }

    /// <summary>One finger put down, moved over the given frames, and lifted.</summary>
    private static void Drag(Vector2 _from, Vector2 _to, int _moves)
    {
        // The finger starts with a Began touch at _from, stepped once before any move.
        Touch _touch = new Touch { fingerId = 0, position = _from, phase = TouchPhase.Began };
        Host.SetTouches(_touch);
        Host.Step();
        for (int _index = 1; _index <= _moves; _index++)
        {
            // The fraction reaches 1 on the last move, so the final Moved touch sits on _to; from
            // (0,0) to (120,0) in 12 moves each step advances 10 px. With zero moves the loop body
            // never runs, so no division happens.
            Vector2 _position = _from + (_to - _from) * (_index / (float)_moves);
            // deltaPosition is read from the previous touch before it is replaced, so the first
            // move's delta is measured from _from.
            _touch = new Touch { fingerId = 0, position = _position, deltaPosition = _position - _touch.position, phase = TouchPhase.Moved };
            Host.SetTouches(_touch);
            Host.Step();
        }
        Host.SetTouches(new Touch { fingerId = 0, position = _to, phase = TouchPhase.Ended });
        Host.Step();
    }

    /// <summary>
    /// Names need not be unique; the first active object in Host.objects order with that name wins.
    /// </summary>
    private static GameObject Visible(string _name) => Host.objects.FirstOrDefault(_o => _o.name == _name && _o.activeInHierarchy);

    /// <summary>The current screen's name, then every visible element by its object's name, the sounds playing.</summary>
    public static string Screen()
    {
        StringBuilder _screen = new StringBuilder();
        // Without a csGUI instance the header shows an empty name between the markers.
        csGUI _gui = csClassFetcher<csGUI>.GetInstance();
        _screen.AppendLine($"=== {(_gui ? _gui.GetCurrentActivityName() : string.Empty)} === time {Time.time:0.00} s, time scale {Time.timeScale:0.00}");
        // A button line uses its first child Text as the label; a Text whose parent holds a Button
        // is skipped so that label is not listed twice. Images, sliders, inputs and effects are
        // checked independently and can add lines for the same object.
        foreach (GameObject _object in Host.objects.Where(_o => _o.activeInHierarchy))
        {
            if (_object.GetComponent<Button>() is Button _button && _button.enabled)
            {
                _screen.AppendLine($"  [{_object.name}] {_object.GetComponentInChildren<Text>()?.text}");
            }
            else if (_object.GetComponent<Text>() is Text _text && !(_object.transform.parent && _object.transform.parent.GetComponent<Button>()))
            {
                _screen.AppendLine($"  text {_object.name}: \"{_text.text}\" at {At(_object)} {_text.color}");
            }
            else if (_object.GetComponent<TextMesh>() is TextMesh _mesh)
            {
                _screen.AppendLine($"  text {_object.name}: \"{_mesh.text}\" at {At(_object)}");
            }
            // Images with no sprite or an alpha at or below 0.001 are treated as invisible and
            // left out.
            if (_object.GetComponent<Image>() is Image _image && _image.sprite && _image.color.a > 0.001f)
            {
                _screen.AppendLine($"  image {_object.name} {_image.sprite.name} at {At(_object)} {_image.color}");
            }
            if (_object.GetComponent<Slider>() is Slider _slider)
            {
                _screen.AppendLine($"  slider {_object.name}: {_slider.value:0.00}");
            }
            if (_object.GetComponent<InputField>() is InputField _field)
            {
                _screen.AppendLine($"  input {_object.name}: \"{_field.text}\"");
            }
            if (_object.GetComponent<ParticleSystem>() is ParticleSystem _particles && _particles.isPlaying)
            {
                _screen.AppendLine($"  effect {_object.name} playing");
            }
        }
        // Sounds are gathered from every object in Host.objects, not only active ones, and named
        // by their object.
        string[] _sounds = Host.objects.Select(_o => _o.GetComponent<AudioSource>()).Where(_s => _s && _s.isPlaying).Select(_s => _s.name + (_s.mute ? " (muted)" : string.Empty)).ToArray();
        _screen.AppendLine("  sounds playing: " + (_sounds.Length > 0 ? string.Join(", ", _sounds) : "none"));
        return _screen.ToString();
    }

    /// <summary>UI elements sit at their pixel position; world ones where the camera shows them.</summary>
    private static string At(GameObject _object)
    {
        // Objects with a RectTransform report their transform position directly as pixels; others
        // are projected through Camera.main.
        Vector3 _position = _object.transform is RectTransform ? _object.transform.position : Camera.main.WorldToScreenPoint(_object.transform.position);
        return $"({_position.x:0}, {_position.y:0})";
    }
}
