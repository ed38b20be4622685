// Stand-in for the Unity engine (UnityEngine): the player's side of the engine. It holds the live objects,
// calls the scripts' messages, runs the frames on simulated time, loads the scenes the host registered,
// clones objects, and lets the host feed input and read what is on screen. No game logic lives here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly object _skip = new object();
        private static string _sceneToLoad;
        private static int _building;
        private static float _fixedTime;

        /// <summary>Every line logged, in order; each is also printed.</summary>
        public static readonly List<string> log = new List<string>();

        /// <summary>Set once the game has asked to quit.</summary>
        public static bool quit { get; private set; }

        /// <summary>Every live object, in the order it was made.</summary>
        public static IReadOnlyList<GameObject> objects => _objects;

        /// <summary>Destroys everything, then starts over at time 0 with empty saved data in memory.</summary>
        public static void Reset(int _seed = 0)
        {
            // Let go of the saved-data file first, so what OnDestroy saves does not reach it.
            PlayerPrefs._Reset();
            DestroyAll(true);
            _scenes.Clear();
            _sceneToLoad = null;
            _fixedTime = 0f;
            Time._Reset();
            PlayerPrefs._Reset();
            Random.InitState(_seed);
            Input._Clear();
            log.Clear();
            quit = false;
        }

        public static void RegisterScene(string _name, Action _build)
        {
            _scenes[_name] = _build;
        }

        /// <summary>Loads the scene now, as the player does at start.</summary>
        public static void LoadScene(string _name)
        {
            _sceneToLoad = _name;
            LoadPendingScene();
        }

        internal static void RequestLoad(string _name)
        {
            _sceneToLoad = _name;
        }

        /// <summary>A prefab: an object that is never part of the scene, only cloned.</summary>
        public static GameObject NewPrefab(string _name, params Type[] _types)
        {
            GameObject _prefab = new GameObject(_name, _types);
            _prefab._prefab = true;
            return _prefab;
        }

        public static void PressButton(string _name)
        {
            Input._buttonsDown.Add(_name);
        }

        public static void SetTouches(params Touch[] _touches)
        {
            Input._touches = _touches;
        }

        /// <summary>Runs frames until the given game-independent seconds have passed.</summary>
        public static void Run(float _seconds)
        {
            for (float _elapsed = 0f; _elapsed < _seconds - 1e-4f && !quit; _elapsed += FrameTime)
            {
                Step();
            }
        }

        /// <summary>One frame: a pending load, Start, FixedUpdate, Update, coroutines, then destruction.</summary>
        public static void Step(float _seconds = FrameTime)
        {
            LoadPendingScene();
            Time.deltaTime = _seconds * Time.timeScale;
            Time.unscaledDeltaTime = _seconds;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += _seconds;
            foreach (MonoBehaviour _behaviour in _behaviours.ToArray())
            {
                if (_behaviour._enabledState && !_behaviour._started)
                {
                    _behaviour._started = true;
                    Send(_behaviour, "Start");
                }
            }
            float _deltaTime = Time.deltaTime;
            for (_fixedTime += _deltaTime; _fixedTime >= Time.fixedDeltaTime; _fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                SendToRunning("FixedUpdate");
            }
            Time.deltaTime = _deltaTime;
            // No LateUpdate is sent, unlike Unity, which calls LateUpdate after Update on every
            // running behaviour each frame.
            SendToRunning("Update");
            foreach (Coroutine _coroutine in _coroutines.ToArray())
            {
                if (!_coroutine._done && _coroutine.Ready())
                {
                    _coroutine.Step();
                }
            }
            _coroutines.RemoveAll(_c => _c._done);
            while (_destroyQueue.Count > 0)
            {
                Object[] _queue = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (Object _object in _queue)
                {
                    DestroyNow(_object);
                }
            }
            Time.frameCount++;
            Input._Clear();
        }

        private static void SendToRunning(string _message)
        {
            foreach (MonoBehaviour _behaviour in _behaviours.ToArray())
            {
                if (_behaviour._enabledState && _behaviour._started)
                {
                    Send(_behaviour, _message);
                }
            }
        }

        private static void LoadPendingScene()
        {
            if (_sceneToLoad == null)
            {
                return;
            }
            string _name = _sceneToLoad;
            _sceneToLoad = null;
            DestroyAll(false);
            _building++;
            try
            {
                _scenes[_name]();
            }
            finally
            {
                _building--;
            }
            foreach (GameObject _root in _objects.Where(_o => !_o.transform.parent).ToArray())
            {
                Sync(_root);
            }
            SceneManager._Loaded(new Scene { name = _name });
        }

        private static void DestroyAll(bool _kept)
        {
            foreach (GameObject _root in _objects.Where(_o => !_o.transform.parent && (_kept || !_o._kept)).ToArray())
            {
                DestroyNow(_root);
            }
            _destroyQueue.Clear();
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour _behaviour in _behaviours.ToArray())
            {
                if (_behaviour._awoken)
                {
                    Send(_behaviour, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
            // Only a flag is set: objects stay alive and get no OnDisable or OnDestroy. Unity
            // instead destroys every object after OnApplicationQuit, sending OnDisable and
            // OnDestroy.
            quit = true;
        }

        /// <summary>Brings every behaviour under the object in line with its active and enabled state.</summary>
        internal static void Sync(GameObject _root)
        {
            if (_building > 0)
            {
                return;
            }
            foreach (GameObject _gameObject in _root.Tree().ToArray())
            {
                foreach (MonoBehaviour _behaviour in _gameObject._components.OfType<MonoBehaviour>().ToArray())
                {
                    if (_gameObject.activeInHierarchy && !_behaviour._awoken)
                    {
                        _behaviour._awoken = true;
                        Send(_behaviour, "Awake");
                    }
                    bool _running = _gameObject.activeInHierarchy && _behaviour._enabled && !_behaviour._destroyed;
                    if (_running != _behaviour._enabledState)
                    {
                        _behaviour._enabledState = _running;
                        Send(_behaviour, _running ? "OnEnable" : "OnDisable");
                    }
                    if (!_gameObject.activeInHierarchy)
                    {
                        StopCoroutines(_behaviour);
                    }
                }
            }
        }

        private static void StopCoroutines(MonoBehaviour _behaviour)
        {
            _coroutines.ForEach(_c => _c._done |= _c._owner == _behaviour);
        }

        /// <summary>Calls a message method found by name whatever its access, in base classes too.</summary>
        internal static void Send(MonoBehaviour _behaviour, string _message)
        {
            Type _type = _behaviour.GetType();
            if (!_messages.TryGetValue((_type, _message), out MethodInfo _method))
            {
                for (Type _t = _type; _t != typeof(MonoBehaviour) && _method == null; _t = _t.BaseType)
                {
                    _method = _t.GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _messages[(_type, _message)] = _method;
            }
            try
            {
                // The result of the call is dropped, so an IEnumerator Start never runs. Unity
                // runs an IEnumerator Start as a coroutine.
                _method?.Invoke(_behaviour, null);
            }
            catch (TargetInvocationException _exception)
            {
                Debug.LogError(_exception.InnerException);
            }
        }

        internal static T Find<T>() where T : class
        {
            foreach (GameObject _gameObject in _objects)
            {
                if (_gameObject.activeInHierarchy)
                {
                    T _found = _gameObject.GetComponent<T>();
                    if (_found != null)
                    {
                        return _found;
                    }
                }
            }
            return null;
        }

        /// <summary>Carried out at the end of the frame.</summary>
        internal static void Destroy(Object _object)
        {
            if (_object && !_destroyQueue.Contains(_object))
            {
                _destroyQueue.Add(_object);
            }
        }

        private static void DestroyNow(Object _object)
        {
            if (!_object)
            {
                return;
            }
            GameObject[] _tree = _object is GameObject _gameObject ? _gameObject.Tree().ToArray() : new GameObject[0];
            MonoBehaviour[] _dying = _object is Component ? new[] { _object as MonoBehaviour } : _tree.SelectMany(_g => _g._components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour _behaviour in _dying.Where(_b => _b && _b._enabledState))
            {
                _behaviour._enabledState = false;
                Send(_behaviour, "OnDisable");
            }
            foreach (MonoBehaviour _behaviour in _dying.Where(_b => _b && _b._awoken))
            {
                Send(_behaviour, "OnDestroy");
            }
            foreach (Component _component in _object is Component _single ? new[] { _single } : _tree.SelectMany(_g => _g._components).ToArray())
            {
                _component._destroyed = true;
                _component.gameObject._components.Remove(_component);
                if (_component is MonoBehaviour _behaviour)
                {
                    _behaviours.Remove(_behaviour);
                    StopCoroutines(_behaviour);
                }
            }
            foreach (GameObject _dead in _tree)
            {
                _dead._destroyed = true;
                _objects.Remove(_dead);
            }
            if (_tree.Length > 0)
            {
                _tree[0].transform._parent?._children.Remove(_tree[0].transform);
            }
        }

        /// <summary>
        /// Clones the whole tree: serialized fields are copied, lists and arrays anew, serializable classes deeply,
        /// and references into the tree point at the clones. The clone is woken if its root is active.
        /// </summary>
        internal static T Clone<T>(T _original, Vector3? _position, Quaternion? _rotation) where T : Object
        {
            GameObject _source = _original as GameObject ?? (_original as Component).gameObject;
            Dictionary<Object, Object> _map = new Dictionary<Object, Object>();
            GameObject _clone = CloneTree(_source, _map);
            foreach (KeyValuePair<Object, Object> _pair in _map.ToArray())
            {
                if (_pair.Key is Component)
                {
                    CopyFields(_pair.Key, _pair.Value, _map, _pair.Key.GetType().Assembly == typeof(Object).Assembly);
                }
            }
            _clone.name = _source.name + "(Clone)";
            _clone.transform.position = _position ?? _source.transform.position;
            _clone.transform.rotation = _rotation ?? _source.transform.rotation;
            Sync(_clone);
            return (T)_map[_original];
        }

        private static GameObject CloneTree(GameObject _source, Dictionary<Object, Object> _map)
        {
            GameObject _clone = new GameObject(_source.name, _source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            _clone._activeSelf = _source._activeSelf;
            _map[_source] = _clone;
            _map[_source.transform] = _clone.transform;
            foreach (Component _component in _source._components.Where(_c => !(_c is Transform)))
            {
                Component _copy = (Component)Activator.CreateInstance(_component.GetType(), true);
                _clone.Attach(_copy);
                _map[_component] = _copy;
            }
            foreach (Transform _child in _source.transform._children)
            {
                Transform _childClone = CloneTree(_child.gameObject, _map).transform;
                _childClone._parent = _clone.transform;
                _clone.transform._children.Add(_childClone);
            }
            return _clone;
        }

        /// <summary>The engine's own components keep all their state; scripts keep public and [SerializeField] fields.</summary>
        private static void CopyFields(object _source, object _target, Dictionary<Object, Object> _map, bool _all)
        {
            for (Type _type = _source.GetType(); _type != null && _type != typeof(Component) && _type != typeof(object); _type = _type.BaseType)
            {
                bool _copyAll = _all || _type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo _field in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (_field.IsDefined(typeof(NonSerializedAttribute)) || _field.IsInitOnly || !(_copyAll || _field.IsPublic || _field.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    object _value = CopyValue(_field.GetValue(_source), _map);
                    if (_value != _skip)
                    {
                        _field.SetValue(_target, _value);
                    }
                }
            }
        }

        private static object CopyValue(object _value, Dictionary<Object, Object> _map)
        {
            // A null field of a [Serializable] class is copied as null here. Unity's serializer
            // gives the clone a new instance of that class instead.
            if (_value == null || _value is string || _value.GetType().IsValueType)
            {
                return _value;
            }
            if (_value is Object _object)
            {
                return _map.TryGetValue(_object, out Object _clone) ? _clone : _object;
            }
            Type _type = _value.GetType();
            if (_value is Array _array)
            {
                Array _copy = Array.CreateInstance(_type.GetElementType(), _array.Length);
                for (int _index = 0; _index < _array.Length; _index++)
                {
                    _copy.SetValue(CopyValue(_array.GetValue(_index), _map), _index);
                }
                return _copy;
            }
            if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList _copy = (IList)Activator.CreateInstance(_type);
                foreach (object _item in (IList)_value)
                {
                    _copy.Add(CopyValue(_item, _map));
                }
                return _copy;
            }
            if (_type.IsDefined(typeof(SerializableAttribute), false) && _type.Assembly != typeof(object).Assembly)
            {
                object _copy = Activator.CreateInstance(_type, true);
                CopyFields(_value, _copy, _map, false);
                return _copy;
            }
            return _skip;
        }
    }
}
