using UnityEngine;

/// <summary>
/// Unity ScriptableObject 객체 싱글톤.
/// </summary>
public abstract class SingletonSO<T> : ScriptableObject where T : ScriptableObject
{
	/// <summary>
	/// 싱글톤 인스턴스.
	/// </summary>
	protected static volatile T _instance;

	/// <summary>
	/// 싱글톤 인스턴스.
	/// </summary>
	public static T instance
	{
		get
		{
			if( _instance == null )
			{
				lock( syncRoot )
				{
					// Loads from a Resources folder by the type's full name, namespace included.
					_instance = Resources.Load( typeof( T ).ToString() ) as T;

					if( _instance == null )
					{
						// No asset found: a fresh in-memory instance with default values is used
						// instead.
						_instance = CreateInstance<T>();
					}
				}
			}

			return _instance;
		}
	}

	public static bool IsExistInstance()
	{
		return _instance != null;
	}

	static readonly object syncRoot = new object(); // 스레드 동기화를 위한 객체.

	// 생성자를 보호된 모드로.
	protected SingletonSO() { }
}
