// Stand-in for Firebase Analytics: prints each event and user property it is given.
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal string m_strText;

        public Parameter(string parameterName, string parameterValue)
        {
            m_strText = parameterName + "=" + parameterValue;
        }
    }

    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Events are only printed here, where Firebase Analytics queues them and uploads them.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string strText = "FirebaseAnalytics event " + name;
            foreach (Parameter parameter in parameters)
            {
                strText += " " + parameter.m_strText;
            }
            Debug.Log(strText);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue.ToString()));
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("FirebaseAnalytics user property " + name + "=" + property);
        }
    }
}
