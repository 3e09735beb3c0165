// Stand-in for Unity's Android bridge: the activity, its intent (extras hold "action" when started from notification StandIn.s_nLaunchNotification) and the package manager (launch intents for StandIn.s_lstInstalledApps).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        string m_strClass;

        public AndroidJavaObject(string className)
        {
            m_strClass = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            // Only UnityPlayer.currentActivity resolves here and every other name throws, where
            // Unity reads whatever static field the Java class has.
            if (m_strClass + "." + fieldName != "com.unity3d.player.UnityPlayer.currentActivity")
            {
                throw new Exception("No static field " + fieldName + " in " + m_strClass);
            }
            return (T)(object)new AndroidJavaObject("android.app.Activity");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (m_strClass + "." + methodName)
            {
                case "android.app.Activity.getIntent":
                    return (T)(object)new AndroidJavaObject("android.content.Intent");
                case "android.app.Activity.getPackageManager":
                    return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.content.Intent.getExtras":
                    return (T)(object)(StandIn.s_nLaunchNotification > 0 ? new AndroidJavaObject("android.os.Bundle") : null);
                case "android.os.Bundle.toString":
                    return (T)(object)("Bundle[{action=" + StandIn.s_nLaunchNotification + "}]");
                case "android.os.Bundle.getByte":
                    return (T)(object)(byte)((string)args[0] == "action" ? StandIn.s_nLaunchNotification : 0);
                case "android.content.pm.PackageManager.getLaunchIntentForPackage":
                    return (T)(object)(StandIn.s_lstInstalledApps.Contains((string)args[0]) ? new AndroidJavaObject("android.content.Intent") : null);
            }
            throw new Exception("No method " + methodName + " in " + m_strClass);
        }

        /// <summary>
        /// Empty here, where Unity's Dispose releases the Java reference the object holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
