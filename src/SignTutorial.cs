using System.Collections;
using System.Collections.Generic;
using EventBusSystem;
using UnityEngine;

/// <summary>
/// 표지판 종류 : 튜토리얼
/// </summary>
public class SignTutorial : SignBase, ISerializableMapObject
{
    /// <summary>
    /// 표지판 종류
    /// </summary>
    public SignTutorialType type
    {
        get { return _type; }
    }

    [SerializeField]
    private SignTutorialType _type;

    public string GetSerializedData()
    {
        return string.Format("{0}", (int)_type);
    }

    public void ApplySerializedData(string data)
    {
        _type = ((SignTutorialType)int.Parse(data));
    }

    void OnTriggerEnter(Collider other)
    {
        if (!Game.character.Equals(other)) return;

        // Every tutorial type opens on entry, and the sign hides itself three frames later; a Swipe
        // sign waits for the exit, which hides it and closes the tutorial.
        EventBus.Dispatch<InGameEventType>(InGameEventType.TutorialOpen);
        if (type != SignTutorialType.Swipe)
        {
            StartCoroutine(DestroyAfterDelay(3));
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!Game.character.Equals(other)) return;

        // Only the Swipe tutorial closes on exit; other types stay open after the character
        // leaves.
        switch (type)
        {
            case SignTutorialType.Swipe:
            {
                EventBus.Dispatch<InGameEventType>(InGameEventType.TutorialClose);
                gameObject.SetActive(false);
            }
            break;
        }
    }

    /// <summary>
    /// Counts end-of-frame waits, not seconds: frame 3 hides the sign after three frames.
    /// </summary>
    IEnumerator DestroyAfterDelay(int frame)
    {
        while (frame > 0)
        {
            yield return CoroutineUtil.waitForEndOfFrame;
            frame--;
        }

        gameObject.SetActive(false);
    }
}
