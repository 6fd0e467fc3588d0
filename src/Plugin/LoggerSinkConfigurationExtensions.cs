/*
 * Adds WriteTo.IikoSink() to Serilog configuration, registering an IikoSink whose format provider
 * defaults to null.
 */
using System;
using Serilog;
using Serilog.Configuration;
using Plugin.LogEventSinks;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration, IFormatProvider formatProvider = null)
            => loggerConfiguration.Sink(new IikoSink(formatProvider));
    }
}
