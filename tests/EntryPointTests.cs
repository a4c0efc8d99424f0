/*
 * Drives the plugin's entry point the way the terminal does: each test sets the host's
 * PluginContext with a recording log and, optionally, an operation service, constructs EntryPoint,
 * and checks the lines the log receives. They cover the start line, a start without operations,
 * the order of lines on Dispose, and how Serilog levels reach the terminal log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin;
using Resto.Front.Api;
using Xunit;

// One class, so its tests, which share PluginContext, Serilog.Log and the Sentry SDK, never run in parallel.
public class EntryPointTests
{
    private const string StartLine = "Info Plugin started: iiko-sailplay dev 1.6.17";

    private readonly RecordingLog log = new RecordingLog();

    /// <summary>
    /// The log is set before EntryPoint is constructed so the constructor's own lines are recorded;
    /// Operations is set to null when not wanted, replacing what an earlier test left.
    /// </summary>
    private EntryPoint Start(bool withOperations)
    {
        PluginContext.Log = log;
        PluginContext.Operations = withOperations
            ? new OperationService(new Terminal(Guid.NewGuid(), "Front 1"), new Restaurant("Harbour Cafe", "HC-01"))
            : null;
        return new EntryPoint();
    }

    [Fact]
    public void Start_LogsStartLine_AndSurvivesTerminalWithoutOperations()
    {
        Start(true).Dispose();
        Assert.Contains(StartLine, log.Lines);

        log.Lines.Clear();
        var plugin = Start(false);
        Assert.DoesNotContain(StartLine, log.Lines);
        // Without operations, exactly one line is logged, an error carrying an exception, in place
        // of the start line.
        Assert.StartsWith("Error+ ", Assert.Single(log.Lines));
        plugin.Dispose();
    }

    [Fact]
    public void Dispose_StopsThenReleasesThenEnds_EvenAfterFailedStart()
    {
        Start(true).Dispose();
        // Skip(1) drops the start line, the only line logged before Dispose.
        Assert.Equal(
            new[] { "Info Plugin stopping", "Info Plugin session released", "Info Plugin stopped." },
            log.Lines.Skip(1));

        var plugin = Start(false);
        // Clearing here leaves only Dispose's lines: an error with an exception first, then the
        // end line.
        log.Lines.Clear();
        plugin.Dispose();
        Assert.StartsWith("Error+ ", log.Lines.First());
        Assert.Equal("Info Plugin stopped.", log.Lines.Last());
    }

    [Fact]
    public void IikoSink_MapsLevelsOntoTerminalLog()
    {
        var plugin = Start(true);
        log.Lines.Clear();
        Serilog.Log.Error(new InvalidOperationException(), "Failed {Code}", 1);
        Serilog.Log.Error("Failed {Code}", 2);
        Serilog.Log.Information("Told {Code}", 3);
        Serilog.Log.Warning("Warned {Code}", 4);
        Serilog.Log.Fatal(new TimeoutException(), "Fell {Code}", 5);
        plugin.Dispose();

        // Take(5) ignores the lines Dispose adds; Fatal, like Error with an exception, arrives as
        // "Error+".
        Assert.Equal(
            new[] { "Error+ Failed 1", "Error Failed 2", "Info Told 3", "Warn Warned 4", "Error+ Fell 5" },
            log.Lines.Take(5));
        Assert.IsType<TimeoutException>(log.Exception);
    }

    /// <summary>
    /// The terminal log: records each line as its method and message, "Error+" for an error with an exception.
    /// </summary>
    private sealed class RecordingLog : ILog
    {
        public readonly List<string> Lines = new List<string>();
        /// <summary>
        /// Holds only the latest exception, so the Fatal's TimeoutException replaces the earlier
        /// InvalidOperationException.
        /// </summary>
        public Exception Exception;

        public void Error(string message) => Lines.Add("Error " + message);

        public void Error(string message, Exception exception)
        {
            Lines.Add("Error+ " + message);
            Exception = exception;
        }

        public void Info(string message) => Lines.Add("Info " + message);
        public void Warn(string message) => Lines.Add("Warn " + message);
    }
}
