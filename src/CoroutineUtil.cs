/*
 * Shared yield instructions for coroutines (end of frame, a 0.1 s wait and a 0.5 s wait), created
 * once and reused by every yield.
 */
using UnityEngine;

public sealed class CoroutineUtil {
  public static readonly WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
  public static readonly WaitForSeconds waitForMilliseconds100 = new WaitForSeconds(0.1f);
  public static readonly WaitForSeconds waitForMilliseconds500 = new WaitForSeconds(0.5f);
}
