/*
 * Three-float vector stored as a FlatBuffers table, which FBMapObjectInfo references for position
 * and rotation. Readers look up x, y and z by vtable slot, and writers add them between StartVec3
 * and EndVec3 or in one CreateVec3 call.
 */
using FlatBuffers;

public sealed class Vec3 : Table
{
    public static Vec3 GetRootAsVec3(ByteBuffer _bb)
    {
        return GetRootAsVec3(_bb, new Vec3());
    }

    public static Vec3 GetRootAsVec3(ByteBuffer _bb, Vec3 obj)
    {
        return obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb);
    }

    public Vec3 __init(int _i, ByteBuffer _bb)
    {
        bb_pos = _i;
        bb = _bb;
        return this;
    }

    public float X
    {
        get
        {
            // A missing component reads as 0; x is slot 0 at vtable offset 4, y is offset 6 and z
            // is offset 8.
            int o = __offset(4);
            return o != 0 ? bb.GetFloat(o + bb_pos) : 0f;
        }
    }

    public float Y
    {
        get
        {
            int o = __offset(6);
            return o != 0 ? bb.GetFloat(o + bb_pos) : 0f;
        }
    }

    public float Z
    {
        get
        {
            int o = __offset(8);
            return o != 0 ? bb.GetFloat(o + bb_pos) : 0f;
        }
    }

    public static Offset<Vec3> CreateVec3(FlatBufferBuilder builder, float x = 0, float y = 0, float z = 0)
    {
        // No other object may be open on the builder when this is called.
        builder.StartObject(3);
        AddZ(builder, z);
        AddY(builder, y);
        AddX(builder, x);
        return EndVec3(builder);
    }

    public static void StartVec3(FlatBufferBuilder builder)
    {
        builder.StartObject(3);
    }

    public static void AddX(FlatBufferBuilder builder, float x)
    {
        // A component equal to the default 0.0 is not written, so (0, 5, 0) stores only y and
        // still reads back the same, because absent fields give 0.
        builder.AddFloat(0, x, 0.0);
    }

    public static void AddY(FlatBufferBuilder builder, float y)
    {
        builder.AddFloat(1, y, 0.0);
    }

    public static void AddZ(FlatBufferBuilder builder, float z)
    {
        builder.AddFloat(2, z, 0.0);
    }

    public static Offset<Vec3> EndVec3(FlatBufferBuilder builder)
    {
        int o = builder.EndObject();
        return new Offset<Vec3>(o);
    }
}
