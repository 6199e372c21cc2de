// Stand-in for Fabric Answers (Fabric.Answers.Answers): analytics is not rebuilt. Each call is
// written to the log with its values and kept in Answers.events, in call order, so a reader or a
// test can see what the game reported.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Fabric.Answers
{
    /// <summary>
    /// One Answers call: its name, its arguments by name, and a copy of its custom attributes.
    /// </summary>
    public sealed class AnswersEvent
    {
        public readonly string name;
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public readonly Dictionary<string, object> attributes;

        internal AnswersEvent(string name, Dictionary<string, object> customAttributes)
        {
            this.name = name;
            // Copied, because callers may reuse and change their dictionary after the call.
            attributes = customAttributes != null
                ? new Dictionary<string, object>(customAttributes)
                : new Dictionary<string, object>();
        }

        public override string ToString()
        {
            var sb = new StringBuilder("[Answers] ").Append(name);
            foreach (var pair in values)
            {
                sb.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            }
            if (attributes.Count > 0)
            {
                sb.Append(" {");
                var first = true;
                foreach (var pair in attributes)
                {
                    sb.Append(first ? "" : ", ").Append(pair.Key).Append('=').Append(pair.Value);
                    first = false;
                }
                sb.Append('}');
            }
            return sb.ToString();
        }
    }

    public class Answers
    {
        public static readonly List<AnswersEvent> events = new List<AnswersEvent>();

        public static void LogLogin(string method, bool? success, Dictionary<string, object> customAttributes)
        {
            var e = new AnswersEvent("LogLogin", customAttributes);
            e.values["method"] = method;
            e.values["success"] = success;
            Add(e);
        }

        public static void LogContentView(string contentName, string contentId)
        {
            var e = new AnswersEvent("LogContentView", null);
            e.values["contentName"] = contentName;
            e.values["contentId"] = contentId;
            Add(e);
        }

        public static void LogShare(string method, string contentId)
        {
            var e = new AnswersEvent("LogShare", null);
            e.values["method"] = method;
            e.values["contentId"] = contentId;
            Add(e);
        }

        public static void LogPurchase(decimal? price, string currency, bool? success, string itemName)
        {
            var e = new AnswersEvent("LogPurchase", null);
            e.values["price"] = price;
            e.values["currency"] = currency;
            e.values["success"] = success;
            e.values["itemName"] = itemName;
            Add(e);
        }

        public static void LogLevelStart(string level)
        {
            var e = new AnswersEvent("LogLevelStart", null);
            e.values["level"] = level;
            Add(e);
        }

        public static void LogLevelEnd(string level, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            var e = new AnswersEvent("LogLevelEnd", customAttributes);
            e.values["level"] = level;
            e.values["score"] = score;
            e.values["success"] = success;
            Add(e);
        }

        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes)
        {
            var e = new AnswersEvent("LogCustom", customAttributes);
            e.values["eventName"] = eventName;
            Add(e);
        }

        static void Add(AnswersEvent e)
        {
            events.Add(e);
            Debug.Log(e.ToString());
        }
    }
}
