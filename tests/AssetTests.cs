/*
 * Checks how ConfigurationsObject is built from JSON and from nothing or null, and that its
 * deserialize callback leaves it holding a Configurations.
 */
using LANNOLIX.Configurations;
using Newtonsoft.Json;
using Xunit;

public class AssetTests
{
    [Fact]
    public void CreateFromJsonReadsRows()
    {
        // The two rows are kept in array order, so index 1 is the second row, whose value is "2".
        ConfigurationsObject so = ConfigurationsObject.CreateFromJson("{\"buildProperties\":[{\"key\":\"a\",\"value\":\"1\"},{\"key\":\"b\",\"value\":\"2\"}]}");

        Assert.Equal("2", so.configurations.buildProperties[1].value);
    }

    [Fact]
    public void CreateFromJsonNullAndMalformed()
    {
        // JSON null is expected to give a null configurations, while a truncated array is expected
        // to throw a JsonException or a subtype of it.
        Assert.Null(ConfigurationsObject.CreateFromJson("null").configurations);
        Assert.ThrowsAny<JsonException>(() => ConfigurationsObject.CreateFromJson("{\"buildProperties\":["));
    }

    [Fact]
    public void CreateAndOnAfterDeserializeHoldAConfigurations()
    {
        Assert.Empty(ConfigurationsObject.Create().configurations.buildProperties);

        // An object built from null is expected to hold a Configurations once OnAfterDeserialize
        // has run.
        ConfigurationsObject so = ConfigurationsObject.Create(null);
        so.OnAfterDeserialize();
        Assert.NotNull(so.configurations);
    }
}
