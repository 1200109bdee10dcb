/*
 * Exercises the JSON tree from the Umeng namespace: parsing and printing, editing through
 * indexers, Add and Remove, the placeholder returned by reads that miss, the FormatException
 * thrown on bad text, and the binary form written by Serialize.
 */
using System;
using System.IO;
using Umeng;
using Xunit;

public class JsonTests
{
    const string Text = "{ \"name\": \"Fancy \\\"Mob\\\"\\n\\u00e9\\/\", \"level\": 3, \"ratio\": -1.5e2, \"on\": true, \"off\": false,"
        + " \"none\": null, \"list\": [1, [2, {\"deep\": \"x\"}], []], \"empty\": {} }";

    [Fact]
    public void Parse_reads_a_tree_that_is_read_changed_and_printed_back()
    {
        JSONNode tree = JSON.Parse(Text);
        Assert.True(tree.IsObject);
        Assert.Equal(8, tree.Count);
        Assert.Equal("\"Fancy \\\"Mob\\\"\\n\u00e9/\"", tree["name"].ToString());
        // -1.5e2 is read as the number -150 and printed without an exponent.
        Assert.Equal("-150", tree["ratio"].ToString());
        Assert.Equal(JSONNodeType.Boolean, tree["off"].Tag);
        Assert.IsType<JSONNull>(tree["none"]);
        Assert.Equal("\"x\"", tree["list"][1][1]["deep"].ToString());
        Assert.Equal(0, tree["empty"].Count);

        string compact = tree.ToString();
        Assert.Equal(compact, JSON.Parse(compact).ToString());
        Assert.Equal(compact, JSON.Parse(tree.ToString("  ", "")).ToString());

        tree["level"] = new JSONNumber(4);
        // A null key on an array appends, so the list ends in "y".
        tree["list"].Add(null, new JSONString("y"));
        // Remove by index returns the node it took out, here the leading 1.
        Assert.Equal("1", tree["list"].Remove(0).ToString());
        Assert.NotNull(tree.Remove("none"));
        Assert.Equal(7, tree.Count);
        Assert.Equal("[ [ 2, {\"deep\":\"x\"} ], [  ], \"y\" ]", tree["list"].ToString());
        Assert.Contains("\"level\":4", tree.ToString());
    }

    [Fact]
    public void Out_of_range_reads_give_a_placeholder_in_an_array_and_null_in_an_object()
    {
        var tree = JSON.Parse("{\"a\": [1]}");
        Assert.Equal(JSONNodeType.None, tree["a"][5].Tag);
        Assert.Equal(JSONNodeType.None, tree["a"][-1].Tag);
        Assert.Equal(JSONNodeType.None, tree["missing"].Tag);
        Assert.Null(tree[1]);
        Assert.Null(tree.Remove("missing"));
        Assert.Null(tree["a"].Remove(3));
    }

    [Fact]
    public void Null_is_stored_as_JSONNull()
    {
        var array = new JSONArray();
        // Index 0 on an empty array appends, which is why two nulls print.
        array[0] = null;
        array.Add(null, null);
        var obj = new JSONObject();
        obj["k"] = null;
        Assert.IsType<JSONNull>(array[1]);
        Assert.IsType<JSONNull>(obj["k"]);
        Assert.Equal("[ null, null ]", array.ToString());
    }

    [Fact]
    public void An_empty_key_is_kept_when_parsed_or_set_but_Add_gives_it_a_name_of_its_own()
    {
        var obj = JSON.Parse("{\"\": 1}");
        Assert.Equal("{\"\":1}", obj.ToString());
        // The count rises to 2 while obj[""] still reads 1, so Add stored the new node under
        // another key.
        obj.Add("", new JSONNumber(2));
        Assert.Equal(2, obj.Count);
        Assert.Equal("1", obj[""].ToString());
    }

    [Fact]
    public void A_node_assigned_into_a_placeholder_is_added_to_its_parent()
    {
        var tree = JSON.Parse("{\"list\": []}");
        tree["a"]["b"] = new JSONBool(true);
        var placeholder = tree["c"];
        placeholder[0] = new JSONNumber(1);
        // Both writes through one placeholder are kept: the output shows [ 1, 2 ], not a replaced
        // 1.
        placeholder[0] = new JSONNumber(2);
        // Index 3 past the end of an empty list still only appends, so the new object lands at
        // position 0.
        tree["list"][3]["k"] = new JSONString("v");
        Assert.Equal("{\"list\":[ {\"k\":\"v\"} ], \"a\":{\"b\":true}, \"c\":[ 1, 2 ]}", tree.ToString());
    }

    [Theory]
    [InlineData("")]
    [InlineData("{\"a\": 1,}")]
    [InlineData("{\"a\" 1}")]
    [InlineData("{a: 1}")]
    [InlineData("[1 2]")]
    [InlineData("[1] 2")]
    [InlineData("01")]
    [InlineData("-")]
    [InlineData("tru")]
    [InlineData("\"open")]
    [InlineData("\"bad \\x escape\"")]
    [InlineData("\"\\u12G4\"")]
    [InlineData("\"line\nbreak\"")]
    public void Text_that_is_not_JSON_throws(string text)
    {
        // Each case is a different kind of error, such as a trailing comma, a missing colon, a
        // leading zero, a lone minus, trailing data or a raw newline inside a string.
        Assert.Throws<FormatException>(() => JSON.Parse(text));
    }

    [Fact]
    public void Serialize_writes_every_node_with_its_tag()
    {
        var stream = new MemoryStream();
        JSON.Parse("{\"a\": [1.5, \"s\", true, null]}").Serialize(new BinaryWriter(stream));
        stream.Position = 0;
        var reader = new BinaryReader(stream);
        // Each node is written as a tag byte and its payload: the object gives its entry count and
        // each key, the array its count, then come a double, a string and a bool, and the null
        // writes only its tag, so the stream ends there.
        Assert.Equal(2, reader.ReadByte());
        Assert.Equal(1, reader.ReadInt32());
        Assert.Equal("a", reader.ReadString());
        Assert.Equal(1, reader.ReadByte());
        Assert.Equal(4, reader.ReadInt32());
        Assert.Equal(4, reader.ReadByte());
        Assert.Equal(1.5, reader.ReadDouble());
        Assert.Equal(3, reader.ReadByte());
        Assert.Equal("s", reader.ReadString());
        Assert.Equal(5, reader.ReadByte());
        Assert.True(reader.ReadBoolean());
        Assert.Equal(6, reader.ReadByte());
        Assert.Equal(stream.Length, stream.Position);
    }
}
