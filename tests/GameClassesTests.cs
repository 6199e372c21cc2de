using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's own RequestManager, through the Request it starts.
public class GameClassesTests
{
    /// <summary>
    /// Runs frames until done() or ten seconds, for answers coming from another thread.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        while (!done() && DateTime.UtcNow < end)
        {
            PlayerLoop.RunFrame(Frames.TIME);
            Thread.Sleep(2);
        }
    }

    static void UseTempData()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-classes-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
    }

    [Fact]
    public void RequestReportsAnErrorWithNoServer()
    {
        UseTempData();
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        List<string> texts = new List<string>();
        List<Request.HttpError> errors = new List<Request.HttpError>();
        Request request = RequestManager.GetText(Request.HttpMethod.Get, "http://localhost:" + port + "/none",
            (string text) => texts.Add(text), (Request.HttpError error) => errors.Add(error), null);
        RunUntil(() => errors.Count > 0);

        Assert.Empty(texts);
        Assert.Single(errors);
        // Tried as often as its retry limit allows before giving up.
        Assert.Equal(3, request.retryCount);

        // A short address that is not http is rejected, and ends after as many tries.
        request = RequestManager.GetText(Request.HttpMethod.Get, "", null, (Request.HttpError error) => errors.Add(error), null);
        RunUntil(() => errors.Count > 1);
        Assert.Equal(3, request.retryCount);

        // With no retry confirm callback the retries start at once, from a failed download and
        // offline alike, and end after as many tries.
        foreach (NetworkReachability reach in new[] { NetworkReachability.ReachableViaLocalAreaNetwork, NetworkReachability.NotReachable })
        {
            Application.internetReachability = reach;
            request = RequestManager.instance.gameObject.AddComponent<Request>().SetUrl("http://localhost:" + port + "/none")
                .SetResponseType(Request.ResponseType.Text).SetFailureCallback((Request.HttpError error) => errors.Add(error));
            int before = errors.Count;
            RunUntil(() => errors.Count > before);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Assert.Equal(before + 1, errors.Count);
            Assert.Equal(3, request.retryCount);
        }

        // A JSON body that is not an object is a parse error.
        string array = Path.Combine(Application.persistentDataPath, "array.json");
        File.WriteAllText(array, "[1, 2]");
        RequestManager.instance.gameObject.AddComponent<Request>().SetUrl(array).SetResponseType(Request.ResponseType.Json)
            .SetFailureCallback((Request.HttpError error) => errors.Add(error));
        RunUntil(() => errors.Count > 4);
        Assert.Equal(Request.HttpError.InternalServerError, errors[errors.Count - 1]);
    }
}
