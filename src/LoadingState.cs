/*
 * Four phases of a loading transition: opening, opened, closing and closed.
 */
using UnityEngine;
using DG.Tweening;

public enum LoadingState
{
    Opening,
    Opened,
    Closing,
    Closed
}
