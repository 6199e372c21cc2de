/*
 * Checks that a track table written with the game's FlatBuffers builders reads back field by
 * field, that a buffer finished with another file identifier fails the identifier check yet still
 * reads defaults, and that ConvertUtil's JSON-to-base64 text has no '+', '/' or '=' and decodes
 * back to an equal dictionary. Every test builds its input in memory and touches neither disk nor
 * the player loop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FlatBuffers;
using MiniJSON;
using Xunit;

// Track tables through the game's FlatBuffers classes, and ConvertUtil's web-safe JSON (MiniJSON).
public class FlatBuffersTests
{
    [Fact]
    public void TrackTableBuiltWithCreateFBTrackInfoReadsBackEveryField()
    {
        // 16 bytes is only a starting capacity; the builder grows as strings and tables are added.
        FlatBufferBuilder builder = new FlatBufferBuilder(16);
        Offset<FBMapObjectInfo>[] infos = new Offset<FBMapObjectInfo>[2];
        // Strings and Vec3 offsets are made before the table that points at them, since
        // FlatBuffers cannot start a table while another is being built.
        StringOffset block = builder.CreateString("block_L");
        infos[0] = FBMapObjectInfo.CreateFBMapObjectInfo(builder, MapObjectType.Block, block,
            Vec3.CreateVec3(builder, 1f, 2.5f, -3f), Vec3.CreateVec3(builder, 0f, 90f, 0f));
        StringOffset coin = builder.CreateString("coin");
        StringOffset extra = builder.CreateString("x3 ✓");
        infos[1] = FBMapObjectInfo.CreateFBMapObjectInfo(builder, MapObjectType.Coin, coin,
            Vec3.CreateVec3(builder, 0f, 1f, 8f), default(Offset<Vec3>), extra);
        // The vector keeps the offsets in array order, so GetInfos(0) is the block and GetInfos(1)
        // the coin.
        VectorOffset vector = FBTrackInfo.CreateInfosVector(builder, infos);
        StringOffset id = builder.CreateString("w1_07");
        StringOffset name = builder.CreateString("Long Turns");
        // Finishing through FBTrackInfo writes the identifier that FBTrackInfoBufferHasIdentifier
        // checks.
        FBTrackInfo.FinishFBTrackInfoBuffer(builder,
            FBTrackInfo.CreateFBTrackInfo(builder, 3, id, name, 2, 120, vector));

        ByteBuffer bb = new ByteBuffer(builder.SizedByteArray());
        Assert.True(FBTrackInfo.FBTrackInfoBufferHasIdentifier(bb));
        FBTrackInfo track = FBTrackInfo.GetRootAsFBTrackInfo(bb);
        Assert.Equal(3, track.Level);
        Assert.Equal("w1_07", track.Id);
        Assert.Equal("Long Turns", track.Name);
        Assert.Equal(2, track.StartDirectionIndex);
        Assert.Equal(120, track.Length);
        Assert.Equal(2, track.InfosLength);

        FBMapObjectInfo first = track.GetInfos(0);
        Assert.Equal(MapObjectType.Block, first.Type);
        Assert.Equal("block_L", first.PrefabName);
        Assert.Equal(new[] { 1f, 2.5f, -3f }, new[] { first.Pos.X, first.Pos.Y, first.Pos.Z });
        Assert.Equal(new[] { 0f, 90f, 0f }, new[] { first.Rot.X, first.Rot.Y, first.Rot.Z });
        // No extra string was passed for the block, so Extra reads null.
        Assert.Null(first.Extra);

        FBMapObjectInfo second = track.GetInfos(1);
        Assert.Equal(MapObjectType.Coin, second.Type);
        Assert.Equal("coin", second.PrefabName);
        Assert.Equal(8f, second.Pos.Z);
        Assert.Null(second.Rot);
        Assert.Equal("x3 ✓", second.Extra);
    }

    [Fact]
    public void TrackTableWithOtherIdentifierIsRejectedAndEmptyFieldsReadDefaults()
    {
        FlatBufferBuilder builder = new FlatBufferBuilder(1);
        // The identifier is four characters, as FlatBuffers requires, but differs from
        // FBTrackInfo's own; the table has no fields set.
        builder.Finish(FBTrackInfo.CreateFBTrackInfo(builder).Value, "MOI0");

        ByteBuffer bb = new ByteBuffer(builder.SizedByteArray());
        Assert.False(FBTrackInfo.FBTrackInfoBufferHasIdentifier(bb));
        // Reading still works after the failed check: absent fields give 0 for numbers, null for
        // strings and 0 for the vector length.
        FBTrackInfo track = FBTrackInfo.GetRootAsFBTrackInfo(bb);
        Assert.Equal(0, track.Level);
        Assert.Null(track.Id);
        Assert.Equal(0, track.InfosLength);
    }

    [Fact]
    public void ConvertUtilJsonToBase64IsWebSafeAndRoundTrips()
    {
        Dictionary<string, object> json = new Dictionary<string, object>();
        json["uid"] = "??>~ü";
        // Values are typed as MiniJSON gives them back (long for whole numbers, double for
        // fractions), or the final Equal would fail on type.
        json["score"] = 1234567890123L;
        json["rate"] = 0.75;
        json["ok"] = true;
        json["list"] = new List<object> { 1L, "two", null };

        string encoded = ConvertUtil.JsonToBase64(json);
        // The base64 had '+', '/' and '=' padding: each is swapped for a URL-safe one.
        Assert.Equal(-1, encoded.IndexOfAny(new[] { '+', '/', '=' }));
        // This holds only because the uid's bytes make the raw base64 contain '+' and '/' and need
        // padding.
        Assert.True(encoded.Contains("-") && encoded.Contains("_") && encoded.EndsWith(","));

        // Undoes the swap ('-' to '+', '_' to '/', ',' to '=') to get standard base64 back.
        byte[] bytes = Convert.FromBase64String(encoded.Replace("-", "+").Replace("_", "/").Replace(",", "="));
        Dictionary<string, object> back = Json.Deserialize(Encoding.UTF8.GetString(bytes)) as Dictionary<string, object>;
        Assert.Equal(json, back);
    }
}
