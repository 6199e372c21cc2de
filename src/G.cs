/*
 * Holds process-wide flags and runs a one-time startup that sets graphics quality and a 60 frame
 * target, caps the screen width at 1080 or 720, creates the track folder and sets up ads, rating
 * and game data. It also builds the promotion URL and measures distance along a diagonal axis.
 */
using UnityEngine;

public static class G
{
	public static bool isInited;
	public static bool isPaused;
	public static bool isFirstLoaded = true;

	public static void InitUnitySetting()
	{
		if (isInited)
		{
			return;
		}
		
		// Quality
		QualitySettings.pixelLightCount = 0;
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		QualitySettings.antiAliasing = 0;
		QualitySettings.shadowCascades = 0;
		QualitySettings.shadowDistance = 15f;
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;

		RenderSettings.fog = false;

		//Set Resolution
		int customResolutionWidth = 0;
		int fullHDResolutionWidth = 1080;
		int hdResolutionWidth = 720;
		if (Screen.width > fullHDResolutionWidth)
		{
			customResolutionWidth = fullHDResolutionWidth;
		}
		else if (Screen.width > hdResolutionWidth && Screen.width <= fullHDResolutionWidth)
		{
			customResolutionWidth = hdResolutionWidth;
		}

		if (customResolutionWidth > 0)
		{
			// Keeps the aspect ratio with integer math: a 1440x2960 screen becomes 1080x2220
			// (1080*2960/1440), and a width of 720 or less is left unchanged.
			Screen.SetResolution(customResolutionWidth, Mathf.FloorToInt(customResolutionWidth * Screen.height / Screen.width), true);
		}
			
		isInited = true;
		StreamingAssetUtil.CreateDirectory(Constants.TRACK_ROOTPATH);
		
		Fabric.Runtime.Fabric.Initialize();
		AdsControl.Init(Constants.AD_APP_ID);
		SingletonMB<RateControl>.instance.Init(SingletonSO<GameSettings>.instance.buildNumber);
		
		AudioToolkitUtil.checkEnabledSFX = false;
		AudioToolkitUtil.checkEnabledBGM = false;

		DataContext<GameData>.instance.InitTracks();
	}
	
	/** Promotion
	 */
	public static string GetPromotionURL()
	{
		string suffix = "12";
		
		return string.Format(Constants.PROMOTION_DATA_URI, suffix) + "?c=" + TimeUtil.GetYYYYMMDD();
	}

	public static float CalcDistance(Vector3 pos)
	{
		// Turning -45 degrees about Y and negating X gives (z - x)/√2, so (-1, 0, 1) yields about
		// 1.414.
		return -(Constants.ROT45_NEG * pos).x;
	}
}
