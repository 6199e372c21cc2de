using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game's own classes that were missing: the panel stack, tasks, the pool, promotion and
// requests.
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

    /// <summary>
    /// An inactive panel object used as its prefab: a UIPanel and a plain PanelBase.
    /// </summary>
    static PanelPrefab PanelTemplate(string name, bool hidePreviousPanels)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        UIPanel uiPanel = go.AddComponent<UIPanel>();
        PanelBase panel = go.AddComponent<PanelBase>();
        UIPanelControllerConfig config = new UIPanelControllerConfig();
        config.hidePreviousPanels = hidePreviousPanels;
        Serialized.Set(panel, "uiPanel", uiPanel);
        Serialized.Set(panel, "config", config);

        PanelPrefab entry = new PanelPrefab();
        entry.name = name;
        entry.prefab = uiPanel;
        return entry;
    }

    [Fact]
    public void PanelsStackAboveEachOtherAndPopRestoresTheOneBelow()
    {
        UseTempData();
        // PanelPrefabs lists one prefab per PanelType, by value: Title, Select and Setting matter.
        PanelPrefabs prefabs = ScriptableObject.CreateInstance<PanelPrefabs>();
        List<PanelPrefab> list = new List<PanelPrefab>();
        foreach (PanelType type in Enum.GetValues(typeof(PanelType)))
        {
            list.Add(PanelTemplate(type.ToString(), type == PanelType.Select));
        }
        Serialized.Set(prefabs, "panelPrefabs", list);
        FieldInfo prefabsInstance = typeof(SingletonSO<PanelPrefabs>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
        prefabsInstance.SetValue(null, prefabs);

        GameObject root = new GameObject("UI Root");
        root.SetActive(false);
        root.AddComponent<UIRoot>();
        UINavigationController nav = root.AddComponent<UINavigationController>();
        GameObject blocker = new GameObject("BlockerPanel");
        blocker.transform.parent = root.transform;
        blocker.SetActive(false);
        Serialized.Set(nav, "sceneType", SceneType.Title);
        Serialized.Set(nav, "scenePanels", new List<PanelType> { PanelType.Title });
        Serialized.Set(nav, "blockerPanel", blocker);
        root.SetActive(true);

        try
        {
            nav.OnChangeScene();
            UIPanelController title = nav.topPanel;
            Assert.Same(nav, UINavigationController.instance);
            Assert.Equal(PanelType.Title, title.GetPanelType());
            Assert.False(nav.hasOpenedPanel);
            // A pushed panel keeps touches out until its start has waited one end of frame.
            Assert.True(nav.isBlocked);
            Frames.Run(2);
            Assert.False(nav.isBlocked);

            nav.PushPanel(PanelType.Select);
            UIPanelController select = nav.topPanel;
            nav.PushPanel(PanelType.Setting);
            UIPanelController setting = nav.topPanel;
            Assert.True(nav.hasOpenedPanel);
            Assert.Equal(new[] { setting, select, title }, nav.GetOpenedPanels());
            Assert.Equal(new[] { 100, 200, 300 }, new[] { title.panelDepth, select.panelDepth, setting.panelDepth });
            Assert.Equal(300, setting.GetComponent<UIPanel>().depth);
            Assert.Equal(-600f, setting.transform.localPosition.z);
            // Select hides the panels below it; the setting popup over it hides nothing.
            Assert.False(title.gameObject.activeSelf);
            Assert.True(select.gameObject.activeSelf);
            Assert.True(setting.gameObject.activeSelf);
            Assert.Same(select, nav.GetPanel(PanelType.Select, false));
            Assert.Null(nav.GetPanel(PanelType.Title, false));
            Assert.Same(title, nav.GetPanel(PanelType.Title, true));

            nav.PopPanel();
            nav.PopPanel();
            Assert.Same(title, nav.topPanel);
            Assert.True(title.gameObject.activeSelf);
            Assert.False(nav.hasOpenedPanel);
            // The scene's own panel stays.
            nav.PopPanel();
            Assert.Same(title, nav.topPanel);
            Frames.Run(1);
            Assert.True(setting == null);
        }
        finally
        {
            prefabsInstance.SetValue(null, null);
            Object.Destroy(root);
            foreach (PanelPrefab entry in list)
            {
                Object.Destroy(entry.prefab.gameObject);
            }
            Frames.Run(1);
        }
    }

    static IEnumerator CountFrames(List<int> log)
    {
        while (true)
        {
            log.Add(Time.frameCount);
            yield return null;
        }
    }

    [Fact]
    public void TaskPausesAndStops()
    {
        List<int> log = new List<int>();
        List<bool> finished = new List<bool>();
        Task task = new Task(CountFrames(log));
        task.Finished += (bool manual) => finished.Add(manual);
        Assert.Single(log);         // runs at once up to its first yield

        Frames.Run(2);
        Assert.Equal(3, log.Count);

        task.Pause();
        Frames.Run(3);
        Assert.True(task.Paused);
        Assert.True(task.Running);
        Assert.Equal(3, log.Count);

        task.Unpause();
        Frames.Run(1);
        Assert.Equal(4, log.Count);

        task.Stop();
        Frames.Run(3);
        Assert.False(task.Running);
        Assert.Equal(4, log.Count);
        Assert.Equal(new[] { true }, finished);
    }

    [Fact]
    public void PoolHandsRecycledObjectsOutAgain()
    {
        GameObject prefab = new GameObject("P_Coin");
        prefab.SetActive(false);
        GameObject parent = new GameObject("_Track");
        try
        {
            prefab.CreatePool(1);
            Assert.Equal(1, prefab.CountPooled());

            GameObject a = prefab.Spawn(parent.transform, new Vector3(1, 2, 3));
            GameObject b = prefab.Spawn();
            Assert.Equal(0, prefab.CountPooled());
            Assert.Equal(2, prefab.CountSpawned());
            Assert.True(a.activeSelf);
            Assert.Same(parent.transform, a.transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), a.transform.localPosition);

            a.Recycle();
            Assert.False(a.activeSelf);
            Assert.Equal(1, prefab.CountPooled());
            Transform c = prefab.transform.Spawn(parent.transform);
            Assert.Same(a, c.gameObject);

            prefab.RecycleAll();
            Assert.Equal(2, prefab.CountPooled());
            Assert.Equal(0, prefab.CountSpawned());

            // An object from no pool is destroyed.
            GameObject loose = new GameObject("loose");
            loose.Recycle();
            Frames.Run(1);
            Assert.True(loose == null);
        }
        finally
        {
            Object.Destroy(prefab);
            Object.Destroy(parent);
            Frames.Run(1);
        }
    }

    /// <summary>
    /// A loopback web server started for one test, answering every request with body.
    /// </summary>
    static HttpListener Serve(string body, out string url)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + port + "/");
        listener.Start();
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // stopped
            }
        });
        url = "http://localhost:" + port + "/promotion.json";
        return listener;
    }

    [Fact]
    public void PromotionReadsTheListAndOffersAppsNotInstalled()
    {
        UseTempData();
        string url;
        HttpListener server = Serve(
            "[{\"i\":\"app.one\",\"n\":\"One\",\"t\":\"thumb1\",\"r\":\"2\"}," +
            "{\"n\":\"Two\",\"l\":\"http://two.example/\"}]", out url);
        try
        {
            List<bool> results = new List<bool>();
            PromotionControl.CheckData(url, (bool success) => results.Add(success));
            RunUntil(() => results.Count > 0);

            Assert.Equal(new[] { true }, results);
            Assert.True(PromotionControl.hasData);
            // Nothing is installed on a desktop player: both apps are offered, in list order.
            List<PromotionInfo> apps = PromotionControl.GetNotInstalled();
            Assert.Equal(new[] { "One", "Two" }, apps.ConvertAll(a => a.appName));
            Assert.Equal("app.one", apps[0].appId);
            Assert.Equal(PromotionReward.Item, apps[0].reward);
            Assert.Equal("http://two.example/", apps[1].appLink);
            Assert.False(PromotionControl.IsInstalled(apps[1]));
        }
        finally
        {
            server.Stop();
        }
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
    }
}
