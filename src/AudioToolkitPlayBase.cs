/*
 * Plays or stops one serialized audio entry. Play and Stop do not consult canPlay; subclasses
 * check it. By default canPlay is false only while the component is disabled.
 */
using UnityEngine;

public class AudioToolkitPlayBase : MonoBehaviour
{
    [SerializeField]
    protected AudioToolkitItemInfo target;

    protected virtual bool canPlay
    {
        get
        {
            if (!enabled)
            {
                return false;
            }

            return true;
        }
    }

    public virtual void Play()
    {
        AudioToolkitUtil.Play(target);
    }

    public virtual void Stop(float fadeOut = 0.0f)
    {
        AudioToolkitUtil.Stop(target, fadeOut);
    }
}
