/*
 * Compile-time settings shared by the plugin: the license module id, log endpoints, release
 * metadata, and the names used as log tags.
 */
namespace Plugin
{
	public static class Consts
	{
		public const int PluginLicenseModuleId = 21016318;

		public const string SentryDsn = "https://PUBLIC_KEY@sentry.example/1";
		public const string ElkUrl = "https://logs.example";

		public const string ReleaseVersion = "3.15.0";
		public const string ReleaseType = "official";

		public const string ProjectName = "iiko-sailplay";
		public const string SourceName = "plugin";
		public const string PluginName = "SailPlayPlugin";
	}
}
