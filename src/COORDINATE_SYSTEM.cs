/// <summary>
/// Values are explicit and not contiguous. None is 0, so default matches no member.
/// </summary>
public enum COORDINATE_SYSTEM
{
    normal = 1,
    toUnit5 = 11,
    toNormal = 12,
}
