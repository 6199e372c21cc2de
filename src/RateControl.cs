using System.Collections.Generic;

/// <summary>
/// 평점 관리.
/// </summary>
public sealed class RateControl : SingletonMB<RateControl>
{
	/// <summary>
	/// Keys for the rating-prompt state kept in EncryptedPlayerPrefs; 0 means unset for every one
	/// of them.
	/// </summary>
	const string LAST_VERSION = "_RATE_LAST_VERSION";
	const string FIRST_LAUNCH_TIME = "_RATE_FIRST_LAUNCH_TIME";
	const string CHECK_COUNT = "_RATE_CHECK_COUNT";
	const string ASKED = "_RATE_ASKED";
	const string LAST_ASKED_TIME = "_RATE_LAST_ASKED_TIME";
	const string RATED = "_RATE_RATED";

	/// <summary>
	/// 최초 실행 후 경과 초.
	/// </summary>
	int timeSinceFirstLaunch
	{
		get
		{
			int firstLaunchTime = EncryptedPlayerPrefs.GetInt( FIRST_LAUNCH_TIME, 0 );
			if( firstLaunchTime == 0 )
				return 0;

			// Stored 1000 and now 4600 gives 3600 seconds. When unset this returns 0, so a
			// positive LaunchTime rule fails until Init stores a time.
			return TimeUtil.GetTimeStamp() - firstLaunchTime;
		}
	}

	/// <summary>
	/// 마지막 평가 유도 후 경과 초.
	/// </summary>
	int timeSinceLastAsked
	{
		get
		{
			// Before any prompt is recorded the time counts from the first launch.
			int lastAskedTime = EncryptedPlayerPrefs.GetInt( LAST_ASKED_TIME, 0 );
			if( lastAskedTime == 0 )
				return timeSinceFirstLaunch;

			return TimeUtil.GetTimeStamp() - lastAskedTime;
		}
	}

	/// <summary>
	/// 이제껏 평가를 유도한 적이 있는지 여부.
	/// </summary>
	bool asked
	{
		get { return EncryptedPlayerPrefs.GetInt( ASKED, 0 ) == 1; }
	}

	/// <summary>
	/// 이미 평가를 한 적이 있는지 여부.
	/// </summary>
	bool rated
	{
		get { return EncryptedPlayerPrefs.GetInt( RATED, 0 ) == 1; }
	}

	/// <summary>
	/// 초기화.
	/// </summary>
	/// <param name="version">버전.</param>
	public void Init(int version)
	{
		bool resetTable = false;

		// A changed version number, or no stored first launch, restarts the whole prompt history
		// from now.
		if( EncryptedPlayerPrefs.GetInt( LAST_VERSION, 0 ) != version )
		{
			EncryptedPlayerPrefs.SetInt( LAST_VERSION, version );
			resetTable = true;
		}

		if( EncryptedPlayerPrefs.GetInt( FIRST_LAUNCH_TIME, 0 ) == 0 )
		{
			resetTable = true;
		}

		if( resetTable == true )
		{
			EncryptedPlayerPrefs.SetInt( FIRST_LAUNCH_TIME, TimeUtil.GetTimeStamp() );
			EncryptedPlayerPrefs.SetInt( CHECK_COUNT, 0 );
			EncryptedPlayerPrefs.SetInt( ASKED, 0 );
			EncryptedPlayerPrefs.SetInt( LAST_ASKED_TIME, 0 );
			EncryptedPlayerPrefs.SetInt( RATED, 0 );
		}
	}

	/// <summary>
	/// 평가 유도 조건 여부.
	/// </summary>
	/// <param name="promptType">평가 유도 타입.</param>
	/// <param name="repeatType">반복 하는 타입.</param>
	/// <param name="rules">체크할 평가 유도 조건.</param>
	/// <returns><c>true</c> if should prompt; otherwise, <c>false</c>.</returns>
	public bool ShouldPrompt(RatePromptType promptType, RatePromptRepeatType repeatType, List<RatePromptRule> rules)
	{
		if( promptType == RatePromptType.None )
			return false;

		// 최초 이후 한 번만.
		if( promptType == RatePromptType.Once )
		{
			switch( repeatType )
			{
				case RatePromptRepeatType.Once:
					return asked == false;

				case RatePromptRepeatType.Rated:
					return rated == false;
			}
		}

		// 평가를 한 경우에는 더 이상 진행하지 않는다.
		if( rated == true )
			return false;

		// 이제껏 한 번이라도 평가를 유도한 적이 있다면 더 이상 진행하지 않는다.
		if( repeatType == RatePromptRepeatType.Once && asked == true )
			return false;

		// 평가 유도 조건을 만족했는지 체크.
		bool met = true;

		// Every rule runs even after one fails, and order matters: the resets below only happen
		// when all earlier rules passed.
		foreach( var rule in rules )
		{
			switch( rule.condition )
			{
				case RateCondition.LaunchTime: // 최초 실행 이후 경과한 시간(초)이 몇 초 이상?
					if( timeSinceFirstLaunch < rule.amount )
					{
						met = false;
					}
					break;

				case RateCondition.Count: // 카운트한 수가 몇 이상?
					// Each call that reaches a Count rule adds one to the stored count, whether or
					// not a prompt follows.
					int count = EncryptedPlayerPrefs.GetInt( CHECK_COUNT, 0 ) + 1;
					EncryptedPlayerPrefs.SetInt( CHECK_COUNT, count );

					if( count < rule.amount )
					{
						met = false;
					}
					else if( met == true && repeatType == RatePromptRepeatType.Rated )
					{
						// 평가 유도 조건을 만족했는데, 평가를 한 경우에는 카운트를 초기화한다.
						// 조건 미달로 중지된 이후에는 지금까지 누적한 카운트를 반영하지 않는다.
						EncryptedPlayerPrefs.SetInt( CHECK_COUNT, 0 );
					}
					break;

				case RateCondition.Time: // 마지막 평가 유도 이후 경과한(초) 시간이 몇 초 이상?
					if( timeSinceLastAsked < rule.amount )
					{
						met = false;
					}
					else if( met == true && repeatType == RatePromptRepeatType.Rated )
					{
						// 평가 유도 조건을 만족했는데, 평가를 한 경우에는 유도 조건을 갱신한다.
						EncryptedPlayerPrefs.SetInt( LAST_ASKED_TIME, TimeUtil.GetTimeStamp() );
					}
					break;
			}
		}

		return met;
	}

	/// <summary>
	/// 평가 유도 창 보이기.
	/// </summary>
	/// <param name="useNativeRate">Use native rate.</param>
	public void ShowPrompt(bool useNativeRate = false)
	{
		// Records the prompt, so the Once repeat type and the Time rule can see it.
		EncryptedPlayerPrefs.SetInt( ASKED, 1 );
		EncryptedPlayerPrefs.SetInt( LAST_ASKED_TIME, TimeUtil.GetTimeStamp() );

		UnityUtil.OpenMarketForReview();
	}
}
