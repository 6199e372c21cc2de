/*
 * Wraps one prefab's pool so spawning returns its T component directly, caching each spawned
 * GameObject's component in a dictionary so GetComponent runs once per object. The constructor
 * seeds the cache from the objects already pooled for the prefab. Each Spawn overload forwards to
 * ObjectPool.Spawn with the same defaults as the extension methods, then resolves the component
 * through the cache.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolInstance<T> where T : MonoBehaviour
{
	private GameObject prefab;

	private Dictionary<GameObject, T> components = new Dictionary<GameObject, T>();

	public ObjectPoolInstance(GameObject _prefab)
	{
		prefab = _prefab;
		List<T> list = prefab.GetComponent<T>().GetPooled<T>();
		for (int i = 0; i < list.Count; ++i)
		{
			components.Add(list[i].gameObject, list[i]);
		}
	}

	public T Spawn()
	{
		return GetComponent(ObjectPool.Spawn(prefab, null, Vector3.zero, Quaternion.identity));
	}

	public T Spawn(Vector3 _position)
	{
		return GetComponent(ObjectPool.Spawn(prefab, null, _position, Quaternion.identity));
	}

	public T Spawn(Vector3 _position, Vector3 _rotation)
	{
		return GetComponent(ObjectPool.Spawn(prefab, null, _position, Quaternion.Euler(_rotation.x, _rotation.y, _rotation.z)));
	}

	public T Spawn(Vector3 _position, Quaternion _rotation)
	{
		return GetComponent(ObjectPool.Spawn(prefab, null, _position, _rotation));
	}

	public T Spawn(Transform _parent)
	{
		return GetComponent(ObjectPool.Spawn(prefab, _parent, Vector3.zero, Quaternion.identity));
	}

	public T Spawn(Transform _parent, Vector3 _position)
	{
		return GetComponent(ObjectPool.Spawn(prefab, _parent, _position, Quaternion.identity));
	}

	public T Spawn(Transform _parent, Vector3 _position, Vector3 _rotation)
	{
		return GetComponent(ObjectPool.Spawn(prefab, _parent, _position, Quaternion.Euler(_rotation.x, _rotation.y, _rotation.z)));
	}

	public T Spawn(Transform _parent, Vector3 _position, Quaternion _rotation)
	{
		return GetComponent(ObjectPool.Spawn(prefab, _parent, _position, _rotation));
	}

	/// <summary>
	/// Entries are never removed, so an object spawned again after recycling reuses its cached
	/// component; if the object has no T, null is cached and returned each time.
	/// </summary>
	private T GetComponent(GameObject _spawned)
	{
		if (!components.ContainsKey(_spawned))
		{
			components.Add(_spawned, _spawned.GetComponent<T>());
		}
		return components[_spawned];
	}
}
