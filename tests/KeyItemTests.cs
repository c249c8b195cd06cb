/*
 * Checks that KeyItem lists built from id and name pairs or from an enum get the expected ids and
 * names, and that lookups by id or value in a ComboBox or a plain list skip objects that are not
 * KeyItems while still counting them in the index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class KeyItemTests
{
    enum Colour { Red = 1, Green = 2, Blue = 4 }

    [Fact]
    public void ItemsInAComboBoxAndInLists()
    {
        // An odd count drops the trailing id that has no name, leaving two items.
        var fromArray = KeyItem.FromArray(1, "One", 2, "Two", 3);
        Assert.Equal(new[] { "One", "Two" }, fromArray.Select(k => k.Name));

        // The pair after the enum renames Green to Leaf; ids are the enum's numeric values.
        var items = KeyItem.FromEnum(typeof(Colour), null, Colour.Green, "Leaf");
        Assert.Equal(new[] { "1 Red", "2 Leaf", "4 Blue" }, items.Select(k => k.Id + " " + k.Name));
        // Given a list of values, only those are made, in the order listed.
        Assert.Equal(new[] { 4, 1 }, KeyItem.FromEnum(typeof(Colour), new[] { Colour.Blue, Colour.Red }).Select(k => k.Id));

        using (var combo = new ComboBox())
        {
            combo.Items.Add("not a key item");
            combo.Items.AddRange(items.ToArray());
            combo.Items.Add(new KeyItem(9, "Nine", 5));
            Assert.Equal(3, KeyItem.IndexOf(4, combo));
            // An unsigned id finds the same item as an int.
            Assert.Equal(3, KeyItem.IndexOf(4u, combo));
            Assert.Equal(-1, KeyItem.IndexOf(3, combo));
            // IndexOfValue matches the third constructor argument, not the id.
            Assert.Equal(4, KeyItem.IndexOfValue(5, combo));
            Assert.Equal(-1, KeyItem.IndexOfValue(6, combo));
        }

        var objects = new List<object> { "x" }.Concat(items).ToList();
        Assert.Equal(2, KeyItem.IndexOf(2, objects));
        Assert.Equal(1, KeyItem.IndexOf(2u, items));
        Assert.Equal(-1, KeyItem.IndexOf(3, objects));
        Assert.Equal("Blue", KeyItem.FindById(4, items).Name);
        Assert.Equal("Blue", KeyItem.FindById(4u, objects).Name);
        Assert.Null(KeyItem.FindById(3, objects));
    }

    [Fact]
    public void FromArrayRejectsOtherTypes()
    {
        // Ids must be ints: a string id throws InvalidCastException.
        Assert.Throws<InvalidCastException>(() => KeyItem.FromArray("1", "One"));
    }
}
