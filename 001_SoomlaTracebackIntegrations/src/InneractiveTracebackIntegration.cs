/*
 * Describes the Inneractive integration for Soomla Traceback by reporting its identifier, display
 * name, version and the native iOS and Android library paths it depends on. A single instance is
 * created lazily.
 */
namespace Soomla.Traceback.Integrations
{
	public class InneractiveTracebackIntegration : NativeTracebackIntegration 
	{
		private const string TAG = "SoomlaTraceback InneractiveIntegration";
		
		private static InneractiveTracebackIntegration instance = null;
		
		private InneractiveTracebackIntegration() {}

		/// <summary>
		/// The instance is built on the first read and reused afterwards. The private constructor
		/// means only this class can create one.
		/// </summary>
		private static InneractiveTracebackIntegration Instance {
			get {
				if(instance == null) {
					instance = new InneractiveTracebackIntegration();
				}
				return instance;
			}
		}
		
		public override string GetIntegrationName() {
			return "inneractive";
		}
		
		public override string GetIntegrationDisplayName() {
			return "Inneractive";
		}
		
		public override string GetIntegrationVersion() {
			return "2.0.1";
		}

		/// <summary>
		/// Gets the native dependencies for Traceback.
		/// </summary>
		/// <returns>The native dependencies required for Traceback.</returns>
		public override string[] GetDependencies() {
			// One path per platform: the iOS static library and the Android jar.
			return new string[] {
				"Plugins/iOS/SoomlaTraceback/libInneractiveTracebackIntegration.a",
				"Plugins/Android/SoomlaTraceback/libs/InneractiveTracebackIntegration.jar"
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
