/*
 * Gives prefabs, components and game objects extension-method calls into the static ObjectPool
 * class, so pool setup, spawning, recycling, counting and listing read as prefab.Spawn(...) or
 * spawned.Recycle(). Each method forwards to the ObjectPool method of the same name. The shorter
 * overloads fill in fixed defaults: an initial pool size of 0, no parent, the zero position, the
 * identity rotation, no list and no appending. Most operations have a generic form for a Component
 * and a plain GameObject form.
 */
using System.Collections.Generic;
using UnityEngine;

static public class ObjectPoolExtensions
{
	/// <summary>
	/// Passes 0 as the initial pool size; use the overload below to choose another size.
	/// </summary>
	static public void CreatePool<T>(this T _prefab) where T : Component
	{
		ObjectPool.CreatePool<T>( _prefab, 0 );
	}
	static public void CreatePool<T>(this T _prefab, int _initialPoolSize) where T : Component
	{
		ObjectPool.CreatePool<T>( _prefab, _initialPoolSize );
	}
	static public void CreatePool(this GameObject _prefab)
	{
		ObjectPool.CreatePool( _prefab, 0 );
	}
	static public void CreatePool(this GameObject _prefab, int _initialPoolSize)
	{
		ObjectPool.CreatePool( _prefab, _initialPoolSize );
	}
    /// <summary>
    /// The sound pool has only a GameObject form, and the caller must always give the initial size.
    /// </summary>
    static public void CreatePool_Sound(this GameObject _prefab, int _initialPoolSize)
	{
		ObjectPool.CreatePool_Sound( _prefab, _initialPoolSize );
	}
	/// <summary>
	/// T is the MonoBehaviour type that the returned ObjectPoolInstance hands back from its Spawn
	/// calls; that class reads it from the prefab with GetComponent&lt;T&gt;, so the prefab should
	/// carry one.
	/// </summary>
	static public ObjectPoolInstance<T> CreateObjectPoolInstance<T>(this GameObject _prefab, int _initialPoolSize) where T : MonoBehaviour
	{
		return ObjectPool.CreateObjectPoolInstance<T>( _prefab, _initialPoolSize );
	}

	/// <summary>
	/// Defaults are no parent, Vector3.zero and Quaternion.identity; each longer overload replaces
	/// only the arguments it takes.
	/// </summary>
	static public T Spawn<T>(this T _prefab) where T : Component
	{
		return ObjectPool.Spawn<T>( _prefab, null, Vector3.zero, Quaternion.identity );
	}
	static public T Spawn<T>(this T _prefab, Vector3 _position) where T : Component
	{
		return ObjectPool.Spawn<T>( _prefab, null, _position, Quaternion.identity );
	}
	/// <summary>
	/// A Vector3 rotation is read as Euler angles in degrees and converted with Quaternion.Euler
	/// before forwarding, e.g. (0, 90, 0) becomes a quarter turn about the Y axis.
	/// </summary>
	static public T Spawn<T>(this T _prefab, Vector3 _position, Vector3 _rotation) where T : Component
	{
		return ObjectPool.Spawn<T>( _prefab, null, _position, Quaternion.Euler( _rotation.x, _rotation.y, _rotation.z ) );
	}
	static public T Spawn<T>(this T _prefab, Vector3 _position, Quaternion _rotation) where T : Component
	{
		return ObjectPool.Spawn<T>( _prefab, null, _position, _rotation );
	}
	/// <summary>
	/// Giving only a parent still passes the zero position and identity rotation defaults.
	/// </summary>
	static public T Spawn<T>(this T _prefab, Transform _parent) where T : Component
	{
		return ObjectPool.Spawn<T>( _prefab, _parent, Vector3.zero, Quaternion.identity );
	}
	static public T Spawn<T>(this T _prefab, Transform _parent, Vector3 _position) where T : Component
	{
		return ObjectPool.Spawn<T>( _prefab, _parent, _position, Quaternion.identity );
	}
	static public T Spawn<T>(this T _prefab, Transform _parent, Vector3 _position, Vector3 _rotation) where T : Component
	{
		return ObjectPool.Spawn<T>( _prefab, _parent, _position, Quaternion.Euler( _rotation.x, _rotation.y, _rotation.z ) );
	}
	static public T Spawn<T>(this T _prefab, Transform _parent, Vector3 _position, Quaternion _rotation) where T : Component
	{
		return ObjectPool.Spawn<T>( _prefab, _parent, _position, _rotation );
	}

	/// <summary>
	/// Same defaults and Euler conversion as the generic overloads, but the prefab and the result
	/// are plain GameObjects.
	/// </summary>
	static public GameObject Spawn(this GameObject _prefab)
	{
		return ObjectPool.Spawn( _prefab, null, Vector3.zero, Quaternion.identity );
	}
	static public GameObject Spawn(this GameObject _prefab, Vector3 _position)
	{
		return ObjectPool.Spawn( _prefab, null, _position, Quaternion.identity );
	}
	static public GameObject Spawn(this GameObject _prefab, Vector3 _position, Vector3 _rotation)
	{
		return ObjectPool.Spawn( _prefab, null, _position, Quaternion.Euler( _rotation.x, _rotation.y, _rotation.z ) );
	}
	static public GameObject Spawn(this GameObject _prefab, Vector3 _position, Quaternion _rotation)
	{
		return ObjectPool.Spawn( _prefab, null, _position, _rotation );
	}
	static public GameObject Spawn(this GameObject _prefab, Transform _parent)
	{
		return ObjectPool.Spawn( _prefab, _parent, Vector3.zero, Quaternion.identity );
	}
	static public GameObject Spawn(this GameObject _prefab, Transform _parent, Vector3 _position)
	{
		return ObjectPool.Spawn( _prefab, _parent, _position, Quaternion.identity );
	}
	static public GameObject Spawn(this GameObject _prefab, Transform _parent, Vector3 _position, Vector3 _rotation)
	{
		return ObjectPool.Spawn( _prefab, _parent, _position, Quaternion.Euler( _rotation.x, _rotation.y, _rotation.z ) );
	}
	static public GameObject Spawn(this GameObject _prefab, Transform _parent, Vector3 _position, Quaternion _rotation)
	{
		return ObjectPool.Spawn( _prefab, _parent, _position, _rotation );
	}

	/// <summary>
	/// Recycle is called on one spawned component, while RecycleAll below is called on the prefab
	/// instead.
	/// </summary>
	static public void Recycle<T>(this T _component) where T : Component
	{
		ObjectPool.Recycle<T>( _component );
	}
	static public void RecycleAll<T>(this T _prefab) where T : Component
	{
		ObjectPool.RecycleAll<T>( _prefab );
	}
	static public void Recycle(this GameObject _gameObject)
	{
		ObjectPool.Recycle( _gameObject );
	}
	static public void RecycleAll(this GameObject _prefab)
	{
		ObjectPool.RecycleAll( _prefab );
	}

	/// <summary>
	/// Counts come straight from ObjectPool, keyed by the prefab the call is made on.
	/// </summary>
	static public int CountPooled<T>(this T _prefab) where T : Component
	{
		return ObjectPool.CountPooled<T>( _prefab );
	}
	static public int CountPooled(this GameObject _prefab)
	{
		return ObjectPool.CountPooled( _prefab );
	}
	static public int CountSpawned<T>(this T _prefab) where T : Component
	{
		return ObjectPool.CountSpawned<T>( _prefab );
	}
	static public int CountSpawned(this GameObject _prefab)
	{
		return ObjectPool.CountSpawned( _prefab );
	}

	/// <summary>
	/// Forwards a null list with appending off, so ObjectPool.GetPooled decides which list comes
	/// back.
	/// </summary>
	static public List<T> GetPooled<T>(this T _prefab) where T : Component
	{
		return ObjectPool.GetPooled<T>( _prefab, null, false );
	}
	static public List<T> GetPooled<T>(this T _prefab, List<T> _list) where T : Component
	{
		return ObjectPool.GetPooled<T>( _prefab, _list, false );
	}
	/// <summary>
	/// _appendList is forwarded unchanged; the two shorter overloads always pass false.
	/// </summary>
	static public List<T> GetPooled<T>(this T _prefab, List<T> _list, bool _appendList) where T : Component
	{
		return ObjectPool.GetPooled<T>( _prefab, _list, _appendList );
	}
	static public List<GameObject> GetPooled(this GameObject _prefab)
	{
		return ObjectPool.GetPooled( _prefab, null, false );
	}
	static public List<GameObject> GetPooled(this GameObject _prefab, List<GameObject> _list)
	{
		return ObjectPool.GetPooled( _prefab, _list, false );
	}
	static public List<GameObject> GetPooled(this GameObject _prefab, List<GameObject> _list, bool _appendList)
	{
		return ObjectPool.GetPooled( _prefab, _list, _appendList );
	}

	/// <summary>
	/// Mirrors GetPooled, with the same null list and false defaults.
	/// </summary>
	static public List<T> GetSpawned<T>(this T _prefab) where T : Component
	{
		return ObjectPool.GetSpawned<T>( _prefab, null, false );
	}
	static public List<T> GetSpawned<T>(this T _prefab, List<T> _list) where T : Component
	{
		return ObjectPool.GetSpawned<T>( _prefab, _list, false );
	}
	static public List<T> GetSpawned<T>(this T _prefab, List<T> _list, bool _appendList) where T : Component
	{
		return ObjectPool.GetSpawned<T>( _prefab, _list, _appendList );
	}
	static public List<GameObject> GetSpawned(this GameObject _prefab)
	{
		return ObjectPool.GetSpawned( _prefab, null, false );
	}
	static public List<GameObject> GetSpawned(this GameObject _prefab, List<GameObject> _list)
	{
		return ObjectPool.GetSpawned( _prefab, _list, false );
	}
	static public List<GameObject> GetSpawned(this GameObject _prefab, List<GameObject> _list, bool _appendList)
	{
		return ObjectPool.GetSpawned( _prefab, _list, _appendList );
	}
}
