// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
// The host (Host.cs) runs their life cycle as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        [NonSerialized] internal bool _destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>A destroyed object counts as null, as in the engine.</summary>
        public static implicit operator bool(Object _object) => !ReferenceEquals(_object, null) && !_object._destroyed;

        public static bool operator ==(Object _a, Object _b) => (!_a || !_b) ? (!_a && !_b) : ReferenceEquals(_a, _b);
        public static bool operator !=(Object _a, Object _b) => !(_a == _b);
        public override bool Equals(object _other) => _other is Object _object ? this == _object : (_other == null && !this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives the bare name, unlike Unity, which appends the type in brackets, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T _original) where T : Object => Host.Clone(_original, null, null);
        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object => Host.Clone(_original, _position, _rotation);
        public static void Destroy(Object _object) => Host.Destroy(_object);
        public static T FindObjectOfType<T>() where T : Object => Host.Find<T>();

        public static void DontDestroyOnLoad(Object _object)
        {
            Transform _transform = (_object as GameObject)?.transform ?? (_object as Component)?.transform;
            while (_transform && _transform.parent)
            {
                _transform = _transform.parent;
            }
            if (_transform)
            {
                _transform.gameObject._kept = true;
            }
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        [NonSerialized] internal bool _kept;
        [NonSerialized] internal bool _prefab;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>Naming <c>typeof(RectTransform)</c> among the types gives the object a RectTransform.</summary>
        public GameObject(string _name, params Type[] _types)
        {
            name = _name;
            Transform _transform = _types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(_transform);
            transform = _transform;
            Host._objects.Add(this);
            foreach (Type _type in _types.Where(_t => _t != typeof(RectTransform)))
            {
                AddComponent(_type);
            }
        }

        public Transform transform { get; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !_destroyed && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !_prefab);

        public void SetActive(bool _value)
        {
            if (_activeSelf != _value)
            {
                _activeSelf = _value;
                Host.Sync(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type _type)
        {
            foreach (RequireComponent _required in _type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!_components.Any(_c => _required.type.IsInstanceOfType(_c)))
                {
                    AddComponent(_required.type);
                }
            }
            Component _component = (Component)Activator.CreateInstance(_type, true);
            Attach(_component);
            Host.Sync(this);
            return _component;
        }

        internal void Attach(Component _component)
        {
            _component._gameObject = this;
            _components.Add(_component);
            if (_component is MonoBehaviour _behaviour)
            {
                Host._behaviours.Add(_behaviour);
            }
        }

        /// <summary>Interfaces are matched too.</summary>
        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Only objects active in the hierarchy are searched, this one first.</summary>
        public T[] GetComponentsInChildren<T>() => Tree().Where(_g => _g.activeInHierarchy).SelectMany(_g => _g._components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform _child in transform._children.ToArray())
            {
                foreach (GameObject _gameObject in _child.gameObject.Tree())
                {
                    yield return _gameObject;
                }
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public override string name
        {
            get => _gameObject.name;
            set => _gameObject.name = value;
        }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    Host.Sync(gameObject);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _started;
        [NonSerialized] internal bool _enabledState;

        /// <summary>Runs the routine at once up to its first yield; an inactive object starts none.</summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine _coroutine = new Coroutine { _owner = this, _routine = _routine };
            Host._coroutines.Add(_coroutine);
            _coroutine.Step();
            return _coroutine;
        }

        public void StopCoroutine(Coroutine _coroutine)
        {
            if (_coroutine != null)
            {
                _coroutine._done = true;
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal object _wait;
        internal float _resumeTime;
        internal int _frame;
        internal bool _done;

        internal bool Ready() => _wait is WaitForSeconds ? Time.time >= _resumeTime : (_wait is Coroutine _inner ? _inner._done : Time.frameCount > _frame);

        internal void Step()
        {
            _frame = Time.frameCount;
            try
            {
                _done = !_routine.MoveNext();
            }
            catch (Exception _exception)
            {
                Debug.LogError(_exception);
                _done = true;
            }
            _wait = _done ? null : _routine.Current;
            if (_wait is WaitForSeconds _seconds)
            {
                _resumeTime = Time.time + _seconds._seconds;
            }
        }
    }

    /// <summary>Waits in scaled game time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float _seconds)
        {
            this._seconds = _seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type _type)
        {
            type = _type;
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition = Vector3.zero;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public int childCount => _children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException, unlike Unity, which
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int _index) => _children[_index];

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 position
        {
            get => _parent ? _parent.TransformPoint(_localPosition) : _localPosition;
            set => _localPosition = _parent ? _parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => _parent ? _parent.rotation * _localRotation : _localRotation;
            set => _localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => _parent ? Vector3.Scale(_parent.lossyScale, _localScale) : _localScale;

        /// <summary>Keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform _newParent)
        {
            Vector3 _position = position;
            Quaternion _rotation = rotation;
            Vector3 _scale = lossyScale;
            _parent?._children.Remove(this);
            _parent = _newParent;
            _parent?._children.Add(this);
            position = _position;
            rotation = _rotation;
            Vector3 _parentScale = _parent ? _parent.lossyScale : Vector3.one;
            _localScale = new Vector3(_scale.x / _parentScale.x, _scale.y / _parentScale.y, _scale.z / _parentScale.z);
            Host.Sync(gameObject);
        }

        public Vector3 TransformPoint(Vector3 _point)
        {
            Vector3 _local = _localPosition + _localRotation * Vector3.Scale(_localScale, _point);
            return _parent ? _parent.TransformPoint(_local) : _local;
        }

        public Vector3 InverseTransformPoint(Vector3 _point)
        {
            Vector3 _local = Quaternion.Inverse(_localRotation) * ((_parent ? _parent.InverseTransformPoint(_point) : _point) - _localPosition);
            return new Vector3(_local.x / _localScale.x, _local.y / _localScale.y, _local.z / _localScale.z);
        }

        /// <summary>Moves along this transform's own axes.</summary>
        public void Translate(Vector3 _translation)
        {
            position += rotation * _translation;
        }
    }

    /// <summary>A UI transform: its position is in screen pixels, its rect centred on it.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
    }
}
