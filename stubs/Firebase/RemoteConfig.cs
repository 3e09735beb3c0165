// Stand-in for Firebase Remote Config: fetches the JSON file StandIn.s_strRemoteConfigFile names; fetched and active values are kept under persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public enum ValueSource
    {
        StaticValue,
        RemoteValue
    }

    public struct ConfigValue
    {
        string m_strValue;

        internal ConfigValue(string strValue)
        {
            m_strValue = strValue;
        }

        public ValueSource Source
        {
            // A missing key gives StaticValue with an empty string. Firebase would return the
            // value given to SetDefaults, which this stub lacks.
            get { return m_strValue == null ? ValueSource.StaticValue : ValueSource.RemoteValue; }
        }

        public string StringValue
        {
            get { return m_strValue ?? string.Empty; }
        }

        public bool BooleanValue
        {
            get { return StringValue.ToLowerInvariant() == "true" || StringValue == "1"; }
        }

        public long LongValue
        {
            get { return long.Parse(StringValue, CultureInfo.InvariantCulture); }
        }

        public double DoubleValue
        {
            get { return double.Parse(StringValue, CultureInfo.InvariantCulture); }
        }
    }

    public static class FirebaseRemoteConfig
    {
        class Store
        {
            public SortedDictionary<string, string> active = new SortedDictionary<string, string>();
            public SortedDictionary<string, string> fetched;
        }

        static string s_strPath;
        static Store s_store;

        public static Task FetchAsync()
        {
            try
            {
                Load();
                SortedDictionary<string, string> fetched = new SortedDictionary<string, string>();
                foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(StandIn.s_strRemoteConfigFile)))
                {
                    fetched[pair.Key] = pair.Value.Type == JTokenType.String ? (string)pair.Value : pair.Value.ToString(Formatting.None);
                }
                s_store.fetched = fetched;
                Save();
                // The task is already completed or faulted when returned, since the file is read
                // synchronously. Firebase completes it only after its servers answer.
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }

        public static bool ActivateFetched()
        {
            Load();
            if (s_store.fetched == null)
            {
                return false;
            }
            s_store.active = s_store.fetched;
            s_store.fetched = null;
            Save();
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            Load();
            string strValue;
            s_store.active.TryGetValue(key, out strValue);
            return new ConfigValue(strValue);
        }

        static void Load()
        {
            string strPath = Path.Combine(Application.persistentDataPath, "firebase_remote_config.json");
            if (strPath != s_strPath)
            {
                s_strPath = strPath;
                s_store = File.Exists(strPath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(strPath)) : new Store();
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(s_strPath));
            File.WriteAllText(s_strPath, JsonConvert.SerializeObject(s_store));
        }
    }
}
