// Does the terminal's part: sets the plugin's context, loads the plugin and unloads it.
// Arguments: terminal name, restaurant name, department code. Without them no operation service is
// set, as on a terminal that cannot tell what it is.
using System;
using Resto.Front.Api;

PluginContext.Log = new TerminalLog();
if (args.Length == 3)
{
    PluginContext.Operations = new OperationService(new Terminal(Guid.NewGuid(), args[0]), new Restaurant(args[1], args[2]));
}

var plugin = new Plugin.EntryPoint();
plugin.Dispose();
