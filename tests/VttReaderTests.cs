/*
 * Checks cmSegReader.Read by writing text to a temporary file and inspecting the returned segment
 * tree, or the null it gives for malformed text or an unreachable path.
 */
using System.IO;
using cm;
using Xunit;

public class VttReaderTests
{
    static cmSegObject ReadText(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return cmSegReader.Read(path);
    }

    [Fact]
    public void ReadsNestedSegmentsQuotedStringsAndNumbers()
    {
        cmSegObject root = ReadText("(video_image \"my clip.png\")\n(point 7 (p 0 1.5 -2) (p 1 3 4))\n");
        // The unnamed root holds each top-level segment as a child, in file order.
        Assert.Null(root.Name);
        Assert.Equal(2, root.Child.Count);
        Assert.Equal("video_image", root.Child[0].Name);
        Assert.Equal("my clip.png", root.Child[0].GetString(0));
        cmSegObject point = root.Child[1];
        Assert.Equal(7, point.GetInt(0));
        Assert.Equal(new[] { "p", "p" }, point.Child.ConvertAll(c => c.Name));
        // Value indexes count from the first value after the name: in (p 0 1.5 -2), index 1 is
        // 1.5.
        Assert.Equal(1.5f, point.Child[0].GetFloat(1));
        Assert.Equal(-2f, point.Child[0].GetFloat(2));
        Assert.Equal(4f, point.Child[1].GetFloat(2));
    }

    /// <summary>
    /// The cases are an unclosed paren, an extra close paren, a token outside any segment and an
    /// unterminated quote.
    /// </summary>
    [Theory]
    [InlineData("(point 0 (p 0 1 2)")]
    [InlineData("(point 0))")]
    [InlineData("stray (point 0)")]
    [InlineData("(video \"clip.avi)")]
    public void NotInTheFormatGivesNull(string text)
    {
        Assert.Null(ReadText(text));
    }

    [Fact]
    public void MissingFileGivesNull()
    {
        Assert.Null(cmSegReader.Read(Path.Combine(Path.GetTempPath(), "no-such-dir", "x.vtt")));
    }
}
