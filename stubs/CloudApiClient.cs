// Small working replacement for the cloud API client library: calls a cloud method as an external operation
// of the cloud API plug-in, through the external operations and the log that the host hands in.
using System;
using System.Runtime.Serialization;

namespace Brarovo.Front.Api.CloudApi.Client
{
    public interface ICloudApiClientLog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }

    public interface ICloudApiExternalOperations
    {
        TResponse CallExternalOperation<TRequest, TResponse>(int pluginModuleId, string serviceName, string operationName, TRequest request, SerializationBinder binder = null);

        IDisposable RegisterExternalOperation<TRequest, TResponse>(string serviceName, string operationName, Func<TRequest, TResponse> callback);
    }

    public class ExternalOperationCallingException(string reason, string message, Exception innerException) : Exception(message, innerException)
    {
        public string Reason { get; } = reason;
    }

    public class CloudApiClient(ICloudApiClientLog log, ICloudApiExternalOperations externalOperations)
    {
        public const int CloudApiPluginModuleId = 21016318;
        public const string CloudApiServiceName = "CloudApi";

        public TResponse Call<TRequest, TResponse>(string method, TRequest request)
        {
            log.Info($"Calling cloud method {method}");
            try
            {
                return externalOperations.CallExternalOperation<TRequest, TResponse>(CloudApiPluginModuleId, CloudApiServiceName, method, request);
            }
            catch (ExternalOperationCallingException e)
            {
                log.Error($"Cloud method {method} failed: {e.Reason}", e);
                throw;
            }
        }
    }
}
