// Stand-in for DOTween's TweenerCore and its getter/setter delegates: a tweener that reads a
// value through a getter when it starts and writes the in-between values through a setter.
using System;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        public T2 startValue;
        public T2 endValue;
        public TPlugOptions plugOptions;

        // How this kind of tween reads its start and makes its value at a fraction.
        private readonly Func<TweenerCore<T1, T2, TPlugOptions>, T2> readStart;
        private readonly Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> evaluate;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            Func<TweenerCore<T1, T2, TPlugOptions>, T2> readStart,
            Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> evaluate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.readStart = readStart;
            this.evaluate = evaluate;
            DOTween.Add(this);
        }

        internal override void Begin()
        {
            startValue = readStart(this);
        }

        internal override void Apply(float fraction)
        {
            setter(evaluate(this, fraction));
        }
    }
}
