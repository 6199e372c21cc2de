// Stand-in for DOTween's plugin options: what each kind of tween keeps besides its values.
namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct VectorOptions
    {
        // Which axis a one-axis move changes (0 x, 1 y, 2 z).
        public int axis;
    }

    public struct QuaternionOptions
    {
    }

    public struct ShakeOptions
    {
        // Offsets from the start position, one per shake, the last one 0.
        public UnityEngine.Vector3[] offsets;
    }
}
