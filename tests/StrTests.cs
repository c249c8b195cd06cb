/*
 * Tests Str's substring and search helpers on an HTML sample whose two paragraphs differ in tag
 * case, showing that matching ignores case unless a comparison says otherwise and that misses give
 * an empty string or -1.
 */
using System;
using Xunit;

public class StrTests
{
    const string Html = "<p>one</p><P>Two</P>";

    [Fact]
    public void CuttingAndSearching()
    {
        int pos = 0;
        // Occurrence 1 skips the first paragraph; pos ends at 10, where the second one starts.
        Assert.Equal("<P>Two</P>", Str.getSubstring(Html, "<p>", "</p>", 1, ref pos));
        Assert.Equal(10, pos);
        Assert.Equal("one", Str.getInnerString(Html, "<p>", "</p>", 0));
        // The match is the tag pair whose content contains two, returned with its tags.
        Assert.Equal("<P>Two</P>", Str.getOuterString(Html, "<p>", "</p>", "two", 0));
        string found = null;
        // ONE matches one at 3, before </p> at 6, and found holds the spelling as listed.
        Assert.Equal(3, Str.IndexOfAny(Html, new[] { "</p>", "ONE" }, 0, ref found));
        Assert.Equal("ONE", found);
        // Searching back from the end, </p> at 16 comes after two at 13.
        Assert.Equal(16, Str.LastIndexOfAny(Html, new[] { "</p>", "two" }, Html.Length - 1));
    }

    [Fact]
    public void MissingPartsGiveEmptyOrMinusOne()
    {
        int pos = 0;
        Assert.Equal("", Str.getSubstring(Html, "<p>", "<br>", 0, ref pos));
        Assert.Equal(-1, pos);
        Assert.Equal("", Str.getSubstring(Html, "<b>", "</p>", 0));
        Assert.Equal("", Str.getInnerString("<p></p>", "<p>", "</p>", 0));
        Assert.Equal("", Str.getOuterString(Html, "<b>", "</p>", "one", 0));
        string found = "kept";
        // On a miss found keeps its old value.
        Assert.Equal(-1, Str.IndexOfAny(Html, new[] { "<b>" }, 0, ref found));
        Assert.Equal("kept", found);
        // An ordinal comparison makes ONE miss one.
        Assert.Equal(-1, Str.IndexOfAny(Html, new[] { "ONE" }, 0, StringComparison.Ordinal));
        // Searching back from 12 cannot find two, which starts at 13.
        Assert.Equal(-1, Str.LastIndexOfAny(Html, new[] { "two" }, 12));
    }

    [Fact]
    public void IndexOfAnyPrefersTheEarliestThenTheFirstListed()
    {
        string found = null;
        // ab and a both start at 0; ab is listed first, so it wins.
        Assert.Equal(0, Str.IndexOfAny("abc", new[] { "bc", "ab", "a" }, 0, ref found));
        Assert.Equal("ab", found);
    }
}
