using Serilog;

namespace Plugin.SailPlay
{
    public static class PluginContext
    {
        /// <summary>
        /// Sets up the integration's side; the logger must already exist.
        /// </summary>
        public static void Initialize()
        {
            Log.Information("Host terminal: {TerminalName}", Resto.Front.Api.PluginContext.Operations.GetHostTerminal()?.Name);
        }
    }
}
