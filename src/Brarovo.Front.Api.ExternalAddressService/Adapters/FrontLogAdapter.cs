/*
 * Implements the cloud client's logging interface by passing each message, and the exception where
 * one is given, unchanged to the plugin host's log at the same level.
 */
using System;
using Brarovo.Front.Api.CloudApi.Client;

namespace Brarovo.Front.Api.ExternalAddressService.Adapters
{
    public class FrontLogAdapter : ICloudApiClientLog
    {
        public void Info(string message)
        {
            PluginContext.Log.Info(message);
        }

        public void Warn(string message)
        {
            PluginContext.Log.Warn(message);
        }

        public void Error(string message)
        {
            PluginContext.Log.Error(message);
        }

        public void Error(string message, Exception exception)
        {
            PluginContext.Log.Error(message, exception);
        }
    }
}
