// Stand-in for the Unity engine's UI (UnityEngine.UI) and scene loading (UnityEngine.SceneManagement).
// Nothing is drawn: each element holds the state that the host prints.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> _listeners = new List<Action>();

            public void AddListener(Action _listener) => _listeners.Add(_listener);

            public void Invoke()
            {
                foreach (Action _listener in _listeners.ToArray())
                {
                    _listener();
                }
            }
        }
    }

    public class Slider : Behaviour
    {
        private float _value;

        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp(value, 0f, 1f);
        }
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The scene the host registered under this name replaces the current one on the next frame.</summary>
        public static void LoadSceneAsync(string _name) => Host.RequestLoad(_name);

        internal static void _Loaded(Scene _scene) => sceneLoaded?.Invoke(_scene, LoadSceneMode.Single);
    }
}
