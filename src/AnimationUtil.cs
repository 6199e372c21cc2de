/*
 * Plays a named clip on an Animation, skipping the call when the name is the empty string.
 */
using UnityEngine;

public sealed class AnimationUtil {
  public static void Play (Animation _anim, string _name) {
    if (_name != string.Empty) {
      _anim.Play(_name);
    }
  }
}
