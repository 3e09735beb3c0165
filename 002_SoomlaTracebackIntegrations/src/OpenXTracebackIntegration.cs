/*
 * Supplies the fixed identity of the OpenX traceback integration to its NativeTracebackIntegration
 * base: a lowercase key, a display name, a version string and the native library paths for iOS and
 * Android. One shared instance is built lazily through a private property.
 */
namespace Soomla.Traceback.Integrations {
    public class OpenXTracebackIntegration : NativeTracebackIntegration {

        private OpenXTracebackIntegration() {}
        private static OpenXTracebackIntegration instance;
        private static OpenXTracebackIntegration Instance {
            get {
                // The first read creates the instance, and every later read returns that same
                // object.
                if (instance == null) {
                    instance = new OpenXTracebackIntegration();
                }
                return instance;
            }
        }


        private const string TAG = "SoomlaTraceback OpenXIntegration";

        public override string GetIntegrationName() {
            return "openx";
        }

        public override string GetIntegrationDisplayName() {
            return "OpenX";
        }

        public override string GetIntegrationVersion() {
            return "2.0.1";
        }

        public override string[] GetDependencies() {
            // Holds one static library for iOS and one jar for Android, both given as relative
            // paths.
            return new string[] {
    			"Plugins/iOS/SoomlaTraceback/libOpenXTracebackIntegration.a",
    			"Plugins/Android/SoomlaTraceback/libs/OpenXTracebackIntegration.jar"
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
