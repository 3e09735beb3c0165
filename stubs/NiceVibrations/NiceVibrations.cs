// Stand-in for NiceVibrations: prints each haptic it is asked for.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        LightImpact
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("Haptic " + type);
        }
    }
}
