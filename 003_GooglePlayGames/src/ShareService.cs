/*
 * Takes a screenshot and later shares it through the native share sheet with localized text and a
 * link. Capture records when the shot was requested. Share waits until DELAY seconds have passed
 * since then before sharing the file at GetPath.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class ShareService : Singleton<ShareService>
{
    private const string FILE_NAME = "shareScreenD.png";
    private const float DELAY = 1.0f;
    public string m_strTitle;
    public string m_strText;
    public string m_linkToShare;

    private float m_fScreenshotTimestamp = -1;

    /// <summary>
    /// Captura la pantalla
    /// </summary>
    public void Capture()
    {
        ScreenCapture.CaptureScreenshot(FILE_NAME);
        m_fScreenshotTimestamp = Time.realtimeSinceStartup;
        Debug.Log("Screenshot captured. Saving at: " + GetPath());
    }

    /// <summary>
    /// Muestra el Native Share
    /// </summary>
    public void Share()
    {
        Share(m_strText);
    }
    public void Share(string text)
    {
        // Cancels any pending share so only the latest request runs.
        StopAllCoroutines();
        StartCoroutine(ShareCor(text));
    }

    IEnumerator ShareCor(string text)
    {
        // If Capture was never called the timestamp is -1, so the difference is at least 1 and the
        // loop is skipped.
        while(Time.realtimeSinceStartup - m_fScreenshotTimestamp < DELAY)
        {
            yield return 0;
        }

        NativeShare.Share(LocalizationService.GetLocalization(text) + " " + m_linkToShare, GetPath(), null, m_strTitle, "image/png", true, string.Empty);
    }

    static string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, FILE_NAME);
    }

    public static void CaptureScreenshot()
    {
        ShareService.Instance.Capture();
    }

    public static void ShareScreenshot()
    {
        ShareService.Instance.Share();
    }
}
