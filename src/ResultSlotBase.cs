/*
 * Base for result-screen slots. By default a slot is not a reward, is always usable and does
 * nothing on Init or Reload; Show and Hide switch its game object.
 */
using UnityEngine;

public class ResultSlotBase : MonoBehaviour
{
    public virtual bool isReward
    {
        get
        {
            return false;
        }
    }

    public virtual bool CanUse()
    {
        return true;
    }

    public virtual void Init()
    {

    }

    public virtual void Reload()
    {

    }

    public void Show()
    {
        NGUITools.SetActive(this.gameObject, true);
    }

    public void Hide()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
