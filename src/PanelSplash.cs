/*
 * Shows the splash widgets and moves to the title scene, either after waitDuration or on a tap
 * once waitDurationMin has passed. A coroutine adds 0.1 to elapsed per 100 ms wait, so 2.5 ends
 * after 25 waits, and the tap handler compares against the same elapsed. MoveToTitle removes the
 * handler from the shared FallThroughCatcher before changing scenes.
 */
using UnityEngine;

public sealed class PanelSplash : PanelBase
{
    [SerializeField]
    private GameObject              widLoading;
    [SerializeField]
    private GameObject              widLogo;
    [SerializeField]
    private GameObject              widTitle;
    private float                   elapsed;
    [SerializeField]
    private float                   waitDuration            = 2.5f;
    [SerializeField]
    private float                   waitDurationMin         = 0.7f;



    public PanelSplash()
    {

    }

    protected override void OnStart()
    {
        base.OnStart(delegate()
        {
            NGUITools.SetActive(widLoading, true);
            NGUITools.SetActive(widLogo, true);
            NGUITools.SetActive(widTitle, true);
            SingletonMB<FallThroughCatcher>.instance.onClick    += OnClick_Screen;
            
            StartWaitDuration();
        });
    }

    private void MoveToTitle()
    {
        SingletonMB<FallThroughCatcher>.instance.onClick   -= OnClick_Screen;
        navigationController.ChangeScene(SceneType.Title, false);
    }



    private void StartWaitDuration()
    {
        elapsed = 0f;

        // Started by name so that OnClick_Screen can stop it by the same name.
        StartCoroutine("DoWaitDuration");
    }

    private System.Collections.IEnumerator DoWaitDuration()
    {
        while(true)
        {
            yield return CoroutineUtil.waitForMilliseconds100;

            elapsed += 0.1f;

            if(elapsed >= waitDuration)
            {
                break;
            }
        }

        MoveToTitle();
    }



    private void OnClick_Screen()
    {
        // Taps before waitDurationMin are ignored: with 0.7, a tap at elapsed 0.6 does nothing.
        if(elapsed < waitDurationMin)
        {
            return;
        }

        StopCoroutine("DoWaitDuration");
        
        MoveToTitle();
    }
}
