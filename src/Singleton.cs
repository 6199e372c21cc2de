using System;

/// <summary>
/// 기본 싱글톤.
/// </summary>
public class Singleton<T> where T : class
{
	/// <summary>
	/// 싱글톤 인스턴스.
	/// </summary>
	protected static T _instance = null;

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
					Type t = typeof( T );
					// The true flag lets a private or protected constructor of T be used.
					if( _instance == null )
						_instance = (T) Activator.CreateInstance( t, true );
				}
			}

			return _instance;
		}
	}

	static readonly object syncRoot = new object(); // 스레드 동기화를 위한 객체.

	public Singleton() { }
}
