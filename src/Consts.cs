/*
 * Holds compile-time constants for the plugin: its license module id, the Sentry and log
 * endpoints, and the release tags attached to logs.
 */
namespace Plugin
{
	public static class Consts
	{
		public const int PluginLicenseModuleId = 21016318;
		public const string SentryDsn = "https://SENTRY_PUBLIC_KEY_PLACEHOLDER@sentry.example/56";
		public const string ElkUrl = "https://elk.example";
		public const string ReleaseVersion = "1.6.4";
		public const string ReleaseType = "dev";
		public const string ProjectName = "iiko-sailplay";
		public const string SourceName = "plugin";
		public const string PluginName = "SailPlayPlugin";
	}
}
