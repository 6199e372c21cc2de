/*
 * Builds the arithmetic sequence start, start + step, … of the given length, as an array or a
 * list, optionally removing the values found in except.
 */
using System.Collections.Generic;
using System.Linq;

public sealed class ListUtil {
  public static int[] NumericArray(int length, int start = 0, int step = 1, IEnumerable<int> except = null) {
    int[] arr = new int[length];
    for (var i = 0; i < length; i++) {
      arr[i] = start + i * step;
    }
    if (except != null) {
      // Except also removes duplicates, so step 0 with length 5 and an empty except returns a
      // single element. NumericList behaves the same way.
      arr = arr.Except(except).ToArray();
    }
    return arr;
  }

  public static List<int> NumericList(int length, int start = 0, int step = 1, IEnumerable<int> except = null) {
    var list = new List<int>(length);
    for (var i = 0; i < length; i++) {
      list.Add(start + i * step);
    }
    if (except != null) {
      list = list.Except(except).ToList();
    }
    return list;
  }
}
