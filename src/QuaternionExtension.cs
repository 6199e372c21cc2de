/*
 * Reduces rotations to quarter-turn indices about the y axis, rounds Euler angles, encodes
 * rotations as compact strings and converts between the systems named by COORDINATE_SYSTEM.
 * Direction indices 0 to 3 correspond to y angles of 0, 90, 180 and 270 degrees.
 */
using UnityEngine;

public static class QuaternionExtension
{
    public static int ToDirIndex(this Quaternion r)
    {
        // The y angle is rounded, shifted by 720 so it stays non-negative, taken mod 360, divided
        // into quarters, rounded, and taken mod 4. For example, y 200 gives 2.22, which rounds to
        // 2. Y 350 gives 3.89, which rounds to 4 and wraps to 0.
        return Mathf.RoundToInt((Mathf.RoundToInt(r.eulerAngles.y) + 720) % 360 / 90f) % 4;
    }

    public static int ToDirIndex(this Quaternion r, Quaternion towards)
    {
        // This compares the raw x and z quaternion components of the two rotations. When x
        // matches, z decides between 0 and 2; when z matches, x decides between 1 and 3; otherwise
        // the result is -1.
        if (r.x == towards.x)
        {
            return (r.z > towards.z ? 0 : 2);
        }
        else if (r.z == towards.z)
        {
            return (r.x > towards.x ? 1 : 3);
        }

        return -1;
    }

    public static int To90Y(this Quaternion r)
    {
        // Returns the rounded y angle wrapped into 0 to 359, without snapping it to a multiple of
        // 90.
        return (Mathf.RoundToInt(r.eulerAngles.y) + 720) % 360;
    }

    public static Quaternion To90(this Quaternion r)
    {
        // Uses the same quarter snapping as ToDirIndex, times 90, and drops x and z.
        return Quaternion.Euler(0, Mathf.RoundToInt((Mathf.RoundToInt(r.eulerAngles.y) + 720) % 360 / 90f) % 4 * 90, 0);
    }

    public static Quaternion ToRound(this Quaternion r)
    {
        return Quaternion.Euler(Mathf.RoundToInt(r.eulerAngles.x), Mathf.RoundToInt(r.eulerAngles.y), Mathf.RoundToInt(r.eulerAngles.z));
    }

    public static string ToStringCodeCompact(this Quaternion r)
    {
        string s = r.eulerAngles.ToPositive().ToStringCodeCompact();
        // Pure y quarter turns are replaced with short codes: ',,' becomes empty, ',90,' or
        // ',90.00001,' becomes "1", 180 becomes "2" and 270 becomes "3". These are the codes that
        // stringExtension's ToVector3 and ToQuaternion read back.
        if (s == ",,")
        {
            s = string.Empty;
        }
        else if (s == ",90," || s == ",90.00001,")
        {
            s = "1";
        }
        else if (s == ",180,")
        {
            s = "2";
        }
        else if (s == ",270,")
        {
            s = "3";
        }
        return s;
    }

    public static Quaternion ToQuaternion(this Quaternion r, COORDINATE_SYSTEM type)
    {
        switch (type)
        {
            // toUnit5 negates x and adds 180 to y, while toNormal negates x and subtracts 180, so
            // on y the two cancel. normal and any other value return r unchanged.
            case COORDINATE_SYSTEM.toUnit5:
                return Quaternion.Euler(-r.eulerAngles.x, r.eulerAngles.y + 180, r.eulerAngles.z);
            case COORDINATE_SYSTEM.toNormal:
                return Quaternion.Euler(-r.eulerAngles.x, r.eulerAngles.y - 180, r.eulerAngles.z);
            case COORDINATE_SYSTEM.normal:
            default:
                return r;
        }
    }
}
