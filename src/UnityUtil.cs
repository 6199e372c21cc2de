using System;

using UnityEngine;

public sealed class UnityUtil
{
    public static bool CanUseInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static string GetUniqueIdentifier()
    {
        if(PlayerPrefs.HasKey("_U5_"))
            return PlayerPrefs.GetString("_U5_");

        string id = string.Empty;
        byte[] bytes = new byte[16];
        for(int i = 0; i < 16; i++)
        {
            bytes[i] = (byte)UnityEngine.Random.Range(0, 255);
            id += bytes[i].ToString("X").PadLeft(2, '0');
        }

        id = ConvertUtil.MD5(id + Guid.NewGuid().ToString() + UnityEngine.SystemInfo.deviceModel + SystemInfo.deviceName);

        PlayerPrefs.SetString("_U5_", id);
        return id;
    }

    public static string GetAdvertisingIdentifier()
    {
        return PlayerPrefs.GetString("_ADID_", string.Empty);
    }

    public static void RequestAdvertisingIdentifier(Action<string> callback)
    {
        if(PlayerPrefs.HasKey("_ADID_"))
        {
            callback(PlayerPrefs.GetString("_ADID_"));
        }
        else
        {
            bool result = Application.RequestAdvertisingIdentifierAsync(delegate (string advertisingId, bool trackingEnabled, string error)
            {
                string adid = trackingEnabled ? advertisingId : GetUniqueIdentifier();
                PlayerPrefs.SetString("_ADID_", adid);
                callback(adid);
            });

            if(!result)
            {
                string adid = GetUniqueIdentifier();
                PlayerPrefs.SetString("_ADID_", adid);
                callback(adid);
            }
        }
    }

    public static string GetDeviceType()
    {
        string deviceType = "99";
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                deviceType = "0";
                break;

            case RuntimePlatform.IPhonePlayer:
                deviceType = "1";
                break;

            case RuntimePlatform.Android:
                deviceType = "2";
                break;

            case RuntimePlatform.TizenPlayer:
                deviceType = "3";
                break;

            case RuntimePlatform.WindowsPlayer:
                deviceType = "4";
                break;

            case RuntimePlatform.WindowsWebPlayer:
                deviceType = "5";
                break;

            case RuntimePlatform.OSXPlayer:
                deviceType = "6";
                break;

            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.OSXDashboardPlayer:
                deviceType = "7";
                break;

            case RuntimePlatform.LinuxPlayer:
                deviceType = "8";
                break;

            case RuntimePlatform.WP8Player:
                deviceType = "10";
                break;

            case RuntimePlatform.PS3:
            case RuntimePlatform.PSP2:
            case RuntimePlatform.PS4:
                deviceType = "11";
                break;

            case RuntimePlatform.XBOX360:
            case RuntimePlatform.XboxOne:
                deviceType = "12";
                break;

            case RuntimePlatform.WiiU:
                deviceType = "13";
                break;

            case RuntimePlatform.WebGLPlayer:
                deviceType = "14";
                break;

            case RuntimePlatform.tvOS:
                deviceType = "15";
                break;

            case RuntimePlatform.MetroPlayerX86:
            case RuntimePlatform.MetroPlayerX64:
            case RuntimePlatform.MetroPlayerARM:
                deviceType = "16";
                break;

            case RuntimePlatform.SamsungTVPlayer:
                deviceType = "17";
                break;
        }
        return deviceType;
    }

#if UNITY_ANDROID

    public static AndroidJavaObject GetCurrentActivity()
    {
        using(var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public static AndroidJavaObject GetPackageManager(AndroidJavaObject activity = null)
    {
        if(activity != null)
            return activity.Call<AndroidJavaObject>("getPackageManager");
        using(var currentActivity = GetCurrentActivity())
            return currentActivity.Call<AndroidJavaObject>("getPackageManager");
    }

    public static AndroidJavaObject GetApplicationContext(AndroidJavaObject activity = null)
    {
        if(activity != null)
            return activity.Call<AndroidJavaObject>("getApplicationContext");
        using(var currentActivity = GetCurrentActivity())
            return currentActivity.Call<AndroidJavaObject>("getApplicationContext");
    }

    public static string GetPackageName(AndroidJavaObject activity = null)
    {
        if(activity != null)
        {
            using(var context = GetApplicationContext())
                return context.Call<string>("getPackageName");
        }
        using(var context = GetApplicationContext(activity))
            return context.Call<string>("getPackageName");
    }

    public static void SetClipboard(string content)
    {
        // The runnable runs later on the UI thread, so it releases the activity when done.
        var currentActivity = GetCurrentActivity();
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate()
            {
                var systemService = currentActivity.Call<AndroidJavaObject>("getSystemService", "clipboard");
                var ClipData = new AndroidJavaClass("android.content.ClipData");
                var clipData = ClipData.CallStatic<AndroidJavaObject>("newPlainText", "simple text", content);
                systemService.Call("setPrimaryClip", clipData);
                currentActivity.Dispose();
            }));
    }

    private static void CheckLocale()
    {
        using(var Locale = new AndroidJavaClass("java.util.Locale"))
        {
            using(var currentLocale = Locale.CallStatic<AndroidJavaObject>("getDefault"))
            {
                countryCode = currentLocale.Call<string>("getCountry");
                languageCode = currentLocale.Call<string>("getLanguage");
                countryCode = countryCode.ToUpper();
                languageCode = languageCode.ToLower().Replace('_', '-');

                if( languageCode == "zh-rcn" ||
                    languageCode == "zh-hans" ||
                    languageCode == "zh-hans-cn" ||
                    languageCode == "zh-hans-hk" ||
                    languageCode == "zh-hans-mo" ||
                    languageCode == "zh-hans-sg" ||
                    languageCode == "zh-cn" ||
                    languageCode == "zh-sg")
                {
                    languageCode = "zh-cn";
                }

                if( languageCode == "zh-ttw" ||
                    languageCode == "zh-hant" ||
                    languageCode == "zh-hant-hk" ||
                    languageCode == "zh-hant-tw" ||
                    languageCode == "zh-hant-mo" ||
                    languageCode == "zh-hk" ||
                    languageCode == "zh-tw" ||
                    languageCode == "zh-mo")
                {
                    languageCode = "zh-tw";
                }

                // getLanguage gives the bare "zh"; the country tells the traditional regions.
                if(languageCode == "zh")
                {
                    languageCode = (countryCode == "TW" || countryCode == "HK" || countryCode == "MO") ? "zh-tw" : "zh-cn";
                }
            }
        }
        
        try
        {
            var gregorianCalendar = new AndroidJavaObject("java.util.GregorianCalendar");
            var timeZone = gregorianCalendar.Call<AndroidJavaObject>("getTimeZone");
            timeZoneId = timeZone.Call<string>("getID");
        }
        catch(System.Exception)
        {
            timeZoneId = string.Empty;
        }
    }

#else

    /// <summary>
    /// A desktop player has no Android activity.
    /// </summary>
    public static AndroidJavaObject GetCurrentActivity()
    {
        return null;
    }

    /// <summary>
    /// A desktop player reads the machine's culture (for example "en-US") and time zone.
    /// </summary>
    private static void CheckLocale()
    {
        string[] parts = System.Globalization.CultureInfo.CurrentCulture.Name.Split('-');
        languageCode = parts[0].ToLower();
        countryCode = (parts.Length > 1) ? parts[parts.Length - 1].ToUpper() : string.Empty;
        timeZoneId = System.TimeZoneInfo.Local.Id;
    }

#endif

    private static string countryCode = string.Empty;
    private static string languageCode = string.Empty;
    private static string timeZoneId = string.Empty;

    public static string GetCountryCode(bool recheck = false)
    {
        if(countryCode == string.Empty || recheck)CheckLocale();
        return countryCode;
    }

    public static string GetLanguageCode(bool recheck = false)
    {
        if(languageCode == string.Empty || recheck)CheckLocale();
        return languageCode;
    }

    public static string GetTimeZoneId(bool recheck = false)
    {
        if(timeZoneId == string.Empty || recheck)CheckLocale();
        return timeZoneId;
    }

    public static void OpenMarket(string bundleID)
    {
        Application.OpenURL(GetMarketURL(bundleID));
    }

    public static void OpenMarket()
    {
        Application.OpenURL(GetMarketURL(GetApplicationID()));
    }

    public static void OpenMarketForReview()
    {
        Application.OpenURL(GetMarketReviewURL(GetApplicationID()));
    }

    public static bool IsInstalled(string bundleID)
    {
#if UNITY_ANDROID
        using(var pm = GetPackageManager())
        {
            try
            {
                var intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
                return intent != null;
            }
            catch(System.Exception)
            {
                return false;
            }
        }
#else
        return false;
#endif
    }

    public static string GetMarketURL(string bundleID)
    {
#if UNITY_ANDROID
        return "market://details?id=" + WWW.EscapeURL(bundleID);
#else
        return "";
#endif
    }

    public static string GetMarketReviewURL(string bundleID)
    {
#if UNITY_ANDROID
        return "market://details?id=" + WWW.EscapeURL(bundleID);
#else
        return "";
#endif
    }

    public static string GetApplicationID()
    {
#if UNITY_ANDROID
        return GetPackageName();
#else
        return string.Empty;
#endif
    }

    public static string GetApplicationName()
    {
#if UNITY_ANDROID
        using(var currentActivity = GetCurrentActivity())
        {
            using(var packageManager = GetPackageManager(currentActivity))
            {
                using(var appInfo = packageManager.Call<AndroidJavaObject>("getApplicationInfo", GetPackageName(currentActivity), 0))
                {
                    using(var charSequence = packageManager.Call<AndroidJavaObject>("getApplicationLabel", appInfo))
                    {
                        return charSequence.Call<string>("toString");
                    }
                }
            }
        }
#else
        return string.Empty;
#endif
    }

    public static string GetApplicationVersion()
    {
#if UNITY_ANDROID
        using(var currentActivity = GetCurrentActivity())
        {
            using(var packageManager = GetPackageManager(currentActivity))
            {
                using(var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", GetPackageName(currentActivity), 0))
                {
                    return packageInfo.Get<string>("versionName");
                }
            }
        }
#else
        return string.Empty;
#endif
    }
}
