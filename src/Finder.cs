/*
 * Finds active GameObjects with a tag and returns their transforms. When a parent is given, it
 * keeps only those whose direct parent is that transform, so deeper descendants are left out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class Finder {
  public static List<Transform> GetTransformWithTag (string tag, Transform parent = null) {
    var transforms = GameObject.FindGameObjectsWithTag(tag);
    if (parent == null) {
      return transforms.ToList().Select(g => g.transform).ToList();
    } else {
      return transforms.ToList().Where(g => g.transform.parent == parent).Select(g => g.transform).ToList();
    }
  }
}
