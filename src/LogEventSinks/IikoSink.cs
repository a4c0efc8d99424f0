/*
 * Forwards each Serilog event to the iiko Front host log. It renders the message text and maps the
 * Serilog level onto the host's Error, Info or Warn calls.
 */
using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }
        
        public void Emit(LogEvent logEvent)
        {
            // The provider stored at construction decides how property values are formatted into
            // the text.
            var message = logEvent.RenderMessage(_formatProvider);

            // The exception is passed on only for Error and Fatal levels.
            if (logEvent.Level is LogEventLevel.Error or LogEventLevel.Fatal && logEvent.Exception is not null)
            {
                PluginContext.Log.Error(message, logEvent.Exception);
                return;
            }

            // Reached only without an exception. For example, a Fatal event with no exception is
            // logged as a plain error message.
            if (logEvent.Level is LogEventLevel.Error or LogEventLevel.Fatal)
            {
                PluginContext.Log.Error(message);
                return;
            }

            if (logEvent.Level is LogEventLevel.Information)
            {
                PluginContext.Log.Info(message);
                return;
            }

            // Every other level, including Debug and Verbose, is written as a warning.
            PluginContext.Log.Warn(message);
        }
    }
}
