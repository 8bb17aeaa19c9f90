/*
 * Wraps a Configurations in a ScriptableObject so it can exist as a Unity object, and builds one
 * from JSON through Newtonsoft.Json.
 */
using UnityEngine;

using Newtonsoft.Json;

namespace LANNOLIX.Configurations
{
    public class ConfigurationsObject : ScriptableObject, ISerializationCallbackReceiver
    {
        [SerializeField]
        private Configurations _configurations;

        public static ConfigurationsObject Create()
        {
            ConfigurationsObject so = ScriptableObject.CreateInstance<ConfigurationsObject>();
            // Ensures a freshly created object does not hold a null Configurations.
            if (so.configurations == null)
            {
                so.configurations = new Configurations();
            }
            return so;
        }

        public static ConfigurationsObject Create(Configurations configurations)
        {
            ConfigurationsObject so = ConfigurationsObject.Create();
            // Replaces the default that Create() set, so a null argument leaves configurations
            // null.
            so.configurations = configurations;
            return so;
        }

        public static ConfigurationsObject CreateFromJson(string fromJson)
        {
            return Create(JsonConvert.DeserializeObject<Configurations>(fromJson));
        }

        public Configurations configurations { get => _configurations; set => _configurations = value; }

        public void OnBeforeSerialize()
        {

        }

        public void OnAfterDeserialize()
        {
            // Substitutes an empty Configurations when Unity loads data without one, so callers do
            // not get null.
            if(this._configurations == null)
            {
                this._configurations = new Configurations();
            }
        }
    }
}
