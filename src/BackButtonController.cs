/*
 * Polls for the Escape key each frame and, when the target given to Init allows it, asks that
 * target to go back.
 */
using UnityEngine;

/// <summary>
/// Back 버튼 처리 컨트롤러
/// </summary>
[AddComponentMenu("NGUI/UI/Back Button Controller (UNIT5)")]
public class BackButtonController : MonoBehaviour
{
    IBackButtonTarget backButtonTarget;

    public void Init(IBackButtonTarget backButtonTarget)
    {
        this.backButtonTarget = backButtonTarget;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Init must have supplied a target before Escape is pressed; the target alone decides
            // whether going back is allowed.
            if (backButtonTarget.CanGoBack())
            {
                backButtonTarget.GoBack();
            }
        }
    }
}
