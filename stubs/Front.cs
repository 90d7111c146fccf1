// Stand-in for Brarovo Front, the point-of-sale program that loads the plug-in: one terminal, the main one
// of its group, with the plug-in API members that the plug-in calls and Front's own delivery address search.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Exceptions;
using AddressHint = (string, string, string, string, decimal, decimal, string, (string, string, string, string, string, string, int?));

namespace Brarovo.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static FrontOperations Operations { get; } = new FrontOperations();
        public static FrontLog Log { get; } = new FrontLog();
    }

    public class FrontLog
    {
        public void Info(string message) => Console.WriteLine($"INFO {message}");

        public void Warn(string message) => Console.WriteLine($"WARN {message}");

        public void Error(string message, Exception exception = null) => Console.WriteLine($"ERROR {message} {exception?.Message}");
    }

    public class FrontOperations
    {
        private readonly TerminalsGroup hostTerminalsGroup = new TerminalsGroup(new Terminal());
        private readonly Dictionary<(string, string), Delegate> externalOperations = new();
        private readonly List<Func<string, AddressHint[]>> addressSearchProviders = new();

        public TerminalsGroup GetHostTerminalsGroup() => hostTerminalsGroup;

        public TResponse CallExternalOperation<TRequest, TResponse>(int pluginModuleId, string serviceName, string operationName, TRequest request, ITerminal terminal, SerializationBinder binder, ISurrogateSelector surrogateSelector)
        {
            if (!externalOperations.TryGetValue((serviceName, operationName), out var handler))
            {
                throw new ExternalOperationCallingException(reason: "OperationNotRegistered", message: $"No plug-in serves {serviceName}/{operationName}");
            }
            return ((Func<(TRequest, ITerminal), TResponse>)handler)((request, terminal));
        }

        public IDisposable RegisterExternalOperation<TRequest, TResponse>(string serviceName, string operationName, Func<(TRequest, ITerminal), TResponse> handler, SerializationBinder binder, ISurrogateSelector surrogateSelector)
        {
            externalOperations.Add((serviceName, operationName), handler);
            return new Registration(() => externalOperations.Remove((serviceName, operationName)));
        }

        public IDisposable RegisterExternalAddressSearchProvider(Func<string, AddressHint[]> provider)
        {
            addressSearchProviders.Add(provider);
            return new Registration(() => addressSearchProviders.Remove(provider));
        }

        // Front's order screen: the delivery address search on the text typed.
        public AddressHint[] SearchAddresses(string text) => addressSearchProviders.SelectMany(provider => provider(text)).ToArray();

        private sealed class Registration(Action remove) : IDisposable
        {
            public void Dispose() => remove();
        }
    }
}

namespace Brarovo.Front.Api.Attributes
{
    public sealed class PluginLicenseModuleIdAttribute(int moduleId) : Attribute
    {
    }
}

namespace Brarovo.Front.Api.Data.Organization
{
    public interface ITerminal
    {
    }

    public sealed class Terminal : ITerminal
    {
    }

    public sealed record TerminalsGroup(ITerminal MainTerminal);
}

namespace Brarovo.Front.Api.Exceptions
{
    public class ExternalOperationCallingException(string reason, string message) : Exception(message)
    {
        public string Reason { get; } = reason;
    }
}
