/*
 * Checks the Almeto.Extensions enumerable helpers against one fixed run of ten integers. One test
 * checks the answers and the other checks the exceptions raised for empty or out-of-range input.
 */
using System;
using System.Collections;
using System.Linq;
using Almeto.Extensions;
using Xunit;

public class AlmetoExtensionsTests
{
    [Fact]
    public void AnswersEnumerableQueries()
    {
        // Ten values from 2 to 11: their mean is 65 / 10 = 6.5, index 0 holds 2 and the last
        // element is 11.
        var numbers = new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

        Assert.Equal(6.5m, numbers.Mean(n => (decimal)n));
        Assert.Equal(6.5, numbers.Mean(n => (double)n));
        Assert.Equal(24m, new[] { 2, 3, 4 }.Multiply());
        // An empty product is expected to be 1, the neutral value of multiplication.
        Assert.Equal(1m, new int[0].Multiply());
        Assert.Equal(2, Almeto.Extensions.IEnumerableExtensions.ElementAt(numbers, 0));
        Assert.Equal(11, numbers.ElementAtOrLast(50));
        Assert.Null(((IEnumerable)numbers).ElementAtOrDefault(-1));
        Assert.Null(((IEnumerable)numbers).ElementAtOrDefault(10));
        // Every third element starting at index 1 is expected: indices 1, 4 and 7 hold 3, 6 and 9.
        Assert.Equal(new[] { 3, 6, 9 }, numbers.Amostrate(3, 1));
        Assert.Equal(5, numbers.OnlyOneOrDefault(n => n == 5));
        // Six values (6 to 11) match, so the result is the default 0 rather than an exception.
        Assert.Equal(0, numbers.OnlyOneOrDefault(n => n > 5));
        Assert.Equal(3, numbers.IndexOfElement(5));
        Assert.Equal(-1, ((IEnumerable)numbers).IndexOfElement((object)12));
        Assert.True(new int[0].IsEmpty());
    }

    [Fact]
    public void QueriesFailOnMissingData()
    {
        Assert.Throws<DivideByZeroException>(() => new int[0].Mean(n => (decimal)n));
        Assert.Throws<IndexOutOfRangeException>(() => Almeto.Extensions.IEnumerableExtensions.ElementAt(new[] { 1 }, 1));
        Assert.Throws<DivideByZeroException>(() => new[] { 1 }.Amostrate(0).ToList());
    }
}
