// Stand-in for the NativeShare plug-in: prints what the share sheet was asked to share.
using UnityEngine;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        Debug.Log("Share sheet: \"" + body + "\" file " + filePath + " (" + mimeType + ") subject " + subject);
    }
}
