/*
 * Starts the Facebook SDK, reports app activation, reads a deferred app link once startup
 * succeeds, and logs level and rating events. Initialize registers the instance. It then either
 * starts asynchronous SDK startup, where OnInitCompleted does the activation and deep-link lookup,
 * or activates at once when the SDK is already up. A deep link carrying an origin value is
 * reported to analytics and stored in the player save as the acquisition source. Static helpers
 * let other code log events through the registered instance.
 */
using UnityEngine;
public class FacebookService : Singleton<FacebookService> {
   
    public void Initialize() {
        Singleton<FacebookService>.Instance = this;
        if (!Facebook.Unity.FB.IsInitialized){
              Debug.Log("Facebook not initialized - proceeding with initialization");
              
              // Startup is asynchronous, so activation waits for OnInitCompleted.
              Facebook.Unity.FB.Init(OnInitCompleted) ;
          }
         else{
            Debug.Log("Facebook service already initialized - proceeding with app activation");
            Facebook.Unity.FB.ActivateApp();
           
         }
     }
 

     private void OnInitCompleted(){
           
         if (Facebook.Unity.FB.IsInitialized){
                Debug.Log("Facebook service initialization completed - proceeding with app activation");
                 Facebook.Unity.FB.ActivateApp();
                 // Get deeplink
                 Facebook.Unity.FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback);
         }
         else{
             Debug.LogWarning("Failed to initialize facebook service");
         }  
     }

     /// <summary>
     /// Acts only on a non-null link whose URL contains "origin"; any other result is ignored.
     /// </summary>
     void DeepLinkCallback(Facebook.Unity.IAppLinkResult result)
        {
            // Received the deferred deep link fron facebook servers
        if (result != null && result.TargetUrl != null && result.TargetUrl.Contains("origin"))
        {
         // Fetch deeplink value
         string queryVal = URLUtils.GetQueryValue(result.TargetUrl, "origin");
         Debug.Log("Application run from following origin: " + queryVal);
         MainAnalyticsService.StaticReportEvent("deepLinkSourceOpened", "deepLinkOrigin", queryVal);
         //save deeplink
         PlayerSave save = GameManager.GetInstance().m_save;
         // Only the first recorded source is kept, so later deep links never overwrite it.
         if (save.m_strUASource == string.Empty)  save.m_strUASource = queryVal;
        }
      }

     public void LevelAchieved(int lvl){
         // The level number travels in the "fb_level" parameter of the achieved-level event.
         System.Collections.Generic.Dictionary<string, object> p =  new System.Collections.Generic.Dictionary<string, object>();
         p["fb_level"] = lvl;
         Facebook.Unity.FB.LogAppEvent(Facebook.Unity.AppEventName.AchievedLevel,parameters:p) ;
     }

     public void GameRated(){
         Facebook.Unity.FB.LogAppEvent(Facebook.Unity.AppEventName.Rated);
     }

     /// <summary>
     /// Both static helpers use the instance that Initialize stored, so they depend on Initialize
     /// having run.
     /// </summary>
     public static void OnGameRated(){
         Singleton<FacebookService>.Instance.GameRated();
     }
     public static void OnLevelAchieved(int lvl){
         Singleton<FacebookService>.Instance.LevelAchieved(lvl);
     }
}
