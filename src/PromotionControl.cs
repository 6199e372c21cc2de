using System;
using System.Collections.Generic;

/// <summary>
/// The list of promoted apps, loaded from the promotion address. Without network or data the
/// list stays as it was, empty at first, and the callers fall back to the default link.
/// </summary>
public sealed class PromotionControl
{
    private static List<PromotionInfo> infos = new List<PromotionInfo>();

    public static bool hasData
    {
        get { return infos.Count > 0; }
    }

    /// <summary>
    /// Loads the list (a JSON list of objects, each read by PromotionInfo.Update) through
    /// RequestUtil, which keeps a copy per address. callback gets false when nothing usable came.
    /// </summary>
    public static void CheckData(string url, Action<bool> callback)
    {
        RequestUtil.Text(url, (string text) =>
        {
            bool success = Parse(text);
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    /// <summary>
    /// The apps of the list not installed on this device, in list order.
    /// </summary>
    public static List<PromotionInfo> GetNotInstalled()
    {
        List<PromotionInfo> list = new List<PromotionInfo>();
        for (int i = 0; i < infos.Count; ++i)
        {
            if (!IsInstalled(infos[i]))
            {
                list.Add(infos[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// The app id is the package name; an entry without one is never installed.
    /// </summary>
    public static bool IsInstalled(PromotionInfo info)
    {
        if (string.IsNullOrEmpty(info.appId))
        {
            return false;
        }
        return UnityUtil.IsInstalled(info.appId);
    }

    /// <summary>
    /// A text that is not a JSON list, or an entry PromotionInfo cannot read, leaves the list as
    /// it was.
    /// </summary>
    private static bool Parse(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        List<PromotionInfo> parsed = new List<PromotionInfo>();
        try
        {
            List<object> list = MiniJSON.Json.Deserialize(text) as List<object>;
            if (list == null)
            {
                return false;
            }
            foreach (object item in list)
            {
                Dictionary<string, object> data = item as Dictionary<string, object>;
                if (data != null)
                {
                    parsed.Add(new PromotionInfo(data));
                }
            }
        }
        catch (Exception)
        {
            return false;
        }

        infos = parsed;
        return true;
    }
}
