/// <summary>
/// Sine and cosine read from a table of one turn, interpolated between its entries, for easing
/// curves that run every frame.
/// </summary>
public static class SinLookup
{
    const int SIZE = 4096;
    const float TWO_PI = (float)(System.Math.PI * 2.0);

    // One extra entry at the end, so an index at the last step can still read its next entry.
    static readonly float[] table = BuildTable();

    static float[] BuildTable()
    {
        float[] values = new float[SIZE + 1];
        for (int i = 0; i <= SIZE; ++i)
        {
            values[i] = (float)System.Math.Sin(i * (System.Math.PI * 2.0) / SIZE);
        }
        return values;
    }

    public static float SinWithRadian(float radian)
    {
        // Any angle, negative ones too, is first brought into one turn.
        float turn = radian / TWO_PI;
        turn -= (float)System.Math.Floor(turn);

        float position = turn * SIZE;
        int index = (int)position;
        if (index >= SIZE)
        {
            index = SIZE - 1;
        }
        float t = position - index;
        return table[index] + (table[index + 1] - table[index]) * t;
    }

    /// <summary>
    /// cos(x) = sin(x + π/2).
    /// </summary>
    public static float CosWithRadian(float radian)
    {
        return SinWithRadian(radian + TWO_PI * 0.25f);
    }
}
