/*
 * Sets the target's category to a fixed volume while this component is enabled, and restores the
 * recorded volume on disable.
 */
using UnityEngine;

public class AudioToolkitVolumeChanger : MonoBehaviour
{
    [SerializeField]
    private AudioToolkitItemInfo target;
    [SerializeField]
    private bool checkItemId;
    [SerializeField]
    private float volume = 0.3f;

    private float volumeOrigin;

    private void OnEnable()
    {
        if (target == null)
        {
            return;
        }
        volumeOrigin = AudioController.GetCategoryVolume(target.categoryName);

        // A category at 0 or less is left alone, and OnDisable then skips restoring as well.
        if (volumeOrigin <= 0)
        {
            return;
        }

        // checkItemId limits the change to when the target is the current music. OnDisable still
        // restores volumeOrigin whenever it is positive, even if nothing was changed.
        if (checkItemId)
        {
            if (AudioToolkitUtil.IsPlayingMusic() && AudioToolkitUtil.IsPlaying(target))
            {
                AudioController.SetCategoryVolume(target.categoryName, volume);
            }
        }
        else
        {
            AudioController.SetCategoryVolume(target.categoryName, volume);
        }
    }

    private void OnDisable()
    {
        if (target == null)
        {
            return;
        }

        if (volumeOrigin <= 0)
        {
            return;
        }

        AudioController.SetCategoryVolume(target.categoryName, volumeOrigin);
    }
}
