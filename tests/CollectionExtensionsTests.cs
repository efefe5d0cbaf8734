/*
 * Exercises the CollectionExtensions helpers: in-place list changes, enumerable queries with their
 * null and empty cases, bit reads from a BitArray, and a nearest-element search on lists sorted
 * either way. Each test builds its own data, so none depends on another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CollectionExtensions;
using Xunit;

public class CollectionExtensionsTests
{
    [Fact]
    public void AddsAndRemovesManyItems()
    {
        var list = new List<int>();
        list.AddMany(1, 2, 3, 2);
        // AddMany kept both 2s, so duplicates are allowed, and AddWhere appends only the even
        // items, 4 and 6.
        list.AddWhere(new[] { 4, 5, 6 }, n => n % 2 == 0);
        Assert.Equal(new[] { 1, 2, 3, 2, 4, 6 }, list);

        // Only the first 2 is removed, and the absent 9 is ignored without error.
        list.RemoveMany(new[] { 2, 9 });
        Assert.Equal(new[] { 1, 3, 2, 4, 6 }, list);

        list.RemoveWhere(n => n > 3);
        Assert.Equal(new[] { 1, 3, 2 }, list);

        list.RemoveAll();
        Assert.Empty(list);
    }

    [Fact]
    public void AnswersEnumerableQueries()
    {
        IEnumerable<int> numbers = new[] { 10, 20, 30, 40, 50, 60, 70 };

        Assert.Equal(7, ((IEnumerable)numbers).Length());
        Assert.Equal(0, CollectionExtensions.IEnumerableExtensions.Length(null));
        Assert.True(new int[0].IsEmpty());
        Assert.False(numbers.IsEmpty());
        Assert.Equal(30, numbers.OnlyOneOrDefault(n => n == 30));
        Assert.Equal(0, numbers.OnlyOneOrDefault(n => n > 30));
        Assert.Equal(40m, numbers.Mean(n => (decimal)n));
        Assert.Equal(2, numbers.IndexOfElement(30));
        Assert.Equal(-1, numbers.IndexOfElement(35));
        Assert.True(((IEnumerable)numbers).Contains((object)70));
        var withNull = new[] { null, "a", "b" };
        Assert.Equal(2, withNull.IndexOfElement("b"));
        Assert.Equal(-1, withNull.IndexOfElement("c"));
        Assert.Equal(1, ((IEnumerable)withNull).IndexOfElement((object)"a"));
        Assert.False(((IEnumerable)withNull).Contains((object)"c"));
        Assert.Equal(10, CollectionExtensions.IEnumerableExtensions.ElementAt(numbers, 0));
        Assert.Equal(70, numbers.ElementAtOrLast(100));
        // An empty source has no last element, so the result is null.
        Assert.Null(new int[0].ElementAtOrLast(2));
        Assert.Null(((IEnumerable)numbers).ElementAtOrDefault(7));
        // Every third element from index 1: indices 1 and 4 give 20 and 50, and index 7 is past
        // the seven items.
        Assert.Equal(new[] { 20, 50 }, numbers.Amostrate(3, 1));
        Assert.Equal(new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90 }, numbers.Concat(80, 90));
    }

    [Fact]
    public void QueriesFailOnMissingData()
    {
        Assert.Throws<IndexOutOfRangeException>(() => CollectionExtensions.IEnumerableExtensions.ElementAt(new[] { 1 }, 1));
        Assert.Throws<DivideByZeroException>(() => new int[0].Mean(n => (decimal)n));
        // The double mean of nothing is NaN, while the decimal mean throws.
        Assert.True(double.IsNaN(new int[0].Mean(n => (double)n)));
    }

    [Fact]
    public void ReadsBytesAndUIntsOfABitArray()
    {
        var bits = new BitArray(40);
        bits[8] = true;
        bits[10] = true;
        // Bits 8 and 10 are set and read as a byte starting at bit 8. That bit is the lowest, so
        // the byte is 1 + 4 = 5.
        Assert.Equal(5, bits.GetByte(8));
        Assert.Equal(0, bits.GetByte(36) & 0xF0);

        bits = new BitArray(32);
        bits[9] = true;
        bits[31] = true;
        // Bit 9 gives 0x200 and bit 31 gives 0x80000000, so bit 0 is the least significant bit of
        // the uint.
        Assert.Equal(0x80000200u, bits.GetUInt(0));
    }

    [Fact]
    public void FindsTheNearestElementInAscendingAndInvertedLists()
    {
        var ascending = new List<int> { 1, 3, 5, 7, 9 };
        // 4 lies between 3 and 5, and index 1 is expected, so the lower neighbour is picked here.
        Assert.Equal(1, ascending.IndexOfNearestElement(4, n => (IComparable)n));
        Assert.Equal(2, ascending.IndexOfNearestElement(5, n => (IComparable<int>)n, false));
        Assert.Equal(4, ascending.IndexOfNearestElement(9, n => (IComparable)n));
        Assert.Equal(4, ascending.IndexOfNearestElement(12, n => (IComparable<int>)n, false));

        var inverted = new List<int> { 9, 7, 5, 3, 1 };
        Assert.Equal(2, inverted.IndexOfNearestElement(5, n => (IComparable<int>)n, true));
        // In the descending list 6 lies between 7 and 5, and index 1, holding 7, is expected.
        Assert.Equal(1, inverted.IndexOfNearestElement(6, n => (IComparable<int>)n, true));
        Assert.Equal(4, inverted.IndexOfNearestElement(1, n => (IComparable<int>)n, true));
        // An empty list gives 0 rather than -1.
        Assert.Equal(0, new List<int>().IndexOfNearestElement(6, n => (IComparable<int>)n, true));
    }
}
