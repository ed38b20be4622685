// Stand-in for the Unity engine (UnityEngine): an orthographic camera, box colliders, ray casts and rigidbodies.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the height of the view, in world units.</summary>
        public float orthographicSize = 5f;

        /// <summary>
        /// Takes whatever camera the host finds first, unlike Unity, which returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Host.Find<Camera>();

        private float _halfWidth => orthographicSize * Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 _position)
        {
            Vector3 _local = new Vector3((_position.x / Screen.width * 2f - 1f) * _halfWidth, (_position.y / Screen.height * 2f - 1f) * orthographicSize, 0f);
            return new Ray(transform.position + transform.rotation * _local, transform.rotation * Vector3.forward);
        }

        /// <summary>The host's side: where a world point shows on screen, in pixels.</summary>
        public Vector3 WorldToScreenPoint(Vector3 _position)
        {
            Vector3 _local = Quaternion.Inverse(transform.rotation) * (_position - transform.position);
            return new Vector3((_local.x / _halfWidth + 1f) / 2f * Screen.width, (_local.y / orthographicSize + 1f) / 2f * Screen.height, _local.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 _origin, Vector3 _direction)
        {
            origin = _origin;
            direction = _direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>Axis-aligned in world space: rotation is not applied.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>The nearest box collider on an active object that the ray meets within the distance.</summary>
        public static bool Raycast(Ray _ray, out RaycastHit _hit, float _maxDistance)
        {
            _hit = default;
            float _nearest = _maxDistance;
            foreach (BoxCollider _box in Host.objects.Where(_o => _o.activeInHierarchy).SelectMany(_o => _o._components.OfType<BoxCollider>()).Where(_b => _b.enabled).ToArray())
            {
                Vector3 _center = _box.transform.TransformPoint(_box.center);
                Vector3 _half = Vector3.Scale(_box.transform.lossyScale, _box.size) / 2f;
                // Entry starts at 0, so a ray whose origin lies inside a box hits that box at the
                // origin. Unity instead skips colliders that the ray starts inside.
                float _enter = 0f;
                float _exit = _nearest;
                float[] _origin = { _ray.origin.x - _center.x, _ray.origin.y - _center.y, _ray.origin.z - _center.z };
                float[] _direction = { _ray.direction.x, _ray.direction.y, _ray.direction.z };
                float[] _extent = { Math.Abs(_half.x), Math.Abs(_half.y), Math.Abs(_half.z) };
                for (int _axis = 0; _axis < 3 && _enter <= _exit; _axis++)
                {
                    if (Math.Abs(_direction[_axis]) < 1e-6f)
                    {
                        _exit = Math.Abs(_origin[_axis]) <= _extent[_axis] ? _exit : -1f;
                        continue;
                    }
                    float _t1 = (-_extent[_axis] - _origin[_axis]) / _direction[_axis];
                    float _t2 = (_extent[_axis] - _origin[_axis]) / _direction[_axis];
                    _enter = Math.Max(_enter, Math.Min(_t1, _t2));
                    _exit = Math.Min(_exit, Math.Max(_t1, _t2));
                }
                if (_enter <= _exit && _enter <= _nearest)
                {
                    _nearest = _enter;
                    _hit = new RaycastHit { collider = _box, point = _ray.origin + _ray.direction * _enter };
                }
            }
            return _hit.collider;
        }
    }

    /// <summary>Moves its transform directly; there is no simulation.</summary>
    public class Rigidbody : Component
    {
        public Vector3 position => transform.position;
        public Quaternion rotation => transform.rotation;
        public void MovePosition(Vector3 _position) => transform.position = _position;
        public void MoveRotation(Quaternion _rotation) => transform.rotation = _rotation;
    }
}
