/*
 * Gives each MonoBehaviour type T one shared instance, found in the scene or created on first
 * access and kept across scene loads.
 */
using UnityEngine;

/// <summary>
/// Mono 객체 싱글톤.
/// </summary>
public class SingletonMB<T> : MonoBehaviour where T : MonoBehaviour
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
					_instance = (T) FindObjectOfType( typeof( T ) );

					// When duplicates exist, the error is logged and the first one found stays
					// cached, so later accesses skip this check.
					if( FindObjectsOfType( typeof( T ) ).Length > 1 )
					{
						Debug.LogError( "[SingletonMB] Something went really wrong " +
										" - there should never be more than 1 singleton!" +
										" Reopening the scene might fix it." );
						return _instance;
					}

					if( _instance == null )
					{
						GameObject singleton = new GameObject( "_" + typeof( T ).ToString() );
						_instance = singleton.AddComponent<T>();

						DontDestroyOnLoad( singleton );
					}
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// Reads only the cached field and never searches, so it stays false until instance has been
	/// read.
	/// </summary>
	public static bool IsExistInstance()
	{
		return _instance != null;
	}

	static readonly object syncRoot = new object(); // 스레드 동기화를 위한 객체.
}
