/*
 * Reads and writes one map object record in a FlatBuffers buffer: a type, a prefab name, position
 * and rotation as nested Vec3 tables, and an extra data string. A reader is positioned with __init
 * or GetRoot and looks up each field through the table's vtable, falling back to a default when
 * the field was not stored. A writer creates the strings and Vec3 tables first, then opens the
 * object, adds fields by slot and closes it to get its offset.
 */
using FlatBuffers;

public sealed class FBMapObjectInfo : Table
{
    public static FBMapObjectInfo GetRootAsFBMapObjectInfo(ByteBuffer _bb)
    {
        return GetRootAsFBMapObjectInfo(_bb, new FBMapObjectInfo());
    }

    public static FBMapObjectInfo GetRootAsFBMapObjectInfo(ByteBuffer _bb, FBMapObjectInfo obj)
    {
        // The int at the buffer's current position is the relative offset of the root table, so
        // the table starts at that position plus the stored value.
        return obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb);
    }

    public FBMapObjectInfo __init(int _i, ByteBuffer _bb)
    {
        bb_pos = _i;
        bb = _bb;
        return this;
    }

    public MapObjectType Type
    {
        get
        {
            // Slot n sits at vtable offset 4 + 2n: type is 4, prefab name 6, and so on up to 12
            // for extra. A result of 0 means the field is absent.
            int o = __offset(4);
            return o != 0 ? (MapObjectType)bb.GetSbyte(o + bb_pos) : MapObjectType.None;
        }
    }

    public string PrefabName
    {
        get
        {
            int o = __offset(6);
            return o != 0 ? __string(o + bb_pos) : null;
        }
    }

    public Vec3 Pos
    {
        // Allocates a new Vec3 on each read, which GetPos with a reused object avoids; the result
        // is null when no position was stored.
        get { return GetPos(new Vec3()); }
    }

    public Vec3 GetPos(Vec3 obj)
    {
        int o = __offset(8);
        return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null;
    }

    public Vec3 Rot
    {
        get { return GetRot(new Vec3()); }
    }

    public Vec3 GetRot(Vec3 obj)
    {
        int o = __offset(10);
        return o != 0 ? obj.__init(__indirect(o + bb_pos), bb) : null;
    }

    public string Extra
    {
        get
        {
            int o = __offset(12);
            return o != 0 ? __string(o + bb_pos) : null;
        }
    }

    public static Offset<FBMapObjectInfo> CreateFBMapObjectInfo(FlatBufferBuilder builder,
        MapObjectType type = MapObjectType.None,
        StringOffset prefabName = default(StringOffset),
        Offset<Vec3> pos = default(Offset<Vec3>),
        Offset<Vec3> rot = default(Offset<Vec3>),
        StringOffset extra = default(StringOffset))
    {
        // The strings and Vec3 tables passed in must already be built, since the builder cannot
        // start another object while this one is open.
        builder.StartObject(5);
        AddExtra(builder, extra);
        AddRot(builder, rot);
        AddPos(builder, pos);
        AddPrefabName(builder, prefabName);
        AddType(builder, type);
        return EndFBMapObjectInfo(builder);
    }

    public static void StartFBMapObjectInfo(FlatBufferBuilder builder)
    {
        builder.StartObject(5);
    }

    public static void AddType(FlatBufferBuilder builder, MapObjectType type)
    {
        // A value equal to the default 0 is not written, and an omitted type reads back as
        // MapObjectType.None.
        builder.AddSbyte(0, (sbyte)type, 0);
    }

    public static void AddPrefabName(FlatBufferBuilder builder, StringOffset prefabNameOffset)
    {
        // A default StringOffset has value 0 and is skipped, so PrefabName later reads as null.
        builder.AddOffset(1, prefabNameOffset.Value, 0);
    }

    public static void AddPos(FlatBufferBuilder builder, Offset<Vec3> posOffset)
    {
        builder.AddOffset(2, posOffset.Value, 0);
    }

    public static void AddRot(FlatBufferBuilder builder, Offset<Vec3> rotOffset)
    {
        builder.AddOffset(3, rotOffset.Value, 0);
    }

    public static void AddExtra(FlatBufferBuilder builder, StringOffset extraOffset)
    {
        builder.AddOffset(4, extraOffset.Value, 0);
    }

    public static Offset<FBMapObjectInfo> EndFBMapObjectInfo(FlatBufferBuilder builder)
    {
        int o = builder.EndObject();
        return new Offset<FBMapObjectInfo>(o);
    }
}
