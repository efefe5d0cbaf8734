/*
 * Tests the Almeto.Collections observable lists. These cover a size cap, lookup by a key taken
 * from each item, a recent-file list that moves repeats to the newest place, and a list whose
 * items expire after a time span.
 */
using System;
using System.Threading;
using Almeto.Collections;
using Xunit;

public class CollectionsTests
{
    [Fact]
    public void LimitedCollectionKeepsItsCap()
    {
        // Adding a fourth item under a cap of 3 drops the oldest, "a".
        var list = new LimitedObservableCollection<string>(3) { "a", "b", "c", "d" };
        Assert.Equal(new[] { "b", "c", "d" }, list);

        // Lowering the cap to 2 drops "d", the newest, and keeps b and c.
        list.MaxItemCount = 2;
        Assert.Equal(new[] { "b", "c" }, list);
    }

    [Fact]
    public void CollectionWithIdFindsItemsById()
    {
        var list = new ObservableCollectionWithId<Tuple<string, int>, string>(n => n.Item1)
        {
            Tuple.Create("um", 1),
            Tuple.Create("dois", 2)
        };

        Assert.Equal(2, list["dois"].Item2);
        Assert.Null(list["tres"]);
        // The duplicate id throws, and the count stays at 2.
        Assert.Throws<ArgumentException>(() => list.Add(Tuple.Create("dois", 9)));
        Assert.Equal(2, list.Count);

        list[1] = Tuple.Create("tres", 3);
        Assert.False(list.ContainsItemWithId("dois"));
        Assert.True(list.TryGet("tres", out var item));
        Assert.Equal(3, item.Item2);

        list.RemoveAt(0);
        Assert.False(list.ContainsItemWithId("um"));
    }

    [Fact]
    public void RecentFileListMovesARepeatedPathToTheNewestPlace()
    {
        var recent = new RecentFileList { MaxItemCount = 3 };
        recent.Add("a.alo");
        recent.Add("b.alo");
        recent.Add("c.alo");
        recent.Add("b.alo");

        Assert.Equal(new[] { "a.alo", "c.alo", "b.alo" }, recent);
        recent.Add("d.alo");
        Assert.Equal(new[] { "c.alo", "b.alo", "d.alo" }, recent);
    }

    [Fact]
    public void TimedCollectionExpiresItemsAndClearsThem()
    {
        var items = new TimedObservableCollection<string>(TimeSpan.FromMilliseconds(20));
        items.Add("troca");
        items[0] = new TimedItem<string>("fica", true);
        items.Add("some");
        var fechado = new TimedItem<string>("fechado", true);
        items.Add(fechado);
        fechado.Close();

        var deadline = DateTime.UtcNow.AddSeconds(5);
        // Polls for up to five seconds until the 20 ms span has marked the second item as timed.
        // The extra sleep then gives the later item time as well.
        while (!items[1].Timed && DateTime.UtcNow < deadline)
            Thread.Sleep(10);
        Thread.Sleep(50);

        // Only "fica" should remain: the replaced "troca" is gone, and "some" and the closed
        // "fechado" are cleared.
        items.ClearTimeds();
        Assert.Single(items);
        Assert.Equal("fica", items[0].Content);
    }
}
