/*
 * Tests the XAML markup extensions and the file-open command of MVVMHelpers. ProvideValue is
 * called directly with no service provider. The tests cover numeric sequences, string formatting,
 * casts from strings, enum parsing and listing, and integer parsing.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using MVVMHelpers;
using MVVMHelpers.XamlMarkupExtensions;
using Xunit;

public class MVVMHelpersTests
{
    [Fact]
    public void SequenceRunsToItsInclusiveEnd()
    {
        // From 5 to 15 in steps of 5 the end is included, and with no number type given the values
        // come out as doubles.
        var valores = (ArrayList)new SequencyProvider(5, (object)15, 5, null).ProvideValue(null);
        Assert.Equal(new object[] { 5d, 10d, 15d }, valores.Cast<object>());
    }

    [Fact]
    public void SequenceEndComesFromCountWithoutEndValue()
    {
        // Passing 4 as an int selects the count overload, giving four values from 5 in steps of
        // 0.5 that end at 6.5.
        var valores = (ArrayList)new SequencyProvider(5, 4, 0.5, null).ProvideValue(null);
        Assert.Equal(new object[] { 5d, 5.5d, 6d, 6.5d }, valores.Cast<object>());
    }

    [Fact]
    public void SequenceConvertsToItsNumberTypeOrGivesNull()
    {
        var valores = (ArrayList)new SequencyProvider { InitialValue = 1, EndValue = 3, SequencyNumberType = typeof(int) }.ProvideValue(null);
        Assert.Equal(new object[] { 1, 2, 3 }, valores.Cast<object>());
        // A start that cannot be converted to int gives null instead of throwing.
        Assert.Null(new SequencyProvider("a", 3, 1, typeof(int)).ProvideValue(null));
    }

    [Fact]
    public void StringFormatConvertsTheValueFirst()
    {
        // "7" is converted to int before formatting, so {0:00} pads it to 07. With no type, the
        // string is formatted as it is.
        Assert.Equal("07", new StringFormatExtension("{0:00}", "7", typeof(int)).ProvideValue(null));
        Assert.Equal("<7>", new StringFormatExtension("<{0}>", "7", null).ProvideValue(null));
        Assert.Throws<ArgumentNullException>(() => new StringFormatExtension(null, 1, null).ProvideValue(null));
    }

    [Fact]
    public void CastConvertsFromStringOrGivesNull()
    {
        Assert.Equal("12", new CastExtension("12", typeof(string)).ProvideValue(null));
        Assert.Equal(0.98, new CastExtension("0.98", typeof(double)).ProvideValue(null));
        // A target type of object, or a null value, gives null rather than the value unchanged.
        Assert.Null(new CastExtension("12", typeof(object)).ProvideValue(null));
        Assert.Null(new CastExtension(null, typeof(string)).ProvideValue(null));
    }

    [Fact]
    public void EnumCastParsesNames()
    {
        Assert.Equal(DayOfWeek.Friday, new EnumCastExtension("Friday", typeof(DayOfWeek)).ProvideValue(null));
        // A comma-separated list of names combines flags, and names are matched case-sensitively,
        // so "friday" throws.
        Assert.Equal(AttributeTargets.Class | AttributeTargets.Field, new EnumCastExtension("Class, Field", typeof(AttributeTargets)).ProvideValue(null));
        Assert.Throws<ArgumentException>(() => new EnumCastExtension("friday", typeof(DayOfWeek)).ProvideValue(null));
    }

    [Fact]
    public void EnumValuesListsEveryMember()
    {
        Assert.Equal(Enum.GetValues(typeof(DayOfWeek)), new EnumValuesExtension(typeof(DayOfWeek)).ProvideValue(null));
        // With no enum type set, the result is null.
        Assert.Null(new EnumValuesExtension().ProvideValue(null));
    }

    [Fact]
    public void IntProviderParsesIntegers()
    {
        Assert.Equal(42, new IntProvider("42").ProvideValue(null));
        Assert.Equal(0, new IntProvider().ProvideValue(null));
        // Only whole numbers parse; with no text the value is 0.
        Assert.Throws<FormatException>(() => new IntProvider("0.5").ProvideValue(null));
    }

    [Fact]
    public void OpenFileCommandRunsOnlyForAnExistingFile()
    {
        var command = new OpenFileCommand();
        var arquivo = Path.GetTempFileName();
        try
        {
            // CanExecute accepts only a path to an existing file, refusing a directory, a missing
            // file and null.
            Assert.True(command.CanExecute(arquivo));
            Assert.False(command.CanExecute(Path.GetTempPath()));
            Assert.False(command.CanExecute(arquivo + ".nao-existe"));
            Assert.False(command.CanExecute(null));
        }
        finally
        {
            // The temporary file is deleted whether or not the asserts pass.
            File.Delete(arquivo);
        }
    }
}
