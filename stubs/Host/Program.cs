// Stands in for iikoFront: loads the plugin on the given terminal and restaurant, and unloads it after Enter.
using System;
using Resto.Front.Api;

PluginContext.Log = new ConsoleLog();
PluginContext.Operations = new Operations(new Terminal(Guid.NewGuid(), args[0]), new Restaurant(args[1], args[2]));

using (new Plugin.EntryPoint())
    Console.ReadLine();

public record Terminal(Guid Id, string Name) : ITerminal;

public record Restaurant(string Name, string DepartmentCode) : IRestaurant;

public record Operations(ITerminal Terminal, IRestaurant Restaurant) : IOperationService
{
    public ITerminal GetHostTerminal() => Terminal;

    public IRestaurant GetHostRestaurant() => Restaurant;
}

public class ConsoleLog : ILog
{
    public void Info(string message) => Console.WriteLine($"INFO  {message}");

    public void Warn(string message) => Console.WriteLine($"WARN  {message}");

    public void Error(string message) => Console.WriteLine($"ERROR {message}");

    public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message} {exception}");
}
