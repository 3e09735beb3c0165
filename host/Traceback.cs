// The traceback SDK's part: finds every NativeTracebackIntegration in the game's assembly, takes each
// one's own instance and prints what it tells the SDK about its ad network.
using System;
using System.Linq;
using System.Reflection;
using Soomla.Traceback;

public static class Traceback
{
    public static void Print()
    {
        foreach (Type type in typeof(GameManager).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(NativeTracebackIntegration))).OrderBy(t => t.Name))
        {
            NativeTracebackIntegration integration = (NativeTracebackIntegration)type.GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Console.WriteLine("integration " + integration.GetIntegrationName() + ": " + integration.GetIntegrationDisplayName() + " " + integration.GetIntegrationVersion() + ", iOS class '" + integration.GetiOSClassName() + "', Android class '" + integration.GetAndroidClassName() + "'");
            foreach (string strLibrary in integration.GetDependencies())
            {
                Console.WriteLine("  library " + strLibrary);
            }
        }
    }
}
