/*
 * Wraps Firebase Remote Config in static helpers that never throw. Any exception from Fetch,
 * ActivateFetched or a getter sets s_bRemoteConfigError. After that, every call skips Firebase and
 * each getter returns the caller's default for the rest of the run. Getters also return that
 * default when the key's value comes from ValueSource.StaticValue, meaning Firebase has neither a
 * fetched value nor a registered default for it.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using Firebase.RemoteConfig;

public static class RemoteConfig
{
    public static UnityAction m_onChange = null;

    /// <summary>
    /// Latches on the first failure and is never cleared in this class.
    /// </summary>
    static bool s_bRemoteConfigError = false;

    public static void Fetch()
    {
        if (!s_bRemoteConfigError)
        {
            try
            {
                // The returned task is not awaited, so only exceptions thrown while starting the
                // fetch are caught; fetched values apply only after ActivateFetched.
                FirebaseRemoteConfig.FetchAsync();
            }
            catch (Exception e)
            {
                Debug.LogError("RemoteConfig error: " + e.Message);
                s_bRemoteConfigError = true;
            }
        }
    }

    public static void ActivateFetched()
    {
        if (!s_bRemoteConfigError)
        {
            try
            {
                // m_onChange fires only when activation reports that new values took effect and a
                // handler is attached.
                bool refresh = FirebaseRemoteConfig.ActivateFetched();

                Debug.Log("ActivateFetched()");
                if (refresh && m_onChange != null)
                {
                    m_onChange();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("RemoteConfig error: " + e.Message);
                s_bRemoteConfigError = true;
            }
        }
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        if (!s_bRemoteConfigError)
        {
            try
            {
                ConfigValue value = FirebaseRemoteConfig.GetValue(key);
                // A getter called without a default returns false, 0 or an empty string here.
                if (value.Source == ValueSource.StaticValue)
                    return defaultValue;

                return value.BooleanValue;
            }
            catch (Exception e)
            {
                Debug.LogError("RemoteConfig error: " + e.Message);
                s_bRemoteConfigError = true;
            }
        }

        return defaultValue;
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        // Narrows the long with an unchecked cast, so values outside the int range wrap:
        // 4294967297 becomes 1.
        return (int)GetLong(key, defaultValue);
    }

    public static long GetLong(string key, long defaultValue = 0)
    {
        if (!s_bRemoteConfigError)
        {
            try
            {
                ConfigValue value = FirebaseRemoteConfig.GetValue(key);
                if (value.Source == ValueSource.StaticValue)
                    return defaultValue;

                return value.LongValue;
            }
            catch (Exception e)
            {
                Debug.LogError("RemoteConfig error: " + e.Message);
                s_bRemoteConfigError = true;
            }
        }

        return defaultValue;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (!s_bRemoteConfigError)
        {
            try
            {
                ConfigValue value = FirebaseRemoteConfig.GetValue(key);
                if (value.Source == ValueSource.StaticValue)
                    return defaultValue;

                return value.StringValue;
            }
            catch (Exception e)
            {
                Debug.LogError("RemoteConfig error: " + e.Message);
                s_bRemoteConfigError = true;
            }
        }

        return defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0.0f)
    {
        // Narrows the double, so precision beyond float is lost and very large values become
        // infinity.
        return (float)GetDouble(key, defaultValue);
    }

    public static double GetDouble(string key, double defaultValue = 0.0)
    {
        if (!s_bRemoteConfigError)
        {
            try
            {
                ConfigValue value = FirebaseRemoteConfig.GetValue(key);
                if (value.Source == ValueSource.StaticValue)
                    return defaultValue;

                return value.DoubleValue;
            }
            catch (Exception e)
            {
                Debug.LogError("RemoteConfig error: " + e.Message);
                s_bRemoteConfigError = true;
            }
        }

        return defaultValue;
    }
}
