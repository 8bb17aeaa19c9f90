/*
 * Holds build configuration as a list of key, value, locale and platform entries plus a build
 * date. Unity serializes the private fields and Newtonsoft.Json the public properties. Callers
 * filter the list with SearchConfigurations, which tests each entry against a SearchBy through
 * DoesMatch. UDateTime carries the build date through Unity serialization as text and can format
 * it as a compact timestamp.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

namespace LANNOLIX.Configurations
{
    [Serializable]
    public class ConfigurationEntry
    {
        /// <summary>
        /// JsonIgnore on the private fields leaves JSON to read and write the public properties, so
        /// both formats carry the same four values.
        /// </summary>
        [SerializeField, Newtonsoft.Json.JsonIgnore]
        private string _key;
        [SerializeField, Newtonsoft.Json.JsonIgnore]
        private string _value;
        [SerializeField, Newtonsoft.Json.JsonIgnore]
        private string _locale;
        [SerializeField, Newtonsoft.Json.JsonIgnore]
        private string _platform;

        public string key { get => _key; set => _key = value; }
        public string value { get => _value; set => _value = value; }
        public string locale { get => _locale; set => _locale = value; }
        public string platform { get => _platform; set => _platform = value; }

        public bool DoesMatch(SearchBy searchBy)
        {
            bool b = false;

            // IsTrue requires every filled-in criterion to equal the entry's value, so a SearchBy
            // with only key set matches each entry with that key whatever its locale or platform.
            if (searchBy.searchType == MatchType.IsTrue)
            {
                b = string.IsNullOrEmpty(searchBy.key)      || searchBy.key == key;
                if (b == true)
                    b = string.IsNullOrEmpty(searchBy.value)    || searchBy.value == value;
                if (b == true)
                    b = string.IsNullOrEmpty(searchBy.locale)   || searchBy.locale == locale;
                if (b == true)
                    b = string.IsNullOrEmpty(searchBy.platform) || searchBy.platform == platform;
            }
            // AnyTrue requires at least one filled-in criterion to be equal, so an all-empty
            // SearchBy matches nothing; any other searchType leaves the result false.
            if (searchBy.searchType == MatchType.AnyTrue)
            {
                b = !string.IsNullOrEmpty(searchBy.key)      && searchBy.key == key;
                if (b == false)
                    b = !string.IsNullOrEmpty(searchBy.value)    && searchBy.value == value;
                if (b == false)
                    b = !string.IsNullOrEmpty(searchBy.locale)   && searchBy.locale == locale;
                if (b == false)
                    b = !string.IsNullOrEmpty(searchBy.platform) && searchBy.platform == platform;
            }

            return b;
        }
    }

    [Serializable]
    public class Configurations : ISerializationCallbackReceiver
    {
        /// <summary>
        /// The buildDate string property stands in for this field in JSON.
        /// </summary>
        [SerializeField, Newtonsoft.Json.JsonIgnore]
        private UDateTime _buildDate;
        [SerializeField]
        public List<ConfigurationEntry> buildProperties;

        /// <summary>
        /// Reads back day precision only, month first in every culture; setting parses with the
        /// invariant culture and throws FormatException on text it cannot read.
        /// </summary>
        public string buildDate { get => _buildDate.dateTime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture); set => _buildDate = DateTime.Parse(value, CultureInfo.InvariantCulture); }

        public Configurations()
        {
            // A fresh instance carries the local creation time until a deserialized buildDate
            // replaces it.
            _buildDate = DateTime.Now;
            buildProperties = new List<ConfigurationEntry>();
        }

        /// <summary>
        /// Matches are appended in buildProperties order as the same instances, and with
        /// clearEntriesBeforeSearch false an entry already listed is added again; a null entries
        /// list makes the call do nothing.
        /// </summary>
        public void SearchConfigurations(SearchBy search, ref List<ConfigurationEntry> entries, bool clearEntriesBeforeSearch = true)
        {
            if (entries != null)
            {
                if (clearEntriesBeforeSearch == true)
                    entries.Clear();

                foreach (var e in buildProperties)
                {
                    if (e.DoesMatch(search))
                    {
                        entries.Add(e);
                    }
                }
            }
        }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {

        }
    }

    /// <summary>
    /// The value travels through Unity serialization as the _dateTime string, written before
    /// serialization and parsed back after it.
    /// </summary>
    [Serializable]
    public class UDateTime : ISerializationCallbackReceiver
    {
        [HideInInspector]
        public DateTime dateTime;

        [SerializeField, HideInInspector]
        private string _dateTime;

        public static implicit operator DateTime(UDateTime udt) => udt.dateTime;
        public static implicit operator UDateTime(DateTime dt) => new UDateTime() { dateTime = dt };

        /// <summary>
        /// Reads with the current culture; text it cannot read leaves dateTime at
        /// DateTime.MinValue.
        /// </summary>
        public void OnAfterDeserialize() => DateTime.TryParse(_dateTime, out dateTime);
        public void OnBeforeSerialize() => _dateTime = dateTime.ToString();

        /// <summary>
        /// Pads month, day, hour and minute to two digits, uses a 24-hour clock and drops seconds,
        /// so month 3, day 7 at 9:05 gives 0307_0905 after the year.
        /// </summary>
        public string ToS3String()
        {
            DateTime dt = dateTime;
            string day = (dt.Day < 10 ? "0" : "") + dt.Day.ToString();
            string month = (dt.Month < 10 ? "0" : "") + dt.Month.ToString();
            string date = dt.Year + month + day;

            TimeSpan t = dt.TimeOfDay;
            string hours = (t.Hours < 10 ? "0" : "") + t.Hours.ToString();
            string minutes = (t.Minutes < 10 ? "0" : "") + t.Minutes.ToString();

            return date + "_" + hours + minutes;
        }
    }
}
