/*
 * Adds an IikoSink method to Serilog's WriteTo configuration, so the host log can be chained like
 * any other sink; the optional format provider is used when messages are rendered.
 */
using System;
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration, IFormatProvider formatProvider = null)
        {
            return loggerConfiguration.Sink(new IikoSink(formatProvider));
        }
    }
}
