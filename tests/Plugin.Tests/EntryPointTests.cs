/*
 * Tests the plugin's EntryPoint against a recording ILog. Before each EntryPoint is created, the
 * constructor puts that log and a host terminal "Terminal 1" at restaurant "Cafe" into the static
 * Resto.Front.Api.PluginContext. The tests then read the recorded (level, message, exception)
 * tuples to check the start line, the order of the stop lines, how Serilog levels map onto ILog
 * calls, and that a failed start is logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using Resto.Front.Api;
using Serilog;
using Xunit;

namespace Plugin.Tests
{
    public class EntryPointTests
    {
        private readonly RecordingLog _log = new RecordingLog();

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with an empty log and
        /// fresh operations. Because PluginContext is static, this reset is also what keeps the
        /// null Operations set by the start-failure test from reaching later tests.
        /// </summary>
        public EntryPointTests()
        {
            PluginContext.Log = _log;
            PluginContext.Operations = new Operations(new Terminal(Guid.NewGuid(), "Terminal 1"), new Restaurant("Cafe", "D01"));
        }

        [Fact]
        public void StartWritesTheSailPlayLineWithReleaseAndTerminal()
        {
            // The assertion runs inside the using block, before Dispose, so it can only match the
            // start line.
            using (new EntryPoint())
                Assert.Contains(_log.Lines, line => line.Level == "Info" && line.Message.Contains("3.15.0") && line.Message.Contains("Terminal 1"));
        }

        [Fact]
        public void StopWritesTheSailPlayStopLineThenPluginStopped()
        {
            new EntryPoint().Dispose();

            // ^2 and ^1 count from the end of the list: the SailPlay stop line must come directly
            // before the final "Plugin stopped." line.
            Assert.Equal(("Info", "SailPlay plugin stopped.", null), _log.Lines[^2]);
            Assert.Equal(("Info", "Plugin stopped.", null), _log.Lines[^1]);
        }

        [Fact]
        public void SerilogLevelsReachTheMatchingIikoLogCalls()
        {
            var exception = new InvalidOperationException("failed");

            using (new EntryPoint())
            {
                // These calls go through the static Serilog Log, so the asserts below expect the
                // plugin to route Serilog into PluginContext.Log, with Error passing the exception
                // only when one is given.
                Log.Error(exception, "with exception");
                Log.Error("without exception");
                Log.Warning("warning");
            }

            Assert.Contains(("Error", "with exception", exception), _log.Lines);
            Assert.Contains(("Error", "without exception", null), _log.Lines);
            Assert.Contains(("Warn", "warning", null), _log.Lines);
        }

        [Fact]
        public void StartFailureIsWrittenToTheIikoLog()
        {
            PluginContext.Operations = null;

            // The EntryPoint is neither kept nor disposed. The test expects the constructor to
            // return normally, with the failure recorded as exactly one Error line carrying a
            // NullReferenceException.
            new EntryPoint();

            Assert.IsType<NullReferenceException>(Assert.Single(_log.Lines, line => line.Level == "Error").Exception);
        }

        private class RecordingLog : ILog
        {
            /// <summary>
            /// Tuples compare by value, so the Equal and Contains checks match the level, the
            /// message and the same exception instance.
            /// </summary>
            public readonly List<(string Level, string Message, Exception Exception)> Lines = new();

            public void Info(string message) => Lines.Add(("Info", message, null));

            public void Warn(string message) => Lines.Add(("Warn", message, null));

            public void Error(string message) => Lines.Add(("Error", message, null));

            public void Error(string message, Exception exception) => Lines.Add(("Error", message, exception));
        }
    }
}
