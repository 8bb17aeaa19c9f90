namespace LANNOLIX.Build
{
    /// <summary>
    /// Server environments; the config endpoint holds the name lowercased.
    /// </summary>
    public enum ServerEnv
    {
        Dev,
        Staging,
        Prod
    }
}
