/*
 * Paged tutorial: one page is active at a time and Next advances. On the last page, Next gives way
 * to Play, which changes to the game scene; Back pops the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class PanelTutorial : PanelBase
{
    [SerializeField]
    private UIButton        btnNext;

    [SerializeField]
    private UIButton        btnPlay;

    [SerializeField]
    private List<GameObject> pages;

    private int             pageIndex;
    


    public PanelTutorial()
    {

    }



    protected override void OnAwake()
    {
        EventDelegate.Add(btnNext.onClick,      OnClick_Next);
        EventDelegate.Add(btnPlay.onClick,      OnClick_Play);
        
        // With one page or none, Play shows from the start; an empty list also skips UpdatePage.
        if(pages.Count > 1)
        {
            NGUITools.SetActive(btnNext.gameObject, true);
            NGUITools.SetActive(btnPlay.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(btnNext.gameObject, false);
            NGUITools.SetActive(btnPlay.gameObject, true);
        }
        
        pageIndex = 0;
        if(!pages.IsNullOrEmpty())
        {
            UpdatePage();
        }
    }



    private void Close()
    {
        navigationController.PopPanel();
    }

    public override void GoBack()
    {
        Close();
    }

    private void UpdatePage()
    {
        for(int i = 0; i < pages.Count; ++i)
        {
            NGUITools.SetActive(pages[i], (pageIndex == i));
        }
        
        // Next is hidden on the last page, so pageIndex never runs past the end.
        if(pageIndex + 1 == pages.Count)
        {
            NGUITools.SetActive(btnNext.gameObject, false);
            NGUITools.SetActive(btnPlay.gameObject, true);
        }
    }



    private void OnClick_Next()
    {
        pageIndex ++;
        UpdatePage();
    }

    private void OnClick_Play()
    {
        navigationController.ChangeScene(SceneType.Game, false);
    }
}
