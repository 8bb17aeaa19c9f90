// Plays Unity's part for ConfigurationsLoader: creates it, fills its serialized base URL, runs
// LoadConfigFile as a coroutine and searches what it loaded.
// Usage: <baseURL> <Dev|Staging|Prod> <version> <all|any> [key] [value] [locale] [platform]
using System;
using System.Collections.Generic;
using System.Reflection;

using LANNOLIX.Build;
using LANNOLIX.Commands;
using LANNOLIX.Configurations;
using LANNOLIX.NetworkSystem;

if (args.Length < 4)
{
    Console.WriteLine("usage: <baseURL> <Dev|Staging|Prod> <version> <all|any> [key] [value] [locale] [platform]");
    return 1;
}

var loader = new ConfigurationsLoader();
typeof(ConfigurationsLoader).GetField("_baseURL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(loader, args[0]);
Frames.Run(loader.LoadConfigFile(Enum.Parse<ServerEnv>(args[1]), args[2], new PrintResult()));

if (loader.configurations == null)
{
    Console.WriteLine("no configurations");
    return 0;
}
Console.WriteLine("buildDate: " + loader.configurations.buildDate);

string Criterion(int i) => i < args.Length ? args[i] : null;
var search = new SearchBy
{
    searchType = args[3] == "any" ? MatchType.AnyTrue : MatchType.IsTrue,
    key = Criterion(4),
    value = Criterion(5),
    locale = Criterion(6),
    platform = Criterion(7)
};
var entries = new List<ConfigurationEntry>();
loader.configurations.SearchConfigurations(search, ref entries);
foreach (ConfigurationEntry e in entries)
    Console.WriteLine($"{e.key} = {e.value} (locale {e.locale}, platform {e.platform})");
return 0;

class PrintResult : IParamCommand<RestWorkerBase>
{
    public void Execute(RestWorkerBase param) => Console.WriteLine("request succeeded: " + param.WasSuccessful());
}
