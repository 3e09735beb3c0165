/*
 * Works out where the player came from for analytics. Initialize listens for Firebase dynamic
 * links, whose 'origin' query value replaces the default origin, and always starts a ten-second
 * timer. When the timer ends, the origin of that launch is stored in PlayerSave and reported if
 * none was stored yet; otherwise the stored value is reported.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using Firebase.DynamicLinks;

public class DynamicLinksHandler : MonoBehaviour
{
    private PlayerSave m_playerSave;
    private string m_strOrigin = "default";

    public void Initialize()
    {
        m_playerSave = GameManager.GetInstance().m_save;
        
        try
        {
            DynamicLinks.DynamicLinkReceived += OnDynamicLink;
        }
        catch (Exception e)
        {
            Debug.LogError("An exception has ocurred: " + e.Message);
        }
        finally
        {
            // In finally so the user property is still set when subscribing throws.
            StartCoroutine(WaitAndSetUASourceProperty());
        }
        
    }

    private void OnDynamicLink(object sender, EventArgs args)
    {
        try
        {
            // Arguments of another type leave this null, and the exception that follows is caught
            // below with the origin unchanged; a link without an origin value yields the single
            // space GetQueryValue returns.
            var pendingDynamicLinkEvent = args as ReceivedDynamicLinkEventArgs;
            m_strOrigin = URLUtils.GetQueryValue(pendingDynamicLinkEvent.ReceivedDynamicLink.Url.Query, "origin");
            Debug.Log("Application run from following origin: " + m_strOrigin);
            MainAnalyticsService.StaticReportEvent("deepLinkSourceOpened", "deepLinkOrigin", m_strOrigin);
        }
        catch (Exception e)
        {
            Debug.LogError("An exception has ocurred: " + e.Message);
        }
        
    }

    IEnumerator WaitAndSetUASourceProperty()
    {
        //We waif for 10 seconds to make sure deep link has time to be fired and OnDynamicLink is called.
        yield return new WaitForSeconds(10);
        // A link received after the ten seconds changes m_strOrigin but not the stored source for
        // this launch; once stored, a non-empty source is never overwritten here.
        if (m_playerSave.m_strUASource == string.Empty)
        {
            MainAnalyticsService.StaticSetUserProperty("UASource", m_strOrigin);
            MainAnalyticsService.StaticReportEvent("uaSourceSet", "deepLinkOrigin", m_strOrigin);
            m_playerSave.m_strUASource = m_strOrigin;
            Debug.Log("UA origin set to: " + m_strOrigin); 
        }
        else
        {
            MainAnalyticsService.StaticSetUserProperty("UASource", m_playerSave.m_strUASource);
            MainAnalyticsService.StaticReportEvent("uaSourceSet", "deepLinkOrigin", m_playerSave.m_strUASource);
            Debug.Log("UA Origin set from save to: " + m_playerSave.m_strUASource);
        }
    }

    void OnDisable()
    {
        try
        {
            DynamicLinks.DynamicLinkReceived -= OnDynamicLink;
        }
        catch (Exception e)
        {
            Debug.LogError("An exception has ocurred: " + e.Message);
        }
    }
}
