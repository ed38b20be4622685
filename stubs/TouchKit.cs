// Stands in for TouchKit, the touch gesture library csInput uses: a small working replacement of
// its own that recognises taps, pans and pinches from the engine stand-in's Input.touches.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Feeds the touches of each frame to the recognizers added. It lives on a GameObject of its own
/// that a scene load drops, so the next scene's recognizers start on a fresh one.
/// </summary>
public class TouchKit : MonoBehaviour
{
    private static TouchKit _instance;
    private readonly List<TKGestureRecognizer> _recognizers = new List<TKGestureRecognizer>();

    public static void addGestureRecognizer(TKGestureRecognizer _recognizer)
    {
        if (!_instance)
        {
            _instance = new GameObject("TouchKit").AddComponent<TouchKit>();
        }
        _instance._recognizers.Add(_recognizer);
    }

    internal static float CentimetersToPixels(float _centimeters)
    {
        return _centimeters * Screen.dpi / 2.54f;
    }

    private void Update()
    {
        Touch[] _touches = Input.touches;
        foreach (TKGestureRecognizer _recognizer in _recognizers.ToArray())
        {
            _recognizer.Recognize(_touches);
        }
    }
}

public abstract class TKGestureRecognizer
{
    internal abstract void Recognize(Touch[] _touches);

    /// <summary>
    /// The touches down this frame (ended and cancelled ones left out) and their mean position.
    /// </summary>
    protected static List<Touch> TouchesDown(Touch[] _touches, out Vector2 _center)
    {
        List<Touch> down = new List<Touch>();
        float x = 0f, y = 0f;
        foreach (Touch touch in _touches)
        {
            if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                down.Add(touch);
                x += touch.position.x;
                y += touch.position.y;
            }
        }
        _center = down.Count > 0 ? new Vector2(x / down.Count, y / down.Count) : Vector2.zero;
        return down;
    }
}

/// <summary>
/// A touch put down and lifted without moving farther than half a centimetre.
/// </summary>
public class TKTapRecognizer : TKGestureRecognizer
{
    private const float MaximumDistanceCm = 0.5f;
    private int _fingerId = -1;
    private Vector2 _startLocation;
    private Vector2 _location;

    public event Action<TKTapRecognizer> gestureRecognizedEvent;

    public Vector2 startTouchLocation()
    {
        return _startLocation;
    }

    public Vector2 touchLocation()
    {
        return _location;
    }

    internal override void Recognize(Touch[] _touches)
    {
        foreach (Touch touch in _touches)
        {
            if (touch.phase == TouchPhase.Began && _fingerId < 0)
            {
                _fingerId = touch.fingerId;
                _startLocation = touch.position;
            }
            if (touch.fingerId != _fingerId)
            {
                continue;
            }
            _location = touch.position;
            if (Vector2.Distance(_startLocation, _location) > TouchKit.CentimetersToPixels(MaximumDistanceCm) || touch.phase == TouchPhase.Canceled)
            {
                _fingerId = -1;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                _fingerId = -1;
                if (gestureRecognizedEvent != null)
                {
                    gestureRecognizedEvent(this);
                }
            }
        }
    }
}

/// <summary>
/// Touches moved past a minimum distance; raised on that move and on every move after it until
/// they are lifted.
/// </summary>
public class TKPanRecognizer : TKGestureRecognizer
{
    public int minimumNumberOfTouches = 1;
    public Vector2 deltaTranslation;

    private readonly float _minimumDistanceCm;
    private bool _started;
    private bool _recognized;
    private Vector2 _startLocation;
    private Vector2 _location;

    public event Action<TKPanRecognizer> gestureRecognizedEvent;

    public TKPanRecognizer(float _minimumDistanceCm)
    {
        this._minimumDistanceCm = _minimumDistanceCm;
    }

    public Vector2 touchLocation()
    {
        return _location;
    }

    internal override void Recognize(Touch[] _touches)
    {
        List<Touch> down = TouchesDown(_touches, out _location);
        if (down.Count < minimumNumberOfTouches || down.Count == 0)
        {
            _started = _recognized = false;
            return;
        }
        if (!_started)
        {
            _started = true;
            _startLocation = _location;
        }

        float x = 0f, y = 0f;
        bool moved = false;
        foreach (Touch touch in down)
        {
            moved |= touch.phase == TouchPhase.Moved;
            x += touch.deltaPosition.x;
            y += touch.deltaPosition.y;
        }
        if (!moved)
        {
            return;
        }

        _recognized |= Vector2.Distance(_startLocation, _location) >= TouchKit.CentimetersToPixels(_minimumDistanceCm);
        if (_recognized)
        {
            deltaTranslation = new Vector2(x / down.Count, y / down.Count);
            if (gestureRecognizedEvent != null)
            {
                gestureRecognizedEvent(this);
            }
        }
    }
}

/// <summary>
/// Two touches; deltaScale is the relative change of their distance since the last move.
/// </summary>
public class TKPinchRecognizer : TKGestureRecognizer
{
    public float deltaScale;

    private float _distance;

    public event Action<TKPinchRecognizer> gestureRecognizedEvent;

    internal override void Recognize(Touch[] _touches)
    {
        Vector2 _center;
        List<Touch> down = TouchesDown(_touches, out _center);
        if (down.Count != 2)
        {
            _distance = 0f;
            return;
        }

        float distance = Vector2.Distance(down[0].position, down[1].position);
        if (_distance > 0f && distance != _distance)
        {
            deltaScale = (distance - _distance) / _distance;
            if (gestureRecognizedEvent != null)
            {
                gestureRecognizedEvent(this);
            }
        }
        _distance = distance;
    }
}
