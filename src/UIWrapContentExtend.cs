/*
 * Exposes the first-time flag and keeps the scroll view restricted within its panel after each
 * wrap.
 */
using UnityEngine;

public class UIWrapContentExtend : UIWrapContent
{
    public bool firstTime
    {
        get { return mFirstTime; }
    }

    public override void WrapContent()
    {
        base.WrapContent();

        mScroll.restrictWithinPanel = true;
    }
}
