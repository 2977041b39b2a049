/*
 * Tests the plugin's EntryPoint by playing the host. Each test puts a recording host log and a
 * fixed terminal, terminals group and restaurant into the static PluginContext, constructs
 * EntryPoint and checks what reached the host log or Sentry. PluginContext and Serilog's static
 * Log are shared by the whole process, so the assembly attribute runs the tests one at a time;
 * otherwise one test's messages could land in another test's log. The assertions fix the start and
 * stop messages and their order, IikoSink's level mapping and the tags on Sentry events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Sentry;
using Serilog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One record serves as both terminal and terminals group, because both interfaces ask only for an
/// Id and a Name.
/// </summary>
record Terminal(Guid Id, string Name) : ITerminal, ITerminalsGroup;
record Restaurant(string Name, string DepartmentCode, string CompanyName, Guid DepartmentId) : IRestaurant;
/// <summary>
/// Answers the three host queries with the values given at construction, so each test decides what
/// the plugin sees of terminal, group and restaurant.
/// </summary>
record Host(ITerminal Terminal, ITerminalsGroup Group, IRestaurant Restaurant) : IOperationService
{
    public ITerminal GetHostTerminal() => Terminal;
    public ITerminalsGroup GetHostTerminalsGroup() => Group;
    public IRestaurant GetHostRestaurant() => Restaurant;
}

/// <summary>
/// Keeps one (level, message, exception) entry per call, in call order. Only the two-argument Error
/// keeps an exception. Messages projects the texts so tests can search them or take the last ones.
/// </summary>
class HostLog : List<(string Level, string Message, Exception Exception)>, ILog
{
    public void Info(string message) => Add(("Info", message, null));
    public void Warn(string message) => Add(("Warn", message, null));
    public void Error(string message) => Add(("Error", message, null));
    public void Error(string message, Exception exception) => Add(("Error", message, exception));
    public List<string> Messages => this.Select(e => e.Message).ToList();
}

// Acts as the host after it has granted the licence module.
public class PluginTests
{
    /// <summary>
    /// Static, so it is shared by all tests in a run; the Sentry test compares event tags against
    /// its Id and name.
    /// </summary>
    static readonly Terminal HostTerminal = new(Guid.NewGuid(), "Till 1");
    /// <summary>
    /// xUnit creates a new PluginTests instance for each test, so each test starts with an empty
    /// host log.
    /// </summary>
    readonly HostLog _log = new();

    /// <summary>
    /// Fills the static host context before constructing EntryPoint, because the tests expect the
    /// start, or its failure, to be logged during construction. With withOperations false,
    /// Operations is null.
    /// </summary>
    EntryPoint Start(ITerminalsGroup group, bool withOperations = true)
    {
        PluginContext.Log = _log;
        PluginContext.Operations = withOperations
            ? new Host(HostTerminal, group, new Restaurant("Cafe", "D7", "Company", Guid.NewGuid()))
            : null;
        return new EntryPoint();
    }

    [Fact]
    public void Start_LogsProjectAndIntegrationStart()
    {
        using (Start(new Terminal(Guid.NewGuid(), "Hall")))
        {
            Assert.Contains("Start project:iiko-sailplay, version:0.33.4, env:dev", _log.Messages);
            Assert.Contains(_log.Messages, m => m.StartsWith("SailPlay integration starts"));
            Assert.DoesNotContain(_log, e => e.Level == "Error");
        }
    }

    [Fact]
    public void FailedStart_IsLoggedAndDisposeStillStops()
    {
        // Without Operations the start is expected to fail inside the constructor and to be logged
        // as an Error carrying a NullReferenceException, not thrown to the caller.
        var plugin = Start(null, withOperations: false);
        Assert.Contains(_log, e => e.Level == "Error" && e.Exception is NullReferenceException);
        plugin.Dispose();
        // Even after that failed start, Dispose is expected to end with the plugin's stop message.
        Assert.Equal("Plugin stopped.", _log.Messages.Last());
    }

    [Fact]
    public void Stop_LogsIntegrationStopThenPluginStopped()
    {
        Start(new Terminal(Guid.NewGuid(), "Hall")).Dispose();
        // The integration's stop must come just before the plugin's own stop message, and as the
        // last two entries.
        Assert.Equal(["SailPlay integration stops", "Plugin stopped."], _log.Messages.TakeLast(2));
        // A warning on the static Serilog logger after Dispose must add nothing to the host log.
        Log.Warning("after stop");
        Assert.Equal("Plugin stopped.", _log.Messages.Last());
    }

    [Fact]
    public void IikoSink_MapsLevelsOntoHostLog()
    {
        PluginContext.Log = _log;
        var exception = new InvalidOperationException();
        // The logger is disposed before the assertion so its sink has handled every event. The
        // comma separator shows that the sink renders values with the given provider, so 1.5
        // appears as 1,5.
        using (var logger = new LoggerConfiguration().MinimumLevel.Verbose()
                   .WriteTo.IikoSink(new NumberFormatInfo { NumberDecimalSeparator = "," }).CreateLogger())
        {
            logger.Error(exception, "failed {Value}", 1.5);
            logger.Error("failed");
            logger.Information("info {Value}", 1.5);
            logger.Warning("warning");
            logger.Fatal("fatal");
        }
        // Expected mapping: Error, with or without an exception, goes to Error, Information to
        // Info, and both Warning and Fatal to Warn. The entries keep the order in which they were
        // logged.
        Assert.Equal(
            [("Error", "failed 1,5", exception), ("Error", "failed", null), ("Info", "info 1,5", null),
             ("Warn", "warning", null), ("Warn", "fatal", null)],
            _log);
    }

    [Fact]
    public void Sentry_CapturesWarningsWithHostTags()
    {
        var captured = new List<SentryEvent>();
        // A null terminals group with working Operations still lets the start succeed; the group
        // name tag is then expected to be empty.
        using (Start(null))
        {
            // The processor records each event and returns null, which makes Sentry drop the
            // event, so nothing is sent.
            SentrySdk.ConfigureScope(scope => scope.AddEventProcessor(e => { captured.Add(e); return null; }));
            Log.Warning("warning {Value}", 1);
            // Assert.Single below expects only the warning to become a Sentry event, not this
            // Information line.
            Log.Information("info");
        }
        Assert.Contains("Start project:iiko-sailplay, version:0.33.4, env:dev", _log.Messages);
        var sentryEvent = Assert.Single(captured);
        Assert.Equal("warning 1", sentryEvent.Message.Message);
        Assert.Equal(SentryLevel.Warning, sentryEvent.Level);
        // The terminal's Guid is compared in its default string form.
        Assert.Equal(HostTerminal.Id.ToString(), sentryEvent.Tags["TerminalId"]);
        Assert.Equal("Till 1", sentryEvent.Tags["TerminalName"]);
        Assert.Equal("Cafe", sentryEvent.Tags["RestaurantName"]);
        Assert.True(string.IsNullOrEmpty(sentryEvent.Tags.GetValueOrDefault("TerminalsGroupName")));
    }
}
