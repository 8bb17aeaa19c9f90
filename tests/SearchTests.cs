/*
 * Exercises SearchConfigurations on three fixed entries in both match modes. It also checks how
 * the ref list is cleared, appended to or left null.
 */
using System.Collections.Generic;

using LANNOLIX.Configurations;
using Xunit;

public class SearchTests
{
    private readonly Configurations _configurations = new Configurations();

    public SearchTests()
    {
        // Two entries share a key and a platform, and the third shares only a locale with the
        // first, so each criterion splits the set differently.
        _configurations.buildProperties.Add(new ConfigurationEntry { key = "music", value = "on", locale = "en", platform = "ios" });
        _configurations.buildProperties.Add(new ConfigurationEntry { key = "music", value = "off", locale = "fr", platform = "ios" });
        _configurations.buildProperties.Add(new ConfigurationEntry { key = "ads", value = "on", locale = "en", platform = "android" });
    }

    private List<string> Search(SearchBy search)
    {
        var entries = new List<ConfigurationEntry>();
        _configurations.SearchConfigurations(search, ref entries);
        // Reduces each hit to key/locale, which tells the three entries apart and keeps the result
        // order visible.
        return entries.ConvertAll(e => e.key + "/" + e.locale);
    }

    [Fact]
    public void AllModeTreatsEmptyAsWildcard()
    {
        // With no criterion set, all mode returns every entry, because an unset field matches
        // anything.
        Assert.Equal(3, Search(new SearchBy { searchType = MatchType.IsTrue }).Count);
        Assert.Equal(new[] { "music/en" }, Search(new SearchBy { searchType = MatchType.IsTrue, key = "music", locale = "en" }));
    }

    [Fact]
    public void AnyModeMatchesOnOneSetField()
    {
        // Any mode with nothing set matches nothing. In the second search no value matches, but
        // locale picks the French entry and platform picks the android one, in list order.
        Assert.Empty(Search(new SearchBy { searchType = MatchType.AnyTrue }));
        Assert.Equal(new[] { "music/fr", "ads/en" }, Search(new SearchBy { searchType = MatchType.AnyTrue, value = "nope", locale = "fr", platform = "android" }));
    }

    [Fact]
    public void ClearingOffAppendsAndNullEntriesIsIgnored()
    {
        var search = new SearchBy { searchType = MatchType.IsTrue, platform = "android" };
        var entries = new List<ConfigurationEntry>();
        _configurations.SearchConfigurations(search, ref entries);
        // Passing false keeps the list and appends to it, so the single android match appears
        // twice; the default call clears first and leaves one.
        _configurations.SearchConfigurations(search, ref entries, false);
        Assert.Equal(2, entries.Count);

        _configurations.SearchConfigurations(search, ref entries);
        Assert.Single(entries);

        // A null list is expected to stay null rather than be created.
        List<ConfigurationEntry> none = null;
        _configurations.SearchConfigurations(search, ref none);
        Assert.Null(none);
    }
}
