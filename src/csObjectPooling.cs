/*
 * Keeps a fixed set of inactive copies of each prefab as children of this object and hands them
 * out by prefab name. Initialize builds parallel structures: _mappingToIndex maps a prefab name to
 * its prefab index, _mappingToInstance maps that index to the first slot of its copies in
 * _instances, and _instancesTime holds each slot's last hand-out time. PopInstance activates a
 * free copy, or recycles the one handed out longest ago when all are active. PushInstanceAfter
 * deactivates a copy later through a coroutine, which a later PopInstance of that copy cancels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csObjectPooling : csComponent
{
	public int _objectsNumber = 0;
	public GameObject[] _objectsPrefabs = null;
	public int[] _objectsCopies = null;

	private Transform _transform = null;
	private List<GameObject> _instances = new List<GameObject>();
	private List<float> _instancesTime = new List<float>();
	private SortedDictionary<string, int> _mappingToIndex = new SortedDictionary<string, int>();
	private List<int> _mappingToInstance = new List<int>();
	private Dictionary<GameObject, Coroutine> _coroutines = new Dictionary<GameObject, Coroutine>();

	protected void Start()
	{
		Initialize();
	}

	public void Initialize()
	{
		_transform = transform;

		// Any failed check returns quietly and leaves the pool empty, so PopInstance returns null;
		// _objectsCopies must hold at least _objectsNumber entries.
		if (_objectsPrefabs == null || _objectsNumber != _objectsPrefabs.Length || _objectsCopies == null || _instances == null || _instancesTime == null || _mappingToIndex == null || _mappingToInstance == null)
			return;

		for (int i = 0; i < _objectsNumber; i++)
		{
			if (_objectsPrefabs[i] == null)
				return;

			// Prefab names must be unique, since Add throws on a name already present; for the
			// same reason Initialize can run only once.
			_mappingToIndex.Add(_objectsPrefabs[i].name, i);
			// Copies of one prefab sit in one contiguous run: with copies {2, 3}, prefab 0 uses
			// slots 0-1 and prefab 1 starts at slot 2, so this list becomes {0, 2}.
			_mappingToInstance.Add(_instances.Count);

			for (int j = 0; j < _objectsCopies[i]; j++)
			{
				GameObject instance = Instantiate(_objectsPrefabs[i], Vector3.zero, Quaternion.identity);

				if (instance == null)
					return;

				instance.SetActive(false);
				instance.transform.parent = _transform;
				instance.transform.localScale = Vector3.one;

				_instances.Add(instance);
				_instancesTime.Add(Time.time);
			}
		}
	}

	public GameObject PopInstance(string _name, Vector3 _position)
	{
		GameObject instance = null;

		if (_objectsPrefabs == null || _objectsNumber != _objectsPrefabs.Length || _objectsCopies == null || _instances == null || _instancesTime == null || _mappingToIndex == null || _mappingToInstance == null)
			return null;

		int index;

		if (!_mappingToIndex.TryGetValue(_name, out index))
			index = -1;

		if (index >= 0 && index < _mappingToInstance.Count && index < _objectsCopies.Length)
		{
			int startIndex = _mappingToInstance[index];
			int minimumSpawnedInstanceIndex = -1;
			float minimumSpawnedInstanceTime = Mathf.Infinity;

			// Scans only this prefab's run, taking the first inactive copy while noting the active
			// copy with the oldest time; on equal times the lower slot wins because the comparison
			// is strict.
			for (int j = startIndex; j < startIndex + _objectsCopies[index]; j++)
			{
				if (j < 0 || j >= _instances.Count || j >= _instancesTime.Count)
					return null;

				if (_instances[j] != null && !_instances[j].activeSelf)
				{
					instance = _instances[j];
					instance.transform.position = _position;
					instance.SetActive(true);

					_instancesTime[j] = Time.time;

					break;
				}
				else
				{
					if (_instancesTime[j] < minimumSpawnedInstanceTime)
					{
						minimumSpawnedInstanceTime = _instancesTime[j];
						minimumSpawnedInstanceIndex = j;
					}
				}
			}

			if (instance == null && minimumSpawnedInstanceIndex >= 0 && minimumSpawnedInstanceIndex < _instances.Count && minimumSpawnedInstanceIndex < _instancesTime.Count)
			{
				instance = _instances[minimumSpawnedInstanceIndex];

				if (instance == null)
					return null;

				// Deactivating before reactivating makes the recycled copy go through its disable
				// and enable callbacks, as a fresh pop would.
				instance.SetActive(false);
				instance.transform.position = _position;
				instance.SetActive(true);

				_instancesTime[minimumSpawnedInstanceIndex] = Time.time;
			}
		}

		// A pending delayed push is cancelled, so it cannot deactivate the copy just handed out.
		Coroutine coroutine;

		if (instance != null && _coroutines != null && _coroutines.TryGetValue(instance, out coroutine))
		{
			StopCoroutine(coroutine);
			_coroutines.Remove(instance);
		}

		return instance;
	}

	public GameObject PopInstance(string _name)
	{
		return PopInstance(_name, Vector3.zero);
	}

	public void PushInstance(GameObject _gameObject)
	{
		if (_gameObject)
		{
			_gameObject.SetActive(false);
			_gameObject.transform.position = Vector3.one;
			_gameObject.transform.rotation = Quaternion.identity;
		}
	}

	public void PushInstanceAfter(GameObject _gameObject, float _time)
	{
		Coroutine coroutine = StartCoroutine(PushInstanceAfterEnumerator(_gameObject, _time));

		// One push is pending per object: a new call replaces the one recorded before it, and
		// PopInstance cancels it.
		if (_coroutines != null)
		{
			Coroutine pending;

			if (_coroutines.TryGetValue(_gameObject, out pending))
				StopCoroutine(pending);

			_coroutines[_gameObject] = coroutine;
		}
	}

	protected IEnumerator PushInstanceAfterEnumerator(GameObject _gameObject, float _time)
	{
		// WaitForSeconds counts scaled time, so the delay stretches when Time.timeScale is below
		// 1.
		yield return new WaitForSeconds(_time);

		PushInstance(_gameObject);
	}
};
