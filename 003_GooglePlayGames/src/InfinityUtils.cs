/*
 * Holds shared timing constants and small helpers. The helpers measure angles clockwise, build a
 * Play Store link, scale a transform horizontally to the screen's aspect, and ask Android whether
 * a package can be launched.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public struct InfinityUtils
{
    public const float UNINITIALIZED_FLOAT = -222222222.0f;
    public const float HINT_DURATION_FLOAT = 0.6f;
    public const float HINT_SCALE_DURATION = 0.1f;
    public const float MENU_HIDE_DURATION = 0.2f;
    public const float MENU_SHOW_DURATION = 0.25f;
    public const float HOME_MENU_SWITCHPAGE_DURATION = 0.25f;
    public const float HALF_HOME_MENU_SWITCHPAGE_DURATION = 0.125f;
    public const float HOME_MENU_SLIDE_IN_VIEW_DURATION = 0.75f;
	/// <summary>
	/// These two are static fields, not constants, so code can change them at runtime.
	/// </summary>
	public static float TRANSITION_DURATION = 0.43f;
	public static float FADE_RING_SOUND_DURATION = 0.5f;
	public const float STAR_GLOW_DURATION_FLOAT = 1.2f;
    public const float CONNECTION_DURATION_FLOAT = 0.3f;
    public const float FLYING_OBJECT_ROTATION = 180.0f;
    public const int WIN_RIPPLES_NO = 3;
    public const float WIN_RIPPLES_SPEED = 0.3f;
    public const float WIN_RIPPLES_DURATION = 1.7f;
    public const float WIN_ANIM_DELAY = 0.2f;
    public const float LEVELS_SCROLL_DURATION = 0.6f;
    public const float HP_MOVE_DURATION_FLOAT = 0.5f;

    /// <summary>
    /// Wraps any angle into range. For example, -30 gives 360 - 30 = 330, 370 gives 10, and -720
    /// gives 360.
    /// </summary>
    public static float Trim(float ang)
    {
        if (ang < 0)
        {
            return 360f - (Mathf.Abs(ang) % 360f);
        }
        return ang % 360f;
    }

    /// <summary>
    /// Vector3.Angle is unsigned, so the sign of the cross product's z picks the side. From up
    /// (0,1,0) to right (1,0,0), z is -1 and the result stays 90. To left, z is 1 and the result
    /// becomes 270. The angle is therefore measured clockwise in the XY plane.
    /// </summary>
    public static float GetAngleBetween(Vector3 from, Vector3 to)
    {
        float ang = Vector3.Angle(from, to);

        Vector3 cross = Vector3.Cross(from, to);
        if (cross.z > 0)
        {
            ang = 360f - ang;
        }

        return Trim(ang);
    }

    public static float GetVectorAngle(Vector2 vector)
    {
        float ang = Vector2.Angle(new Vector2(0, 1), vector);

        // The Vector2 arguments convert to Vector3 with z = 0. As above, (1,0) yields 90 and
        // (-1,0) yields 270.
        Vector3 cross = Vector3.Cross(new Vector2(0, 1), vector);
        if (cross.z > 0)
        {
            ang = 360.0f - ang;
        }

        return Trim(ang);
    }

	public static string GetStoreURL(string bundleID)
    {
        return "market://details?id=" + bundleID;
    }

    public static void TransformForScreen(Transform transf)
    {
        Vector3 scale = transf.localScale;

        float MAX_WIDTH = 1440f;
        float MAX_HEIGHT = 2560f;

        // Only x is scaled, by the current aspect ratio over 9:16. A 1080x2340 screen gives 0.4615
        // / 0.5625 ≈ 0.82. Each call multiplies the existing scale again.
        float fRefAspect = MAX_WIDTH / MAX_HEIGHT;        // 0.5625
        float fCurAspect = (float)Screen.width / Screen.height;
        scale.x = (scale.x * fCurAspect / fRefAspect);

        transf.localScale = scale;
    }

    public static bool IsAppInstalled(string bundleID)
    {
        try
        {
            using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager"))
                    {
                        // A null launch intent means no launchable package has that ID. Any
                        // exception is logged as a warning and also returns false.
                        using (AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID))
                        {
                            return launchIntent != null;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("An exception has occurred: \"" + e.Message + "\"");
            return false;
        }
    }
}
