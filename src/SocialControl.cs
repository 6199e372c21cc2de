/// <summary>
/// 소셜 관리.
/// </summary>
public sealed class SocialControl : SingletonMB<SocialControl>
{
	/// <summary>
	/// Stored flags: whether sign-in was ever offered, and whether the last attempt ended signed
	/// in.
	/// </summary>
	const string ACCESSED = "_SOCIAL_ACCESSED";

	const string LOGGED_IN = "_SOCIAL_LOGGED_IN";

	/// <summary>
	/// 로그인 시도했을 때 실행할 액션.
	/// </summary>
	System.Action onStartLogin;

	/// <summary>
	/// 로그인 시도를 마쳤을 때 실행할 액션.
	/// </summary>
	System.Action<bool> onFinishLogin;

	bool isInitialized;

	bool isLoggedIn;

	/// <summary>
	/// 처음 액세스 했는지 여부.
	/// </summary>
	public bool isFirstAccess
	{
		get { return EncryptedPlayerPrefs.GetInt( ACCESSED, 0 ) != 1; }
	}

	/// <summary>
	/// 이전 로그인 상태가 성공이었는지 여부.
	/// </summary>
	public bool isLogInSuccessed
	{
		get { return EncryptedPlayerPrefs.GetInt( LOGGED_IN, 0 ) == 1; }
	}

	/// <summary>
	/// 사용할 수 있는지 여부.
	/// </summary>
	public bool canUse
	{
		get { return isInitialized && isLoggedIn; }
	}

	/// <summary>
	/// 식별 타입.
	/// </summary>
	public string type
	{
		get { return canUse ? "7" : "99"; }
	}

	/// <summary>
	/// 유저 ID.
	/// </summary>
	public string userId
	{
		get
		{
			// 지원하지 않을 경우 Advertising Id를 ID로 사용!
			return canUse ? UnityEngine.Social.localUser.id : UnityUtil.GetAdvertisingIdentifier();
		}
	}

	/// <summary>
	/// 유저 이름.
	/// </summary>
	public string userName
	{
		get
		{
			// 이름이 없을 경우 아이디로 닉네임을 만들어 반환.
			return canUse && !string.IsNullOrEmpty( UnityEngine.Social.localUser.userName ) ? UnityEngine.Social.localUser.userName : ConvertUtil.CreateNick( userId );
		}
	}

	/// <summary>
	/// 생성될 때 실행됩니다.
	/// </summary>
	void Awake()
	{
		// The flag belongs to this component, so each new SocialControl instance activates Play
		// Games again.
		if( isInitialized == false )
		{
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
			GooglePlayGames.PlayGamesPlatform.Activate();

			isInitialized = true;
		}

		// Read from the current auth state whenever the component wakes, independent of the stored
		// LOGGED_IN flag.
		isLoggedIn = UnityEngine.Social.localUser.authenticated;
	}

	/// <summary>
	/// 로그인 핸들 등록.
	/// </summary>
	public void RegistLoginHandle(System.Action onStartLogin, System.Action<bool> onFinishLogin)
	{
		this.onStartLogin = onStartLogin;
		this.onFinishLogin = onFinishLogin;
	}

	/// <summary>
	/// 로그인 핸들 정리.
	/// </summary>
	public void ClearLoginHandle()
	{
		onStartLogin = null;
		onFinishLogin = null;
	}

	/// <summary>
	/// 어플이 처음 실행된 경우, 이전 로그인 상태가 성공일 경우 로그인 시도.
	/// </summary>
	public void Check(System.Action<bool> callback)
	{
		// 처음 액세스했으면 로그인 시도!
		if( isFirstAccess == true )
		{
			// Marked before the attempt, so a failed first sign-in is not retried automatically on
			// later launches.
			EncryptedPlayerPrefs.SetInt( ACCESSED, 1 );
			Login( callback );
		}
		// 이전 로그인 상태가 성공일 경우 다시 로그인 시도.
		else if( isLogInSuccessed == true )
		{
			Login( callback );
		}
		else
		{
			// Neither registered handle is called here; they are just dropped.
			ClearLoginHandle();
			callback( isLoggedIn );
		}
	}

	/// <summary>
	/// 로그인 시도.
	/// </summary>
	public void Login(System.Action<bool> callback)
	{
		// 이미 로그인된 상태일 경우!
		if( isLoggedIn == true )
		{
			// Already signed in: the callback gets true and the registered handles are dropped
			// without being called.
			ClearLoginHandle();
			callback( true );
			return;
		}

		// 로그인 시도 알림!
		if( onStartLogin != null )
		{
			onStartLogin();
		}

		// Advertising Id를 먼저 구한 뒤 로그인 시도!
		UnityUtil.RequestAdvertisingIdentifier
		(
			adid =>
			{
				// Authentication starts only once the advertising-id request has called back.
				_Login( callback );
			}
		);
	}

	/// <summary>
	/// 로그인 시도.
	/// </summary>
	void _Login(System.Action<bool> callback)
	{
		// 로그인 상태가 바뀔 수도 있으니 refresh.
		UnityEngine.Social.localUser.Authenticate
		(
			success =>
			{
				// 로그인 처리!
				isLoggedIn = UnityEngine.Social.localUser.authenticated;
				// Persisted so that Check retries on the next launch only after a successful
				// sign-in.
				EncryptedPlayerPrefs.SetInt( LOGGED_IN, isLoggedIn ? 1 : 0 );

				// 로그인 결과 알림!
				if( onFinishLogin != null )
				{
					onFinishLogin( isLoggedIn && success );
				}

				// Handles are cleared after every attempt, so they must be registered again before
				// the next Login.
				ClearLoginHandle();
				callback( isLoggedIn && success );
			}
		);
	}

	/// <summary>
	/// 점수 전송.
	/// </summary>
	public void SetScore(string id, int score, System.Action<bool> callback = null)
	{
		// Returns without calling the callback when not signed in or the id is empty.
		if( canUse == false || string.IsNullOrEmpty( id ) == true)
			return;

		UnityEngine.Social.ReportScore
		(
			score,
			id,
			success =>
			{
				if( callback != null )
				{
					callback( success );
				}
			}
		);
	}

	/// <summary>
	/// 리더보드 표시.
	/// </summary>
	public void ShowLeaderboard(System.Action<bool> callback = null)
	{
		if( canUse == true )
		{
			// 사용할 수 있으면 바로 열기!
			UnityEngine.Social.ShowLeaderboardUI();

			if( callback != null )
			{
				// Reports true as soon as the UI is asked to open, not when it closes.
				callback( true );
			}
		}
		else
		{
			// 사용할 수 없으면 로그인 후 열기!
			Login
			(
				success =>
				{
					// 로그인 성공 시 열기!
					if( success == true )
					{
						UnityEngine.Social.ShowLeaderboardUI();
					}

					if( callback != null )
					{
						callback( success );
					}
				}
			);
		}
	}

	/// <summary>
	/// 업적 전송.
	/// </summary>
	public void SetAchievement(string id, float current, System.Action<bool> callback = null)
	{
		// Same early return as SetScore; current is passed on unchanged as a double progress
		// value.
		if( canUse == false || string.IsNullOrEmpty( id ) == true)
			return;

		UnityEngine.Social.ReportProgress
		(
			id,
			(double) current,
			success =>
			{
				if( callback != null )
				{
					callback( success );
				}
			}
		);
	}

	/// <summary>
	/// 업적 표시.
	/// </summary>
	public void ShowAchievements(System.Action<bool> callback = null)
	{
		if( canUse == true )
		{
			// 사용할 수 있으면 바로 열기!
			UnityEngine.Social.ShowAchievementsUI();

			if( callback != null )
			{
				callback( true );
			}
		}
		else
		{
			// 사용할 수 없으면 로그인 후 열기!
			Login
			(
				success =>
				{
					// 로그인 성공 시 열기!
					if( success == true )
					{
						UnityEngine.Social.ShowAchievementsUI();
					}

					if( callback != null )
					{
						callback( success );
					}
				}
			);
		}
	}
}
