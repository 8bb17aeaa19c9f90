/*
 * Pins how buildDate and UDateTime turn text into dates and back. It covers parsing on set,
 * reading back the same text under another culture, and losing milliseconds but keeping seconds
 * across the serialization callbacks. It also covers a compact zero-padded string form.
 */
using System;
using System.Globalization;
using System.Reflection;

using LANNOLIX.Configurations;
using Newtonsoft.Json;
using Xunit;

public class BuildDateTests
{
    public BuildDateTests()
    {
        // The expected strings are month/day/year, as the invariant culture formats a short date.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void BuildDateReadsBackDay()
    {
        var configurations = new Configurations { buildDate = "2024-03-05 09:07" };

        // A value set with a time of day is expected to read back as the date alone.
        Assert.Equal("03/05/2024", configurations.buildDate);
        Assert.Throws<FormatException>(() => configurations.buildDate = "not a date");

        // Saving under a day-first culture must still read back the same month/day/year text.
        CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        string saved = JsonConvert.SerializeObject(configurations);
        Assert.Equal("03/05/2024", JsonConvert.DeserializeObject<Configurations>(saved).buildDate);
    }

    [Fact]
    public void UDateTimeSerializationCallbacks()
    {
        UDateTime saved = new DateTime(2024, 3, 5, 9, 7, 30, 500);
        saved.OnBeforeSerialize();
        // Clearing dateTime shows that OnAfterDeserialize rebuilds it from what OnBeforeSerialize
        // stored, with the half second dropped.
        saved.dateTime = default;
        saved.OnAfterDeserialize();
        Assert.Equal(new DateTime(2024, 3, 5, 9, 7, 30), saved.dateTime);

        // Stored text that cannot be parsed is expected to give DateTime.MinValue instead of
        // throwing.
        typeof(UDateTime).GetField("_dateTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(saved, "garbage");
        saved.OnAfterDeserialize();
        Assert.Equal(DateTime.MinValue, saved.dateTime);
    }

    [Fact]
    public void ToS3StringPadsFields()
    {
        UDateTime date = new DateTime(2024, 3, 5, 9, 7, 45);

        // Year, month and day, then an underscore, then hour and minute, each zero-padded; seconds
        // are left out.
        Assert.Equal("20240305_0907", date.ToS3String());
    }
}
