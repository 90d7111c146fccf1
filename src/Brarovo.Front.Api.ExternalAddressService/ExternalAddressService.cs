/*
 * Provides address search to the plugin host. On construction it wires a cloud API client to the
 * host through the two adapters. It then registers a lookup that forwards search text to the
 * geolocation service. Results are flattened into tuples, and Dispose releases the registration.
 */
using System;
using System.Linq;
using braratroTransport.GeolocationService.Contracts.FrontPlugin;
using Brarovo.Front.Api.Attributes;
using Brarovo.Front.Api.CloudApi.Client;
using Brarovo.Front.Api.ExternalAddressService.Adapters;

namespace Brarovo.Front.Api.ExternalAddressService
{
    [PluginLicenseModuleId(21049101)]
    public sealed class ExternalAddressService : IFrontPlugin
    {
        private readonly CloudApiClient cloudApiClient;
        private readonly IDisposable _disposable;

        public ExternalAddressService()
        {
            var logAdapter = new FrontLogAdapter();
            var externalOperationsAdapter = new FrontExternalOperationsAdapter();
            cloudApiClient = new CloudApiClient(logAdapter, externalOperationsAdapter);

            // The returned handle is kept so Dispose can undo this registration.
            _disposable = PluginContext.Operations.RegisterExternalAddressSearchProvider
            (
                GetAddresses
            );
        }

        private (string, string, string, string, decimal, decimal, string, (string, string, string, string, string, string, int?))[] GetAddresses(string searchString)
        {
            var request = new AddressHintsRequest(searchString, AddressHintsServiceType.OrderPlacing, null, null);
            // Street and the nested fields pass through EmptyIfNull, so a missing house becomes an
            // empty string, while Value, Postcode, Country and City may stay null.
            return cloudApiClient.Call<AddressHintsRequest, AddressHintsResponse>("PluginsGeolocation/GetAddressHints", request).Locations.Select(x => (x.Value, x.Postcode, x.Country, x.City, x.Latitude, x.Longitude, EmptyIfNull(x.Street), (EmptyIfNull(x.House), EmptyIfNull(x.Building), EmptyIfNull(x.Line1), EmptyIfNull(x.Line2), EmptyIfNull(x.Title), EmptyIfNull(x.Subtitle), x.Distance))).ToArray();
        }

        /// <summary>
        /// Any non-null value is turned into text with ToString.
        /// </summary>
        private static string EmptyIfNull(object value)
        {
            return value == null
                ? string.Empty
                : value.ToString();
        }

        public void Dispose()
        {
            _disposable.Dispose();
        }
    }
}
