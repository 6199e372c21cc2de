using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts web requests, each as a Request component on this object, kept across scene loads, and
/// keeps the latency of the latest answered ones.
/// </summary>
public sealed class RequestManager : SingletonMB<RequestManager>
{
    /// <summary>
    /// Tries of one request, the first one included.
    /// </summary>
    const int RETRY_LIMIT = 3;

    /// <summary>
    /// Only the latest latency records are kept.
    /// </summary>
    const int LATENCY_LIMIT = 20;

    private static List<LatencyInfo> latencies = new List<LatencyInfo>();

    /// <summary>
    /// The Request starts on the next frame and calls onSuccess with the text, or onFailure with
    /// the error once it gives up. onRetryConfirm decides each retry (Request.Retry); without one
    /// the manager decides.
    /// </summary>
    public static Request GetText(Request.HttpMethod method, string url, Action<string> onSuccess, Action<Request.HttpError> onFailure, Action<Request> onRetryConfirm)
    {
        return CreateRequest(method, url, Request.ResponseType.Text, onRetryConfirm)
            .SetSuccessCallback(onSuccess)
            .SetFailureCallback(onFailure);
    }

    public static Request GetTexture(Request.HttpMethod method, string url, Action<Texture2D> onSuccess, Action<Request.HttpError> onFailure, Action<Request> onRetryConfirm)
    {
        return CreateRequest(method, url, Request.ResponseType.Texture, onRetryConfirm)
            .SetSuccessCallback(onSuccess)
            .SetFailureCallback(onFailure);
    }

    /// <summary>
    /// Records one answered request: when it was sent (UTC seconds), how long it took (seconds,
    /// kept as milliseconds) and the server's time, 0 when the server sent none.
    /// </summary>
    public static void AddLatency(string url, int requestTime, float latency, int requestTimeServer)
    {
        LatencyInfo info = new LatencyInfo();
        info.url = url;
        info.requestTime = requestTime;
        info.requestTimeServer = requestTimeServer;
        info.latency = (int)(latency * 1000f);

        latencies.Add(info);
        if (latencies.Count > LATENCY_LIMIT)
        {
            latencies.RemoveAt(0);
        }
    }

    private static Request CreateRequest(Request.HttpMethod method, string url, Request.ResponseType responseType, Action<Request> onRetryConfirm)
    {
        if (onRetryConfirm == null)
        {
            onRetryConfirm = ConfirmRetry;
        }

        return instance.gameObject.AddComponent<Request>()
            .SetHttpMethod(method)
            .SetUrl(url)
            .SetResponseType(responseType)
            .SetRetryLimit(RETRY_LIMIT)
            .SetRetryConfirmCallback(onRetryConfirm);
    }

    /// <summary>
    /// The request asks from inside its own coroutine, which still runs after the question, so
    /// the answer comes on the next frame. It retries while online and under the limit; otherwise
    /// it gives up and reports its error.
    /// </summary>
    private static void ConfirmRetry(Request request)
    {
        instance.StartCoroutine(DoConfirmRetry(request));
    }

    private static IEnumerator DoConfirmRetry(Request request)
    {
        yield return null;

        if (request != null)
        {
            request.Retry(UnityUtil.CanUseInternet() && request.retryCount < RETRY_LIMIT);
        }
    }
}
