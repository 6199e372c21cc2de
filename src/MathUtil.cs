/*
 * Grid direction helpers, angle and rounding helpers, and random numbers. Directions are indices
 * 0–3, and MoveByDirectionIndex and IsPast share that mapping: a mover stepping by index 0 (−z)
 * counts as past its target once its z drops below the target's. Random values come from three
 * sources: a shared clock-seeded System.Random, UnityEngine.Random for RandomChoice, and a linear
 * congruential generator whose state is the static seed, so SeedRandomRange sequences repeat after
 * the seed is set.
 */
using System;
using UnityEngine;

/// <summary>
/// Math utils.
/// </summary>
public sealed class MathUtil {
  /// <summary>
  /// Seeded from the low 16 bits of the current tick count.
  /// </summary>
  private static readonly System.Random rnd = new System.Random((int)DateTime.Now.Ticks & 0x0000FFFF);
  /// <summary>
  /// State of the SeedRandomRange generator. It starts at 6 and every call advances it, so each
  /// result depends on all earlier calls.
  /// </summary>
  private static int seed = 6;

  /// <summary>
  /// 방향참조 인덱스 (TOP:0, LEFT:1, BOTTOM:2, RIGHT:3) 
  /// </summary>
  public static int AddDirectionIndex (int _currDir, int _offset) {
    // Adding 8 keeps the sum non-negative for sums down to −8 before % 4. Example: direction 0
    // with offset −1 gives (−1 + 8) % 4 = 3.
    return ((_currDir + _offset) + 8) % 4;
  }

  /// <summary>
  /// 인덱스를 통해 해당하는 위치로 벡터를 반환 5-> from0
  /// </summary>
  public static Vector3 MoveByDirectionIndex (int _currDir, float _dist) {
    return MoveByDirectionIndex(_currDir, Vector3.zero, _dist);
  }
  public static Vector3 MoveByDirectionIndex (int _currDir, Vector3 _from, float _dist) {
    // Index 0 moves −z, 1 moves −x, 2 moves +z and 3 moves +x. Any other index returns the
    // position unchanged.
    switch (_currDir) {
      case 0:
        _from.z -= _dist;
        break;
      case 1:
        _from.x -= _dist;
        break;
      case 2:
        _from.z += _dist;
        break;
      case 3:
        _from.x += _dist;
        break;
    }
    return _from;
  }

  /// <summary>
  /// True only when pos has gone strictly beyond target along the axis this index moves on. An
  /// unknown index gives false.
  /// </summary>
  public static bool IsPast (int _dirIndex, Vector3 _pos, Vector3 _target) {
    bool isPast = false;
    switch (_dirIndex) {
      case 0:
        if (_pos.z < _target.z) {
          isPast = true;
        }
        break;
      case 1:
        if (_pos.x < _target.x) {
          isPast = true;
        }
        break;
      case 2:
        if (_pos.z > _target.z) {
          isPast = true;
        }
        break;
      case 3:
        if (_pos.x > _target.x) {
          isPast = true;
        }
        break;
    }
    return isPast;
  }
  ///==================================================================================================

  /// <summary>
  /// 원의 중심점과 각도를 통해 원의 둘레 좌표를 구한다.
  /// radius: 반지름
  /// deg: 각도
  /// </summary>
  public static Vector3 CalcPostionOnCircle (float _radius, float _deg, float _cx = 0f, float _cy = 0f) {
    // Converts degrees to radians and returns a point in the XY plane with z = 0. Example: radius
    // 2 at 90° gives (cx, cy + 2, 0), up to float error.
    float rad = Mathf.PI / 180 * _deg;
    return new Vector3(_cx + (_radius * Mathf.Cos(rad)), _cy + (_radius * Mathf.Sin(rad)), 0);
  }

  public static float ToPositiveAngle (float _angle) {
    // Wraps the angle into 0..360. Exactly 360 stays 360, because the first loop only runs above
    // it, and −30 becomes 330.
    while (_angle > 360f) { _angle -= 360f; }
    while (_angle < 0f) { _angle += 360f; }
    return _angle;
  }
  public static float AngleY (Vector3 _v1, Vector3 _v2) {
    // The result is the angle between v1 and (v1.x, v2.y, v1.z).
    _v2.x = _v1.x;
    _v2.z = _v1.z;
    return Vector3.Angle(_v1, _v2);
  }
  public static float BetweeenAngle (float _a, float _b) {
    // Shortest gap between two headings given in 0..360. Example: 350 and 10 give min(340, 20) =
    // 20.
    float val = Mathf.Max(_a, _b) - Mathf.Min(_a, _b);
    return Mathf.Min(val, 360 - val);
  }

  /// <summary>
  /// Round the specified value using the specified rounding factor.
  /// </summary>
  public static float RoundToNearest (float _v, float _roundToNearest) {
    // Example: 7.3 to the nearest 0.5 gives round(14.6) × 0.5 = 7.5. Mathf.Round sends exact
    // halves to the even neighbour.
    return Mathf.Round(_v / _roundToNearest) * _roundToNearest;
  }

  public static bool IsSame (float _a, float _b) {
    // Fixed absolute tolerance of 0.01, whatever the magnitude of the inputs.
    return (Mathf.Abs(_a - _b) < 0.01f);
  }

  /// <summary>
  /// Randoms the boolean.
  /// </summary>
  public static bool RandomBool () {
    // RandomRange is inclusive, so RandomRange(0, 1) returns 0 or 1 with equal odds.
    return (RandomRange(0, 1) == 1);
  }

  public static bool RandomBool (float prob) {
    // True with probability prob: prob of 0 or less always gives false, and prob of 1 or more
    // always gives true.
    return prob > 0 && rnd.NextDouble() < prob;
  }

  /// <summary>
  /// positive or negative 1
  /// </summary>
  public static int RandomPN () {
    return (RandomRange(0, 1) == 1) ? 1 : -1;
  }

  /// <summary>
  /// Randoms the range . 0-max까지 랜덤
  /// </summary>
  public static int RandomRange (int max) {
    return RandomRange(0, max);
  }

  /// <summary>
  /// UnityEngine.Random.Range with ints excludes the max, so every index can be picked. An empty
  /// array throws.
  /// </summary>
  public static int RandomChoice (int[] nums) {
    return nums[UnityEngine.Random.Range(0, nums.Length)];
  }

  /// <summary>
  /// min-max까지 랜덤
  /// </summary>
  public static int RandomRange (int min, int max) {
    // Both bounds are inclusive: NextDouble in [0, 1) times (max − min + 1), floored, lands in
    // min..max. For example, min 2 and max 4 picks 2, 3 or 4.
    if (min == max) {
      return min;
    }

    return Mathf.FloorToInt((float)rnd.NextDouble() * (max - min + 1) + min);
  }

  /// <summary>
  /// Get a random float value within range
  /// </summary>
  public static float RandomRangeFloat (float max) {
    return RandomRangeFloat(0f, max);
  }

  /// <summary>
  /// RandomRange for floating point numbers
  /// </summary>
  public static float RandomRangeFloat (float min, float max) {
    if (min == max) {
      return min;
    }

    // The upper bound is excluded, because NextDouble never reaches 1.
    return min + (float)rnd.NextDouble() * (max - min);
  }

  public static float RandomRangeFloat (float min1, float max1, float min2, float max2) {
    // Draws across the combined width of both ranges, then shifts values past max1 into the second
    // range. Example: ranges 0..1 and 5..6 with a draw of 1.5 give 1.5 + 4 = 5.5.
    float val = min1 + (float)rnd.NextDouble() * ((max1 - min1) + (max2 - min2));
    if (val > max1) {
      val += (min2 - max1);
    }
    return val;
  }

  public static int SeedRandomRange (int max) {
    return SeedRandomRange(0, max);
  }
  public static int SeedRandomRange (int min, int max) {
    // Linear congruential step, seed = (seed × 9301 + 49297) mod 233280; the long cast keeps the
    // product from overflowing. From the initial 6 it gives (55806 + 49297) % 233280 = 105103.
    seed = (int)((((long)seed * 9301) + 49297) % 233280);
    // seed / 233280 lies in [0, 1), so both min and max can be returned, as in RandomRange.
    return (min + Mathf.FloorToInt((seed / 233280f) * (max - min + 1)));
  }
  public static int SeedRandomRange (int min, int max, int _seed) {
    // Resets the shared state, so the same seed and bounds give the same result and the same
    // sequence afterwards.
    seed = _seed;
    return SeedRandomRange(min, max);
  }
}
