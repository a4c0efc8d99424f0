using Plugin;
using Serilog;

namespace SailPlayPlugin
{
    public static class PluginContext
    {
        internal static ILogger Logger { get; set; }

        /// <summary>
        /// Makes the plugin's logger from the Serilog pipeline that EntryPoint set up just before.
        /// </summary>
        public static void Initialize()
        {
            Logger = Log.ForContext("PluginName", Consts.PluginName);
        }
    }
}
