/*
 * Root record of a track buffer tagged with the file identifier MOI1, holding level, id, name,
 * start direction index, length and a vector of FBMapObjectInfo records. A reader checks the
 * identifier, takes the root with GetRootAsFBTrackInfo and walks the records with InfosLength and
 * GetInfos. A writer builds every record first, packs their offsets with CreateInfosVector, builds
 * this table, then calls FinishFBTrackInfoBuffer to write the root offset and identifier.
 */
using FlatBuffers;

public sealed class FBTrackInfo : Table
{
    public static FBTrackInfo GetRootAsFBTrackInfo(ByteBuffer _bb)
    {
        return GetRootAsFBTrackInfo(_bb, new FBTrackInfo());
    }

    public static FBTrackInfo GetRootAsFBTrackInfo(ByteBuffer _bb, FBTrackInfo obj)
    {
        return obj.__init(_bb.GetInt(_bb.Position) + _bb.Position, _bb);
    }

    public static bool FBTrackInfoBufferHasIdentifier(ByteBuffer _bb)
    {
        // Compares the four identifier bytes that follow the root offset with MOI1, as written by
        // FinishFBTrackInfoBuffer.
        return Table.__has_identifier(_bb, "MOI1");
    }

    public FBTrackInfo __init(int _i, ByteBuffer _bb)
    {
        bb_pos = _i;
        bb = _bb;
        return this;
    }

    public int Level
    {
        get
        {
            int o = __offset(4);
            // An absent int reads as 0, and the Add methods skip a 0, so a stored 0 and a missing
            // field read the same.
            return o != 0 ? bb.GetInt(o + bb_pos) : 0;
        }
    }

    public string Id
    {
        get
        {
            int o = __offset(6);
            return o != 0 ? __string(o + bb_pos) : null;
        }
    }

    public string Name
    {
        get
        {
            int o = __offset(8);
            return o != 0 ? __string(o + bb_pos) : null;
        }
    }

    public int StartDirectionIndex
    {
        get
        {
            int o = __offset(10);
            return o != 0 ? bb.GetInt(o + bb_pos) : 0;
        }
    }

    public int Length
    {
        get
        {
            int o = __offset(12);
            return o != 0 ? bb.GetInt(o + bb_pos) : 0;
        }
    }

    public FBMapObjectInfo GetInfos(int j)
    {
        return GetInfos(new FBMapObjectInfo(), j);
    }

    public FBMapObjectInfo GetInfos(FBMapObjectInfo obj, int j)
    {
        int o = __offset(14);
        // Each vector element is a 4-byte offset to a record: element j sits at the vector start
        // plus j × 4, and __indirect follows it. j must be below InfosLength, as no check is made
        // here.
        return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
    }

    public int InfosLength
    {
        get
        {
            int o = __offset(14);
            // Gives 0 both when no vector was stored and when the vector is empty.
            return o != 0 ? __vector_len(o) : 0;
        }
    }

    public static Offset<FBTrackInfo> CreateFBTrackInfo(FlatBufferBuilder builder,
        int level = 0,
        StringOffset id = default(StringOffset),
        StringOffset name = default(StringOffset),
        int startDirectionIndex = 0,
        int length = 0,
        VectorOffset infos = default(VectorOffset))
    {
        // The strings and the infos vector must be built before this call, because the builder
        // allows only one open object at a time.
        builder.StartObject(6);
        AddInfos(builder, infos);
        AddLength(builder, length);
        AddStartDirectionIndex(builder, startDirectionIndex);
        AddName(builder, name);
        AddId(builder, id);
        AddLevel(builder, level);
        return EndFBTrackInfo(builder);
    }

    public static void StartFBTrackInfo(FlatBufferBuilder builder)
    {
        builder.StartObject(6);
    }

    public static void AddLevel(FlatBufferBuilder builder, int level)
    {
        builder.AddInt(0, level, 0);
    }

    public static void AddId(FlatBufferBuilder builder, StringOffset idOffset)
    {
        builder.AddOffset(1, idOffset.Value, 0);
    }

    public static void AddName(FlatBufferBuilder builder, StringOffset nameOffset)
    {
        builder.AddOffset(2, nameOffset.Value, 0);
    }

    public static void AddStartDirectionIndex(FlatBufferBuilder builder, int startDirectionIndex)
    {
        builder.AddInt(3, startDirectionIndex, 0);
    }

    public static void AddLength(FlatBufferBuilder builder, int length)
    {
        builder.AddInt(4, length, 0);
    }

    public static void AddInfos(FlatBufferBuilder builder, VectorOffset infosOffset)
    {
        builder.AddOffset(5, infosOffset.Value, 0);
    }

    public static VectorOffset CreateInfosVector(FlatBufferBuilder builder, Offset<FBMapObjectInfo>[] data)
    {
        builder.StartVector(4, data.Length, 4);
        // The builder writes back to front, so adding the 4-byte offsets from last to first leaves
        // data[0] first in the vector.
        for (int i = data.Length - 1; i >= 0; i--)
        {
            builder.AddOffset(data[i].Value);
        }
        return builder.EndVector();
    }

    public static void StartInfosVector(FlatBufferBuilder builder, int numElems)
    {
        builder.StartVector(4, numElems, 4);
    }

    public static Offset<FBTrackInfo> EndFBTrackInfo(FlatBufferBuilder builder)
    {
        int o = builder.EndObject();
        return new Offset<FBTrackInfo>(o);
    }

    public static void FinishFBTrackInfoBuffer(FlatBufferBuilder builder, Offset<FBTrackInfo> offset)
    {
        // Writes the root table offset and the MOI1 identifier that FBTrackInfoBufferHasIdentifier
        // checks; it closes the buffer, so it comes last.
        builder.Finish(offset.Value, "MOI1");
    }
}
