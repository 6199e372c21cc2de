/// <summary>
/// Values are explicit and not contiguous. No member is 0, so default matches none of them.
/// </summary>
public enum COORDINATE_SYSTEM
{
    normal = 1,
    toUnit5 = 11,
    toNormal = 12,
}
