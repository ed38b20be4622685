using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one live instance per type across scene loads; a later one destroys its own object.
/// </summary>
public class csSingletonComponent : csComponent
{
	private static Dictionary<System.Type, csSingletonComponent> _instances = new Dictionary<System.Type, csSingletonComponent>();

	protected override void Awake()
	{
		base.Awake();

		csSingletonComponent instance;
		if (_instances.TryGetValue(GetType(), out instance) && instance)
		{
			Destroy(gameObject);
			return;
		}

		_instances[GetType()] = this;
		DontDestroyOnLoad(gameObject);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		csSingletonComponent instance;
		if (_instances.TryGetValue(GetType(), out instance) && ReferenceEquals(instance, this))
			_instances.Remove(GetType());
	}
};
