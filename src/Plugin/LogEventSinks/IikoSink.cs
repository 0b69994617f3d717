/*
 * Serilog sink that renders each event once and forwards the text to the iiko host log. Serilog
 * levels map onto the host's Error, Info and Warn methods.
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
            string renderMessage = logEvent.RenderMessage(_formatProvider);
            // Error and Fatal events keep their exception when one is present.
            if (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)
            {
                PluginContext.Log.Error(renderMessage, logEvent.Exception);
                return;
            }

            // An Error or Fatal event with no exception attached is logged as text only.
            if (logEvent.Level >= LogEventLevel.Error)
            {
                PluginContext.Log.Error(renderMessage);
                return;
            }

            // Only Information maps to Info, so the checks must run from the highest level down.
            if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.Log.Info(renderMessage);
                return;
            }

            // Verbose, Debug and Warning fall through to Warn.
            PluginContext.Log.Warn(renderMessage);
        }
    }
}
