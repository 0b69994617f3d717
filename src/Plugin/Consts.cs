/*
 * Holds the constants that the entry point uses for the license module id, the logger's enrichment
 * properties, the Sentry sink settings and the startup log line.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;

        public const string SentryDsn = "https://00000000000000000000000000000000@sentry.example/15";

        public const string ElkUrl = "https://elk.example";

        public const string ReleaseVersion = "10.13.33";

        /// <summary>
        /// Serves both as the Sentry environment and as the ReleaseType property on every log
        /// event.
        /// </summary>
        public const string ReleaseType = "dev";

        public const string ProjectName = "iiko-sailplay";

        public const string SourceName = "plugin";

        public const string PluginName = "Plugin.SailPlayPlugin";
    }
}
