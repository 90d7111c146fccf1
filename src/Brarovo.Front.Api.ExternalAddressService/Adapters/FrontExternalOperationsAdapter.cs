/*
 * Bridges the cloud API client's external-operation interface onto the plugin host by forwarding
 * outgoing calls and handler registrations to PluginContext.Operations. Each outgoing call goes
 * through the host's main terminal. The host's calling exception is rethrown as the cloud client's
 * own exception type, so callers of this adapter catch that type.
 */
using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.CloudApi.Client;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Exceptions;

namespace Brarovo.Front.Api.ExternalAddressService.Adapters
{
    public class FrontExternalOperationsAdapter : ICloudApiExternalOperations
    {
        public TResponse CallExternalOperation<TRequest, TResponse>(
            int pluginModuleId        
            , string serviceName      
            , string operationName    
            , TRequest request
            , SerializationBinder binder = null
        )
        {
            // The main terminal is read before the try block, so a failure here escapes as-is
            // rather than as the client's exception.
            ITerminal mainTerminal = PluginContext.Operations.GetHostTerminalsGroup().MainTerminal;
            try
            {
                return PluginContext.Operations.CallExternalOperation<TRequest, TResponse>(
                      pluginModuleId:  pluginModuleId
                    , serviceName:     serviceName
                    , operationName:   operationName
                    , request:         request
                    , terminal:        mainTerminal
                    , binder:          binder
                    , surrogateSelector: null
                );
            }
            catch (Exceptions.ExternalOperationCallingException e)
            {
                // Reason and message are copied, and the host exception is kept as the inner
                // exception so its original stack stays reachable.
                throw new CloudApi.Client.ExternalOperationCallingException(
                    reason: e.Reason
                    , message: e.Message
                    , innerException: e
                );
            }
            
        }

        public IDisposable RegisterExternalOperation<TRequest, TResponse>(
              string serviceName
            , string operationName
            , Func<TRequest, TResponse> callback
        )
        {
            return PluginContext.Operations.RegisterExternalOperation<TRequest, TResponse>(
                serviceName: serviceName
                , operationName: operationName
                , handler: tuple => callback(tuple.Item1)
                , binder: null
                , surrogateSelector: null
            );
        }
    }
}
