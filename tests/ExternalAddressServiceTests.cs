using System;
using System.IO;
using Brarovo.Front.Api;
using Brarovo.Front.Api.ExternalAddressService;
using Brarovo.Front.Api.ExternalAddressService.Adapters;
using braratroTransport.GeolocationService;
using Xunit;

namespace Brarovo.Front.Api.Tests
{
    public class ExternalAddressServiceTests
    {
        [Fact]
        public void SearchGivesHintsOfMatchingAddressesUntilUnloaded()
        {
            using var geolocation = GeolocationService.Start();
            var plugin = new ExternalAddressService.ExternalAddressService();

            Assert.Equal(
                [
                    ("Saint Petersburg, Nevsky prospekt, 28", "191186", "Russia", "Saint Petersburg", 59.935704m, 30.325913m, "Nevsky prospekt", ("28", "", "Nevsky prospekt, 28", "", "Nevsky 28", "Saint Petersburg, Russia", (int?)350)),
                    ("Saint Petersburg, Nevsky prospekt, 114, building 2", "191025", "Russia", "Saint Petersburg", 59.931267m, 30.355487m, "Nevsky prospekt", ("114", "2", "", "", "", "", (int?)null)),
                ],
                PluginContext.Operations.SearchAddresses("nevsky"));
            Assert.Empty(PluginContext.Operations.SearchAddresses("nowhere"));

            // Disposing the plug-in alone empties the search, even though the geolocation
            // operation is still registered.
            plugin.Dispose();
            Assert.Empty(PluginContext.Operations.SearchAddresses("nevsky"));
        }

        [Fact]
        public void FailedCloudCallReachesCallerAndLog()
        {
            var log = new StringWriter();
            Console.SetOut(log);
            using var plugin = new ExternalAddressService.ExternalAddressService();

            var e = Assert.Throws<CloudApi.Client.ExternalOperationCallingException>(() => PluginContext.Operations.SearchAddresses("nevsky"));

            var inner = Assert.IsType<Exceptions.ExternalOperationCallingException>(e.InnerException);
            Assert.Equal(inner.Reason, e.Reason);
            Assert.Equal(inner.Message, e.Message);
            // The expected line follows FrontLog's format: the cloud client's failure message,
            // then the exception's message.
            Assert.Contains($"ERROR Cloud method PluginsGeolocation/GetAddressHints failed: {inner.Reason} {inner.Message}", log.ToString());
        }

        [Fact]
        public void AdapterRegistersOperationUntilDisposed()
        {
            var adapter = new FrontExternalOperationsAdapter();
            using (adapter.RegisterExternalOperation<string, string>("Service", "Greet", name => $"Hello, {name}"))
            {
                Assert.Equal("Hello, Anna", adapter.CallExternalOperation<string, string>(1, "Service", "Greet", "Anna"));
            }

            // After its registration is disposed, the call fails with the cloud client's exception
            // type rather than Front's.
            Assert.Throws<CloudApi.Client.ExternalOperationCallingException>(() => adapter.CallExternalOperation<string, string>(1, "Service", "Greet", "Anna"));
        }
    }
}
