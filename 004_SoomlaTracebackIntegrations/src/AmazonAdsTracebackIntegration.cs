/*
 * Describes one ad network to the traceback layer by overriding the base integration's getters
 * with fixed values: internal and display names, a version string and native library paths. The
 * only state is a lazily created single instance, so the getters can be called in any order.
 */
using Soomla.Traceback;

namespace Soomla.Traceback.Integrations
{
    public class AmazonAdsTracebackIntegration : NativeTracebackIntegration
    {
        private const string TAG = "SoomlaTraceback AmazonAdsIntegration";

        private static AmazonAdsTracebackIntegration instance = null;
        private AmazonAdsTracebackIntegration()  {
        }
        /// <summary>
        /// Builds the object on first read and returns that same object afterwards; the private
        /// constructor makes this the only way to get one.
        /// </summary>
        private static AmazonAdsTracebackIntegration Instance {
            get {
                if (AmazonAdsTracebackIntegration.instance == null) {
                    AmazonAdsTracebackIntegration.instance =
                        new AmazonAdsTracebackIntegration ();
                }
                return AmazonAdsTracebackIntegration.instance;
            }
        }

        public override string GetIntegrationName() {
            return "amazonads";
        }

        public override string GetIntegrationDisplayName() {
            return "AmazonAds";
        }

        public override string GetIntegrationVersion() {
            return "3.0.1";
        }

        /// <summary>
        /// Lists the iOS static library first, then the Android jar; both paths sit under Plugins.
        /// </summary>
        public override string[] GetDependencies() {
            return new string[]{
                "Plugins/iOS/SoomlaTraceback/libAmazonAdsTracebackIntegration.a",
                "Plugins/Android/SoomlaTraceback/libs/AmazonAdsTracebackIntegration.jar"
            };
        }

        public override string GetiOSClassName() {
            return "";
        }

        public override string GetAndroidClassName() {
            return "";
        }
    }
}
