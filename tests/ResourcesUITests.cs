using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The UI resources (Assets/Resources: the assets, UI/*) read by the game's own loaders: every
// panel type pushed by the navigation controller of a scene's UI root, and the start countdown.
public class ResourcesUITests : IDisposable
{
    readonly string saveFolder;

    public ResourcesUITests()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Assets", "Resources", "AudioController.json")))
        {
            dir = dir.Parent;
        }
        Resources.rootPath = Path.Combine(dir.FullName, "Assets", "Resources");
        saveFolder = Path.Combine(Path.GetTempPath(), "resources-ui-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        Directory.Delete(saveFolder, true);
    }

    [Fact]
    public void EveryPanelTypeLoadsAndIsPushedByTheGameUIRoot()
    {
        Assert.True(SceneInfos.instance[SceneType.Game].canGoBack);
        Assert.Equal(SceneType.Title, SceneInfos.instance[SceneType.Game].backScene);
        Assert.False(SceneInfos.instance[SceneType.Title].canGoBack);
        foreach (BindingDataType type in Enum.GetValues(typeof(BindingDataType)))
        {
            Assert.Equal(type.ToString(), BindingInfos.instance[type].name);
        }

        // The result panel hides the runner as it opens.
        Game.character = PrefabUtil.Instantiate("InGame/_Character").GetComponent<CharacterControl>();
        GameObject root = PrefabUtil.Instantiate("UI/UIRoot_Game");
        UINavigationController nav = root.GetComponent<UINavigationController>();
        try
        {
            // The scene's own panels, HUD first; it stays shown under every other panel.
            nav.OnChangeScene();
            Frames.Run(2);
            Assert.IsType<PanelInGame>(nav.topPanel);
            UIPanelController hud = nav.GetPanel(PanelType.Static, false);
            Assert.NotNull(hud.transform.Find("Distance").GetComponent<BindUILabel>());

            foreach (PanelType type in Enum.GetValues(typeof(PanelType)))
            {
                PanelPrefab entry = PanelPrefabs.instance[type];
                Assert.Equal(type.ToString(), entry.name);
                if (type == PanelType.Static || type == PanelType.InGame)
                {
                    continue;
                }

                // Some open another panel at once (the title's sign-in shows the social login).
                nav.PushPanel(type);
                Assert.Equal(entry.prefab.name, nav.GetPanel(type, true).name);
                Frames.Run(60);
                for (int i = 0; i < 600 && nav.isBlocked; ++i)
                {
                    Frames.Run(1);
                }
                Assert.True(hud.gameObject.activeSelf, type.ToString());
                while (nav.hasOpenedPanel)
                {
                    nav.PopPanel();
                }
                Frames.Run(1);
            }
            Assert.False(nav.isBlocked);

            // Pushed again, a panel keeps its one backdrop and leaves no blocker up.
            nav.PushPanel(PanelType.GameResume);
            UIPanelController again = nav.topPanel;
            Frames.Run(2);
            again.OnPanelPushed(PanelType.GameResume, nav, again.panelDepth, (int)again.transform.localPosition.z);
            Frames.Run(2);
            Assert.False(nav.isBlocked);
            Assert.Single(again.GetComponentsInChildren<UIButton>(true), b => b.name == "Backdrop");
            nav.PopPanel();

            // The HUD destroyed, in-game events no longer reach it.
            UIPanelController inGame = nav.GetPanel(PanelType.InGame, true);
            BtnAction action = Serialized.Get<BtnAction>(inGame, "btnAction");
            Object.Destroy(inGame.gameObject);
            Frames.Run(1);
            Serialized.Set(action, "pressedKey", true);
            EventBusSystem.EventBus.Dispatch(InGameEventType.ResetTouchAction);
            Assert.True(Serialized.Get<bool>(action, "pressedKey"));
        }
        finally
        {
            Object.Destroy(root);
            Object.Destroy(Game.character.gameObject);
            Game.character = null;
            Frames.Run(1);
        }
    }

    [Fact]
    public void StartCounterEndsWhenItsClipReachesTheEnd()
    {
        GameObject counter = Object.Instantiate(PrefabUtil.Load<GameObject>("UI/StartCounterPanel"));
        bool ended = false;
        counter.GetComponent<CounterAnimControl>().Play(() => ended = true);

        Frames.Run(170);
        Assert.False(ended);
        Frames.Run(15);
        Assert.True(ended);
        Object.Destroy(counter);
        Frames.Run(1);
    }
}
