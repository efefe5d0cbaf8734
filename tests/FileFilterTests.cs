using System;
using UIInteractionService.Interfaces;
using Xunit;

public class FileFilterTests
{
    [Fact]
    public void AcceptsOnlyItsExtensions()
    {
        var filter = FileFilter.Create("Capturas", ".alo", ".bin");
        Assert.Equal("Capturas", filter.Description);
        Assert.True(filter.Valid("/tmp/captura.alo"));
        Assert.True(filter.Valid("dados.bin"));
        Assert.False(filter.Valid("captura.ALO"));
        Assert.False(filter.Valid("captura"));

        Assert.True(new FileFilter(".txt", "Texto").Valid("a.txt"));
        Assert.Throws<ArgumentNullException>(() => new FileFilter((string[])null, "x"));
    }
}
