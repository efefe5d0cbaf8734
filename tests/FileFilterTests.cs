/*
 * Checks that a named FileFilter accepts paths by extension, case-sensitively, and rejects a name
 * with no extension.
 */
using UIInteractionService.Interfaces;
using Xunit;

public class FileFilterTests
{
    [Fact]
    public void AcceptsOnlyItsExtensions()
    {
        var filter = FileFilter.Create("Capturas", ".alo", ".bin");
        Assert.True(filter.Valid("/tmp/captura.alo"));
        Assert.True(filter.Valid("dados.bin"));
        Assert.False(filter.Valid("captura.ALO"));
        Assert.False(filter.Valid("captura"));
    }
}
