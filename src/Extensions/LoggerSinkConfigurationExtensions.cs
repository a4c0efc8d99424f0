/*
 * Adds WriteTo.IikoSink() to Serilog's configuration chain, passing an optional format provider on
 * to the new IikoSink.
 */
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;
using System;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(new IikoSink(formatProvider));
        }
    }
}
