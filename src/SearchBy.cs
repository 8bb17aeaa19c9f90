using System;

namespace LANNOLIX.Configurations
{
    public enum MatchType
    {
        /// <summary>
        /// All mode: every criterion that is set must match.
        /// </summary>
        IsTrue,
        /// <summary>
        /// Any mode: one criterion that is set and matches is enough.
        /// </summary>
        AnyTrue
    }

    /// <summary>
    /// Criteria for Configurations.SearchConfigurations.
    /// </summary>
    [Serializable]
    public class SearchBy
    {
        public MatchType searchType;
        public string key;
        public string value;
        public string locale;
        public string platform;
    }
}
