/*
 * Checks SimpleJSON's parser, node tags and writers: text parses into tagged nodes that write back
 * as JSON, and a JSONNull node stays null whatever is assigned to it.
 */
using System;
using System.IO;
using SimpleJSON;
using Xunit;

/// <summary>SimpleJSON turns any JSON text into a node tree.</summary>
public class SimpleJsonTests
{
    [Fact]
    public void ParseReturnsATreeThatWritesBackTheSameJson()
    {
        var text = "{\"a\":[1,2.5,-300,true,false,null,\"x\\\"\\u00e9\\n\"],\"b\":{\"c\":{}},\"d\":[]}";
        var root = JSON.Parse(text);
        Assert.Equal(JSONNodeType.Object, root.Tag);
        Assert.Equal("{\"a\":[1,2.5,-300,true,false,null,\"x\\\"\u00e9\\n\"],\"b\":{\"c\":{}},\"d\":[]}", root.ToString());
        var a = (JSONArray)((SimpleJSON.JSONObject)root)["a"];
        Assert.Equal(new[] { JSONNodeType.Number, JSONNodeType.Number, JSONNodeType.Number, JSONNodeType.Boolean, JSONNodeType.Boolean, JSONNodeType.NullValue, JSONNodeType.String },
            new[] { a[0].Tag, a[1].Tag, a[2].Tag, a[3].Tag, a[4].Tag, a[5].Tag, a[6].Tag });
        Assert.Equal("2.5", a[1].Value);
        Assert.True(a[3].AsBool);
        Assert.False(a[4].AsBool);
        Assert.Equal("x\"\u00e9\n", a[6].Value);
        // Malformed input must throw exactly System.Exception, since Assert.Throws does not accept
        // a subclass.
        Assert.Throws<Exception>(() => JSON.Parse("{\"a\":}"));
    }

    [Fact]
    public void NullReadsNullWhateverIsWrittenAndSerializesAsItsTag()
    {
        var node = JSON.Parse(" null ");
        Assert.IsType<JSONNull>(node);
        Assert.True(node.IsNull);
        // The Value setter leaves the null node unchanged, so it still reads "null" and AsBool
        // stays false.
        node.Value = "something";
        Assert.Equal("null", node.Value);
        Assert.False(node.AsBool);
        Assert.Equal(new JSONNull(), node);
        Assert.Equal("null", node.ToString());
        var stream = new MemoryStream();
        node.Serialize(new BinaryWriter(stream));
        // Binary serialization of null writes just the single tag byte.
        Assert.Equal(new byte[] { (byte)JSONNodeType.NullValue }, stream.ToArray());
    }
}
