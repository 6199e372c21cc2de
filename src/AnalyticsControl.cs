/*
 * Routes game analytics calls through a static facade to one backend that is chosen once.
 * AnalyticControl's static constructor gets the backend from AnalyticsImpl.Make, which returns a
 * FabricImpl, and each public static method forwards its arguments unchanged. AnalyticsImpl
 * defines every event as an empty virtual method, so a backend that does not override a method
 * drops that event; FacebookImpl and UnityImpl override none. FabricImpl turns events into Fabric
 * Answers calls, using the built-in login, content view, share, purchase and level events where
 * they fit and custom events named by the EVENT_ constants otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using Fabric.Answers;

public sealed class AnalyticControl
{
    /// <summary>
    /// Set once by the static constructor before the first tracking call; changing the backend
    /// means changing Make.
    /// </summary>
    static readonly AnalyticsImpl impl;

    static AnalyticControl()
    {
        impl = AnalyticsImpl.Make();
    }

    /// <summary>
    /// FabricImpl leaves this method and TrackServerError empty, so with that backend errors reach
    /// no service.
    /// </summary>
    public static void TrackClientError(string code, string where, string desc = null)
    {
        impl.TrackClientError(code, where, desc);
    }

    public static void TrackServerError(string code, string where, string desc = null)
    {
        impl.TrackServerError(code, where, desc);
    }

    /// <summary>
    /// FabricImpl's override is empty, so a user id only reaches Answers through the user_id
    /// attribute of TrackLogin.
    /// </summary>
    public static void SetUserId(string uid)
    {
        impl.SetUserId(uid);
    }

    public static void TrackLogin(string uid, string platformType = null)
    {
        impl.TrackLogin(uid, platformType);
    }

    public static void TrackView(string view, string extra = null)
    {
        impl.TrackView(view, extra);
    }

    public static void TrackPromotionClickDownload(string appId)
    {
        impl.TrackPromotionClickDownload(appId);
    }

    public static void TrackPromotionInstalled(string appId)
    {
        impl.TrackPromotionInstalled(appId);
    }

    public static void TrackSocial(string action, int amount = 1)
    {
        impl.TrackSocial(action, amount);
    }

    /// <summary>
    /// The dictionary passed in may be changed, because FabricImpl writes a cid key into it.
    /// </summary>
    public static void TrackWatchAds(string view, Dictionary<string, object> parameters = null)
    {
        impl.TrackWatchAds(view, parameters);
    }

    public static void TrackWatchAdsComplete(string view, Dictionary<string, object> parameters = null)
    {
        impl.TrackWatchAdsComplete(view, parameters);
    }

    public static void TrackBuy(string item, int amount = 1, string where = null)
    {
        impl.TrackBuy(item, amount, where);
    }

    public static void TrackBuyComplete(string item, int amount = 1, string where = null)
    {
        impl.TrackBuyComplete(item, amount, where);
    }

    public static void TrackUse(string item, int amount = 1, string where = null)
    {
        impl.TrackUse(item, amount, where);
    }

    public static void TrackPurchasing(string productId, float price, string desc = null)
    {
        impl.TrackPurchasing(productId, price, desc);
    }

    public static void TrackPurchaseComplete(string productId, float price, string desc = null)
    {
        impl.TrackPurchaseComplete(productId, price, desc);
    }

    public static void TrackTutorial(int tutorialId)
    {
        impl.TrackTutorial(tutorialId);
    }

    public static void TrackTutorialStart(int tutorialId)
    {
        impl.TrackTutorialStart(tutorialId);
    }

    public static void TrackTutorialEnd(int tutorialId)
    {
        impl.TrackTutorialEnd(tutorialId);
    }

    public static void TrackPlaying(int gameId)
    {
        impl.TrackPlaying(gameId);
    }

    public static void TrackPlayingStart(int gameId)
    {
        impl.TrackPlayingStart(gameId);
    }

    public static void TrackPlayingEnd(int gameId, float score, bool clear, Dictionary<string, object> parameters = null)
    {
        impl.TrackPlayingEnd(gameId, score, clear, parameters);
    }

    /// <summary>
    /// In FabricImpl this is the one method without a CanLogging check, and it passes the
    /// dictionary on as given.
    /// </summary>
    public static void TrackCustomEvent(string eventName, Dictionary<string, object> parameters)
    {
        impl.TrackCustomEvent(eventName, parameters);
    }
}

/// <summary>
/// Base backend whose methods are all empty virtuals, so an instance of it alone records nothing.
/// </summary>
public class AnalyticsImpl
{
    /// <summary>
    /// FabricImpl sends the promotion, WATCH, WATCH_COMPLETE, BUY, BUY_COMPLETE, USE and PURCHASING
    /// names as custom events, and it reports the other kinds of event through built-in Answers
    /// calls.
    /// </summary>
    public static readonly string EVENT_ERROR_CLIENT = "ERROR_CLIENT";
    public static readonly string EVENT_ERROR_SEREVR = "ERROR_SEREVR";
    public static readonly string EVENT_LOGIN = "LOGIN";
    public static readonly string EVENT_PAGE_VIEW = "PAGE_VIEW";

    public static readonly string EVENT_PROMOTION_CLICK = "PROMOTION_CLICK";
    public static readonly string EVENT_PROMOTION_INSTALLED = "PROMOTION_INSTALLED";

    public static readonly string EVENT_SOCIAL = "SOCIAL";

    public static readonly string EVENT_WATCH = "WATCH";
    public static readonly string EVENT_WATCH_COMPLETE = "WATCH_COMPLETE";

    public static readonly string EVENT_BUY = "BUY";
    public static readonly string EVENT_BUY_COMPLETE = "BUY_COMPLETE";

    public static readonly string EVENT_USE = "USE";

    public static readonly string EVENT_PURCHASING = "PURCHASING";

    public static readonly string EVENT_TUTORIAL_COMPLETE = "TUTORIAL_COMPLETE";

    public static readonly string EVENT_GAME_PLAYING = "GAME_PLAYING";
    public static readonly string EVENT_GAME_CLEAR = "GAME_CLEAR";

    /// <summary>
    /// The one place that picks the backend; each call returns a new FabricImpl, and
    /// AnalyticControl calls it once.
    /// </summary>
    public static AnalyticsImpl Make()
    {
        return new FabricImpl();
    }

    public virtual void TrackClientError(string code, string where, string desc = null)
    {
    }

    public virtual void TrackServerError(string code, string where, string desc = null)
    {
    }

    public virtual void SetUserId(string uid)
    {
    }

    public virtual void TrackLogin(string uid, string platformType = null)
    {
    }

    public virtual void TrackView(string view, string extra = null)
    {
    }

    public virtual void TrackPromotionClickDownload(string appId)
    {
    }

    public virtual void TrackPromotionInstalled(string appId)
    {
    }

    public virtual void TrackSocial(string action, int amount = 1)
    {
    }

    public virtual void TrackWatchAds(string view, Dictionary<string, object> parameters = null)
    {
    }

    public virtual void TrackWatchAdsComplete(string view, Dictionary<string, object> parameters = null)
    {
    }

    public virtual void TrackBuy(string item, int amount = 1, string where = null)
    {
    }

    public virtual void TrackBuyComplete(string item, int amount = 1, string where = null)
    {
    }

    public virtual void TrackUse(string item, int amount = 1, string where = null)
    {
    }

    public virtual void TrackPurchasing(string productId, float price, string desc = null)
    {
    }

    public virtual void TrackPurchaseComplete(string productId, float price, string desc = null)
    {
    }

    public virtual void TrackTutorial(int tutorialId)
    {
    }

    public virtual void TrackTutorialStart(int tutorialId)
    {
    }

    public virtual void TrackTutorialEnd(int tutorialId)
    {
    }

    public virtual void TrackPlaying(int gameId)
    {
    }

    public virtual void TrackPlayingStart(int gameId)
    {
    }

    public virtual void TrackPlayingEnd(int gameId, float score, bool clear, Dictionary<string, object> parameters = null)
    {
    }

    public virtual void TrackCustomEvent(string eventName, Dictionary<string, object> parameters)
    {
    }
}

/// <summary>
/// Sends events to Fabric Answers. Each method except TrackCustomEvent checks CanLogging first,
/// counts are sent as strings, and prices carry the fixed currency code KRW.
/// </summary>
public sealed class FabricImpl : AnalyticsImpl
{
    /// <summary>
    /// Gate for every tracking method; it returns true, so every event is sent.
    /// </summary>
    bool CanLogging()
    {
        return true;
    }

    public override void TrackClientError(string code, string where, string desc = null)
    {
    }

    public override void TrackServerError(string code, string where, string desc = null)
    {
    }

    public override void SetUserId(string uid)
    {
    }

    /// <summary>
    /// Logs a login with no method name and with success set. The platform is added only when it is
    /// non-empty, so both null and "" leave it out.
    /// </summary>
    public override void TrackLogin(string uid, string platformType = null)
    {
        if (!CanLogging())
        {
            return;
        }

        var loginAttributes = new Dictionary<string, object>();
        loginAttributes["user_id"] = uid;
        if (!string.IsNullOrEmpty(platformType))
        {
            loginAttributes["platform"] = platformType;
        }
        Answers.LogLogin(null, true, loginAttributes);
    }

    public override void TrackView(string view, string extra = null)
    {
        if (!CanLogging())
        {
            return;
        }

        Answers.LogContentView(view, extra);
    }

    public override void TrackPromotionClickDownload(string appId)
    {
        if (!CanLogging())
        {
            return;
        }

        var parameters = new Dictionary<string, object>();
        parameters["appid"] = appId;

        Answers.LogCustom(EVENT_PROMOTION_CLICK, parameters);
    }

    public override void TrackPromotionInstalled(string appId)
    {
        if (!CanLogging())
        {
            return;
        }

        var parameters = new Dictionary<string, object>();
        parameters["appid"] = appId;

        Answers.LogCustom(EVENT_PROMOTION_INSTALLED, parameters);
    }

    /// <summary>
    /// The count becomes a string in the second argument, so 3 is sent as "3".
    /// </summary>
    public override void TrackSocial(string action, int amount = 1)
    {
        if (!CanLogging())
        {
            return;
        }
        Answers.LogShare(action, amount.ToString());
    }

    /// <summary>
    /// When a dictionary is given, cid is written into the caller's dictionary and overwrites any
    /// cid already there; null gets a new dictionary.
    /// </summary>
    public override void TrackWatchAds(string view, Dictionary<string, object> parameters = null)
    {
        if (!CanLogging())
        {
            return;
        }

        if (parameters == null)
        {
            parameters = new Dictionary<string, object>();
        }
        parameters["cid"] = view;

        Answers.LogCustom(EVENT_WATCH, parameters);
    }

    public override void TrackWatchAdsComplete(string view, Dictionary<string, object> parameters = null)
    {
        if (!CanLogging())
        {
            return;
        }
        if (parameters == null)
        {
            parameters = new Dictionary<string, object>();
        }

        parameters["cid"] = view;

        Answers.LogCustom(EVENT_WATCH_COMPLETE, parameters);
    }

    /// <summary>
    /// TrackBuy("gem", 5, "shop") sends BUY with cid gem, where shop and amount "5"; a null or
    /// empty where leaves that key out.
    /// </summary>
    public override void TrackBuy(string item, int amount = 1, string where = null)
    {
        if (!CanLogging())
        {
            return;
        }

        var parameters = new Dictionary<string, object>();
        parameters["cid"] = item;
        if (!string.IsNullOrEmpty(where))
        {
            parameters["where"] = where;
        }
        parameters["amount"] = amount.ToString();

        Answers.LogCustom(EVENT_BUY, parameters);
    }
    /// <summary>
    /// Same keys as TrackBuy, plus success "1".
    /// </summary>
    public override void TrackBuyComplete(string item, int amount = 1, string where = null)
    {
        if (!CanLogging())
        {
            return;
        }

        var parameters = new Dictionary<string, object>();
        parameters["cid"] = item;
        parameters["success"] = "1";

        if (!string.IsNullOrEmpty(where))
        {
            parameters["where"] = where;
        }
        parameters["amount"] = amount.ToString();

        Answers.LogCustom(EVENT_BUY_COMPLETE, parameters);
    }

    public override void TrackUse(string item, int amount = 1, string where = null)
    {
        if (!CanLogging())
        {
            return;
        }

        var parameters = new Dictionary<string, object>();
        parameters["cid"] = item;
        parameters["success"] = "1";

        if (!string.IsNullOrEmpty(where))
        {
            parameters["where"] = where;
        }
        parameters["amount"] = amount.ToString();

        Answers.LogCustom(EVENT_USE, parameters);
    }

    /// <summary>
    /// The price goes in as a float, while TrackPurchaseComplete converts it to decimal.
    /// </summary>
    public override void TrackPurchasing(string productId, float price, string desc = null)
    {
        if (!CanLogging())
        {
            return;
        }

        var parameters = new Dictionary<string, object>();
        parameters["cid"] = productId;
        parameters["price"] = price;
        parameters["currency"] = "KRW";

        if (!string.IsNullOrEmpty(desc))
        {
            parameters["description"] = desc;
        }

        Answers.LogCustom(EVENT_PURCHASING, parameters);
    }

    public override void TrackPurchaseComplete(string productId, float price, string desc = null)
    {
        if (!CanLogging())
        {
            return;
        }

        // Reported as a successful purchase. Convert.ToDecimal keeps about seven significant
        // digits of the float, so 1200f becomes 1200; desc is not sent.
        Answers.LogPurchase(System.Convert.ToDecimal(price), "KRW", true, productId);
    }

    public override void TrackTutorial(int tutorialId)
    {
        if (!CanLogging())
        {
            return;
        }

        // Tutorial id 3 becomes a content view named TUTO_3 with "1".
        Answers.LogContentView(string.Format("TUTO_{0}", tutorialId), "1");
    }

    public override void TrackTutorialStart(int tutorialId)
    {
        if (!CanLogging())
        {
            return;
        }

        // Start and end share the name TUTO_SE_{id} and differ only in the second argument: "0"
        // for start and "1" for end.
        Answers.LogContentView(string.Format("TUTO_SE_{0}", tutorialId), "0");
    }

    public override void TrackTutorialEnd(int tutorialId)
    {
        if (!CanLogging())
        {
            return;
        }

        Answers.LogContentView(string.Format("TUTO_SE_{0}", tutorialId), "1");
    }

    public override void TrackPlaying(int gameId)
    {
        if (!CanLogging())
        {
            return;
        }

        // Reports a level end for PLAYING_{id} with no score or success; TrackPlayingEnd passes
        // both.
        Answers.LogLevelEnd(string.Format("PLAYING_{0}", gameId));
    }

    public override void TrackPlayingStart(int gameId)
    {
        if (!CanLogging())
        {
            return;
        }

        // Names must match between start and end, so game 7 uses PLAYING_7 in both.
        Answers.LogLevelStart(string.Format("PLAYING_{0}", gameId));
    }

    public override void TrackPlayingEnd(int gameId, float score, bool clear, Dictionary<string, object> parameters = null)
    {
        if (!CanLogging())
        {
            return;
        }

        Answers.LogLevelEnd(string.Format("PLAYING_{0}", gameId), score, clear, parameters);
    }

    public override void TrackCustomEvent(string eventName, Dictionary<string, object> parameters)
    {
        Answers.LogCustom(eventName, parameters);
    }
}

/// <summary>
/// Empty backends that inherit every no-op from AnalyticsImpl; Make does not return them.
/// </summary>
public sealed class FacebookImpl : AnalyticsImpl
{
}

public sealed class UnityImpl : AnalyticsImpl
{
}
