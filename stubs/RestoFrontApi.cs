// Stand-in for Resto.Front.Api, the plugin API that the terminal (the host program) hands to its
// plugins: only the members that this project calls, plus a terminal log and an operation service
// for the host's side. The terminal checks the licence module id when it loads a plugin; nothing
// here checks or passes it.
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public interface ILog
    {
        void Error(string message);
        void Error(string message, Exception exception);
        void Info(string message);
        void Warn(string message);
    }

    public interface IOperationService
    {
        Terminal GetHostTerminal();
        Restaurant GetHostRestaurant();
    }

    /// <summary>
    /// Set by the host before it creates the plugin.
    /// </summary>
    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
    }

    public sealed class Terminal
    {
        public Terminal(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }
        public string Name { get; }
    }

    public sealed class Restaurant
    {
        public Restaurant(string name, string departmentCode)
        {
            Name = name;
            DepartmentCode = departmentCode;
        }

        public string Name { get; }
        public string DepartmentCode { get; }
    }

    /// <summary>
    /// The terminal's log: each line, with its level and any exception, to standard output.
    /// </summary>
    public sealed class TerminalLog : ILog
    {
        public void Error(string message) => Write("ERROR", message);
        public void Error(string message, Exception exception) => Write("ERROR", message + Environment.NewLine + exception);
        public void Info(string message) => Write("INFO", message);
        public void Warn(string message) => Write("WARN", message);

        private static void Write(string level, string message) => Console.WriteLine($"{level} {message}");
    }

    /// <summary>
    /// Returns the terminal and restaurant it was made with.
    /// </summary>
    public sealed class OperationService : IOperationService
    {
        private readonly Terminal terminal;
        private readonly Restaurant restaurant;

        public OperationService(Terminal terminal, Restaurant restaurant)
        {
            this.terminal = terminal;
            this.restaurant = restaurant;
        }

        public Terminal GetHostTerminal() => terminal;
        public Restaurant GetHostRestaurant() => restaurant;
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// Keeps the licence module id that the terminal checks when it loads the plugin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}
