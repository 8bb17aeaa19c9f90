/*
 * Downloads a configuration JSON file for a server environment and version over REST and keeps it
 * as a ConfigurationsObject exposed through the configurations property. LoadConfigFile is a
 * coroutine, so configurations keeps its previous value, null at first, until a download has
 * succeeded and been parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LANNOLIX.NetworkSystem;
using LANNOLIX.Commands;
using LANNOLIX.Build;

namespace LANNOLIX.Configurations
{
    [ExecuteInEditMode]
    public class ConfigurationsLoader : MonoBehaviour
    {
        [SerializeField]
        private string _baseURL;
        private ConfigurationsObject _configurationsObject;

        /// <summary>
        /// Unity's object truth test also gives null when the held asset has been destroyed.
        /// </summary>
        public Configurations configurations { get => _configurationsObject ? _configurationsObject.configurations : null; }

        private void Awake()
        {

        }

        public string GetConfigEndpoint(ServerEnv forEnvironment)
        {
            return _baseURL + "/" + forEnvironment.ToString().ToLower();
        }

        public IEnumerator LoadConfigFile(ServerEnv forEnvironment, string forVersion = "0.0", IParamCommand<RestWorkerBase> onComplete = null)
        {
            string endPoint = GetConfigEndpoint(forEnvironment);
            // For an environment named Dev and version 1.2 this gives the base URL followed by
            // /dev/Config/1.2/config_1.2_dev.json.
            endPoint = endPoint + "/Config/" + forVersion + "/" + $"config_{forVersion}_" + forEnvironment.ToString().ToLower() + ".json";

            RestWorker restWorker = new RestWorker(endPoint, onComplete);
            yield return restWorker.Send();

            try
            {
                if (restWorker.WasSuccessful())
                {
                    string json = restWorker.GetResponseBody();
                    // Removes only the first occurrence of the marker before parsing.
                    if (json.IndexOf("Response Body = ") > -1) { json = json.Remove(json.IndexOf("Response Body = "), "Response Body = ".Length); }
                    _configurationsObject = ConfigurationsObject.CreateFromJson(json);
                }
            }
            finally
            {
                // Runs in both the success and the failure case, and before a malformed body's
                // JsonException leaves the coroutine.
                restWorker.Handle();
            }
            yield break;
        }
    }
}
