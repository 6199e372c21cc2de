/*
 * Curve math for animation: quadratic and cubic Bezier points, spring lerps that account for frame
 * time, and easing equations. Every easing takes (t, b, c, d): elapsed time, start value, total
 * change and duration. In variants start slowly and Out variants end slowly. InOut measures time
 * in half-durations, running In up to b + c/2 and then Out. OutIn runs Out over the first half and
 * In over the second. Sine easings call SinLookup instead of Mathf.
 */
using UnityEngine;

public sealed class EasingUtil {
  /// <summary>
  /// A quarter turn in radians; the sine easings use it to map t/d in 0..1 onto 0..π/2.
  /// </summary>
  private static readonly float PI_HALF = (Mathf.PI / 2f);
  public static Vector3 Bezier2 (Vector3 _p1, Vector3 _p2, Vector3 _c1, float _t) {
    // Quadratic Bezier with one control point c1. t = 0 gives p1, t = 1 gives p2, and t = 0.5
    // gives 0.25·p1 + 0.5·c1 + 0.25·p2.
    return ((1 - _t) * (1 - _t)) * _p1 + 2 * _t * (1 - _t) * _c1 + (_t * _t) * _p2;
  }

  public static Vector3 Bezier3 (Vector3 _p1, Vector3 _p2, Vector3 _c1, Vector3 _c2, float _t) {
    // Cubic Bezier written in Horner form. Expanded, it is (1−t)³p1 + 3t(1−t)²c1 + 3t²(1−t)c2 +
    // t³p2, so t = 0 gives p1 and t = 1 gives p2.
    return (((-_p1 + 3f * (_c1 - _c2) + _p2) * _t + (3f * (_p1 + _c2) - 6f * _c1)) * _t + 3f * (_c1 - _p1)) * _t + _p1;
  }

  /// <summary>
  /// f'(x) = 1, f'(x2)... 이런 특정한점을 제외하고는 f'(x)를 계산할 수 없기에, 전체적으로 1도 ~ -1 에서 순차적으로 1/2, 1/3, 1/4, 1/5, 1/6, 1/7... 로 근사하는 과정
  /// 1스텝 쯤 미리계산돼있다고 보면됨
  /// </summary>
  public static float SpringLerp (float _strength, float _deltaTime) {
    // Runs one lerp step toward 1 per millisecond of deltaTime, each with strength × 0.001.
    // Example: deltaTime 0.016 gives 16 steps, and strength 10 gives 0.01 per step, so the result
    // is 1 − 0.99^16 ≈ 0.149. deltaTime under 0.0005 s gives 0. Mathf.Lerp clamps its fraction, so
    // a strength of 1000 or more jumps straight to 1.
    int steps = Mathf.RoundToInt(_deltaTime * 1000f);
    _strength *= 0.001f;

    float value = 0f;
    for (int i = 0, imax = steps; i < imax; ++i) {
      value = Mathf.Lerp(value, 1f, _strength);
    }    
    return value;
  }

  /// <summary>
  /// Lerp that takes delta time into consideration.
  /// </summary>
  public static float SpringLerp (float _from, float _to, float _strength, float _deltaTime) {
    // Moves from toward to by the fraction computed above. Calling it every frame with that
    // frame's deltaTime keeps the approach speed similar across frame rates.
    return Mathf.Lerp(_from, _to, SpringLerp(_strength, _deltaTime));
  }

  /// <summary>
  /// Vector3 version of Lerp that takes delta time into consideration.
  /// </summary>
  public static Vector3 SpringLerp (Vector3 _from, Vector3 _to, float _strength, float _deltaTime) {
    return Vector3.Lerp(_from, _to, SpringLerp(_strength, _deltaTime));
  }

  /// <summary>
  /// Quaternion version of Slerp that takes delta time into consideration.
  /// </summary>
  public static Quaternion SpringLerp (Quaternion _from, Quaternion _to, float _strength, float _deltaTime) {
    return Quaternion.Slerp(_from, _to, SpringLerp(_strength, _deltaTime));
  }

  /// <summary>
  /// Punching
  /// </summary>
  private static float Punch (float _t, float _b, float _c, float _d) {
    // p is normalized progress. The method returns 1 at both ends; otherwise it returns 1 plus c
    // times a sine of period 0.3 in p, damped by 2^(−10p).
    float p = ((_t / _d));
    if (p == 0f || p == 1f) {
      return 1f;
    }

    // period
    float f = 0.3f;
    float a_s = (f / (2 * Mathf.PI)) * Mathf.Asin(0);

    return (1 + (_c * Mathf.Pow(2, -10 * p) * SinLookup.SinWithRadian((p * 1 - a_s) * (2 * Mathf.PI) / f)));
  }

  /// <summary>
  /// Linear interpolation (no easing).
  /// </summary>
  public static float Linear (float _t, float _b, float _c, float _d) {
    // Constant rate: t = d/2 returns b + c/2.
    return _c * _t / _d + _b;
  }

  /// <summary>
  /// Easing equations.
  /// </summary>
  public static float SineIn (float _t, float _b, float _c, float _d) {
    // Uses 1 − cos over a quarter turn: t = 0 gives b and t = d gives b + c.
    return -_c * SinLookup.CosWithRadian(_t / _d * PI_HALF) + _c + _b;
  }
  public static float SineOut (float _t, float _b, float _c, float _d) {
    return _c * SinLookup.SinWithRadian(_t / _d * PI_HALF) + _b;
  }
  public static float SineInOut (float _t, float _b, float _c, float _d) {
    // Half a cosine wave over the full duration: t = d/2 gives b + c/2.
    return -_c / 2 * (SinLookup.CosWithRadian(Mathf.PI * _t / _d) - 1) + _b;
  }
  public static float SineOutIn (float _t, float _b, float _c, float _d) {
    // The first half runs SineOut at double speed over a change of c/2. The second half restarts
    // time at 0 with start b + c/2, so the two pieces meet at the midpoint. Every other OutIn
    // method repeats this split.
    if (_t < _d / 2) {
      return SineOut(_t * 2, _b, _c / 2, _d);
    }
    return SineIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
  public static float QuadIn (float _t, float _b, float _c, float _d) {
    _t /= _d;
    return _c * _t * _t + _b;
  }
  public static float QuadOut (float _t, float _b, float _c, float _d) {
    _t /= _d;
    return -_c * _t * (_t - 2) + _b;
  }
  public static float QuadInOut (float _t, float _b, float _c, float _d) {
    // Time is measured in half-durations, so t runs from 0 to 2. Below 1, the In curve reaches b +
    // c/2; above 1, t shifts back by one for the Out half. The Cubic, Quart, Quint, Expo and Circ
    // InOut methods use the same scheme.
    _t /= _d / 2;
    if (_t < 1) {
      return _c / 2 * _t * _t + _b;
    }
    _t--;
    return -_c / 2 * ((_t) * (_t - 2) - 1) + _b;
  }
  public static float QuadOutIn (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      return QuadOut(_t * 2, _b, _c / 2, _d);
    }
    return QuadIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
  public static float CubicIn (float _t, float _b, float _c, float _d) {
    _t /= _d;
    return _c * _t * _t * _t + _b;
  }
  public static float CubicOut (float _t, float _b, float _c, float _d) {
    // Shifting t to t/d − 1 turns the curve into t³ + 1, which rises fast and flattens at 1 when t
    // = d.
    _t /= _d;
    _t--;
    return _c * (_t * _t * _t + 1) + _b;
  }
  public static float CubicInOut (float _t, float _b, float _c, float _d) {
    _t /= _d / 2;
    if (_t < 1) {
      return _c / 2 * _t * _t * _t + _b;
    }
    // Shifting by 2 makes the second half run t from −1 to 0. Then t³ + 2 goes from 1 to 2, which
    // is b + c/2 to b + c.
    _t -= 2;
    return _c / 2 * (_t * _t * _t + 2) + _b;
  }
  public static float CubicOutIn (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      return CubicOut(_t * 2, _b, _c / 2, _d);
    }
    return CubicIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
  public static float QuartIn (float _t, float _b, float _c, float _d) {
    _t /= _d;
    return _c * _t * _t * _t * _t + _b;
  }
  public static float QuartOut (float _t, float _b, float _c, float _d) {
    _t /= _d;
    _t--;
    return -_c * (_t * _t * _t * _t - 1) + _b;
  }
  public static float QuartInOut (float _t, float _b, float _c, float _d) {
    _t /= _d / 2;
    if (_t < 1) {
      return _c / 2 * _t * _t * _t * _t + _b;
    }
    _t -= 2;
    return -_c / 2 * (_t * _t * _t * _t - 2) + _b;
  }
  public static float QuartOutIn (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      return QuartOut(_t * 2, _b, _c / 2, _d);
    }
    return QuartIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
  public static float QuintIn (float _t, float _b, float _c, float _d) {
    _t /= _d;
    return _c * _t * _t * _t * _t * _t + _b;
  }
  public static float QuintOut (float _t, float _b, float _c, float _d) {
    _t /= _d;
    _t--;
    return _c * (_t * _t * _t * _t * _t + 1) + _b;
  }
  public static float QuintInOut (float _t, float _b, float _c, float _d) {
    _t /= _d / 2;
    if (_t < 1) {
      return _c / 2 * _t * _t * _t * _t * _t + _b;
    }
    _t -= 2;
    return _c / 2 * (_t * _t * _t * _t * _t + 2) + _b;
  }
  public static float QuintOutIn (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      return QuintOut(_t * 2, _b, _c / 2, _d);
    }
    return QuintIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
  public static float ExpoIn (float _t, float _b, float _c, float _d) {
    // At t = 0 the factor 2^(10(t/d − 1)) is 1/1024, not 0, so the curve starts just above b. It
    // reaches b + c exactly at t = d.
    return _c * Mathf.Pow(2, 10 * (_t / _d - 1)) + _b;
  }
  public static float ExpoOut (float _t, float _b, float _c, float _d) {
    // Mirrors ExpoIn: t = 0 gives b, and t = d gives b + c·(1 − 1/1024), just short of the end
    // value.
    return _c * (-Mathf.Pow(2, -10 * _t / _d) + 1) + _b;
  }
  public static float ExpoInOut (float _t, float _b, float _c, float _d) {
    _t /= _d / 2;
    if (_t < 1) {
      return _c / 2 * Mathf.Pow(2, 10 * (_t - 1)) + _b;
    }
    _t--;
    return _c / 2 * (-Mathf.Pow(2, -10 * _t) + 2) + _b;
  }
  public static float ExpoOutIn (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      return ExpoOut(_t * 2, _b, _c / 2, _d);
    }
    return ExpoIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
  public static float CircIn (float _t, float _b, float _c, float _d) {
    _t /= _d;
    // Quarter circle. t/d must lie within 0..1, since Mathf.Sqrt of a negative number gives NaN.
    return -_c * (Mathf.Sqrt(1 - _t * _t) - 1) + _b;
  }
  public static float CircOut (float _t, float _b, float _c, float _d) {
    _t /= _d;
    _t--;
    return _c * Mathf.Sqrt(1 - _t * _t) + _b;
  }
  public static float CircInOut (float _t, float _b, float _c, float _d) {
    _t /= _d / 2;
    if (_t < 1) {
      return -_c / 2 * (Mathf.Sqrt(1 - _t * _t) - 1) + _b;
    }
    _t -= 2;
    return _c / 2 * (Mathf.Sqrt(1 - _t * _t) + 1) + _b;
  }
  public static float CircOutIn (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      return CircOut(_t * 2, _b, _c / 2, _d);
    }
    return CircIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
  public static float BackOut (float _t, float _b, float _c, float _d) {
    // s = 1.70158 sets the overshoot: the curve passes beyond b + c by about 10% of c, then
    // settles there at t = d.
    float s = 1.70158f;
    return _c * (((_t = (_t / _d) - 1) * _t * (((s) + 1) * _t + s)) + 1) + _b;
  }
  public static float BackIn (float _t, float _b, float _c, float _d) {
    float s = 1.70158f;
    // First dips below b by about 10% of c, then rises to b + c. The first operand divides _t by
    // d, and every later _t in the expression sees the divided value.
    return _c * (_t /= _d) * _t * (((s) + 1) * _t - s) + _b;
  }
  public static float BackInOut (float _t, float _b, float _c, float _d) {
    float s = 1.70158f;
    // The assignment in the condition converts t to half-durations. Each branch scales s by 1.525,
    // giving a larger overshoot than BackIn or BackOut.
    if ((_t /= _d / 2) < 1) {
      return _c / 2 * (_t * _t * ((((s *= (1.525f)) + 1) * _t) - s)) + _b;
    }
    return _c / 2 * ((_t -= 2) * _t * ((((s *= (1.525f)) + 1) * _t) + s) + 2) + _b;
  }
  public static float BackOutIn (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      return BackOut(_t * 2, _b, _c / 2, _d);
    }
    return BackIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
  public static float BounceOut (float _t, float _b, float _c, float _d) {
    // Four parabolic arcs with breakpoints at 1/2.75, 2/2.75 and 2.5/2.75 of the duration. The
    // first arc rises from 0 to 1. Each later arc dips to 0.75, 0.9375 and 0.984375 of c at its
    // centre, then returns to 1 (7.5625 = 2.75²).
    if ((_t /= _d) < (1 / 2.75f)) {
      return _c * (7.5625f * _t * _t) + _b;
    } else if (_t < (2 / 2.75f)) {
      return _c * (7.5625f * (_t -= (1.5f / 2.75f)) * _t + .75f) + _b;
    } else if (_t < (2.5f / 2.75f)) {
      return _c * (7.5625f * (_t -= (2.25f / 2.75f)) * _t + .9375f) + _b;
    } else {
      return _c * (7.5625f * (_t -= (2.625f / 2.75f)) * _t + .984375f) + _b;
    }
  }
  public static float BounceIn (float _t, float _b, float _c, float _d) {
    // Time-reversed BounceOut: it evaluates BounceOut at d − t and subtracts the result from c, so
    // the bounces happen at the start.
    return _c - BounceOut(_d - _t, 0, _c, _d) + _b;
  }
  public static float BounceInOut (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      // Each half uses the full change c at double speed and scales it by 0.5. The second half
      // adds c/2 so it starts where the first half ended.
      return BounceIn(_t * 2, 0, _c, _d) * .5f + _b;
    }
    return BounceOut(_t * 2 - _d, 0, _c, _d) * .5f + _c * .5f + _b;
  }
  public static float BounceOutIn (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      return BounceOut(_t * 2, _b, _c / 2, _d);
    }
    return BounceIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
  public static float ElasticOut (float _t, float _b, float _c, float _d) {
    // The period p is 0.3 of the duration, and s = p/4 shifts the sine to start at its trough. The
    // oscillation decays around b + c with amplitude c·2^(−10t). t = 0 gives b, because sin(−π/2)
    // = −1 cancels the + c, and t = d returns b + c exactly.
    float p = _d * .3f;
    if ((_t = _t / _d) == 1) {
      return _b + _c;
    }
    float s = p / 4;
    return (_c * Mathf.Pow(2, -10 * _t) * Mathf.Sin((_t * _d - s) * (2 * Mathf.PI) / p) + _c + _b);
  }
  public static float ElasticIn (float _t, float _b, float _c, float _d) {
    float p = _d * .3f;
    // Mirror of ElasticOut: the amplitude grows as 2^(10(t/d − 1)), so the oscillation around b
    // increases until t = d, which returns b + c exactly.
    float a = _c * 1;
    if ((_t = _t / _d) == 1) {
      return _b + _c;
    }
    float s = p / 4;
    return -(a * Mathf.Pow(2, 10 * (_t -= 1)) * Mathf.Sin((_t * _d - s) * (2 * Mathf.PI) / p)) + _b;
  }
  public static float ElasticInOut (float _t, float _b, float _c, float _d) {
    // The period is 0.45 of the duration. t is measured in half-durations, so 2 marks the end,
    // which returns b + c exactly.
    float p = _d * (.3f * 1.5f);
    if ((_t = _t / (_d / 2)) == 2) {
      return _b + _c;
    }
    float s = p / 4;
    if (_t < 1) {
      return -.5f * (_c * Mathf.Pow(2, 10 * (_t -= 1)) * Mathf.Sin((_t * _d - s) * (2 * Mathf.PI) / p)) + _b;
    }
    return _c * Mathf.Pow(2, -10 * (_t -= 1)) * Mathf.Sin((_t * _d - s) * (2 * Mathf.PI) / p) * .5f + _c + _b;
  }
  public static float ElasticOutIn (float _t, float _b, float _c, float _d) {
    if (_t < _d / 2) {
      return ElasticOut(_t * 2, _b, _c / 2, _d);
    }
    return ElasticIn((_t * 2) - _d, _b + _c / 2, _c / 2, _d);
  }
}
