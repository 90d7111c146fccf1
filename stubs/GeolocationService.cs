// Small working replacement for the cloud's geolocation service: its contracts, and the address hints
// operation served, as the cloud API plug-in would serve it, from a few addresses written here.
using System;
using System.Linq;
using Brarovo.Front.Api;
using Brarovo.Front.Api.CloudApi.Client;
using braratroTransport.GeolocationService.Contracts.FrontPlugin;

namespace braratroTransport.GeolocationService.Contracts.FrontPlugin
{
    public enum AddressHintsServiceType
    {
        OrderPlacing,
    }

    public sealed record AddressHintsRequest(string SearchString, AddressHintsServiceType ServiceType, decimal? Latitude, decimal? Longitude);

    public sealed record AddressHintsResponse(Location[] Locations);

    public sealed record Location(string Value, string Postcode, string Country, string City, decimal Latitude, decimal Longitude, string Street, string House, string Building, string Line1, string Line2, string Title, string Subtitle, int? Distance);
}

namespace braratroTransport.GeolocationService
{
    public static class GeolocationService
    {
        private static readonly Location[] Addresses =
        [
            new("Saint Petersburg, Nevsky prospekt, 28", "191186", "Russia", "Saint Petersburg", 59.935704m, 30.325913m, "Nevsky prospekt", "28", null, "Nevsky prospekt, 28", null, "Nevsky 28", "Saint Petersburg, Russia", 350),
            new("Saint Petersburg, Nevsky prospekt, 114, building 2", "191025", "Russia", "Saint Petersburg", 59.931267m, 30.355487m, "Nevsky prospekt", "114", "2", null, null, null, null, null),
            new("Moscow, Tverskaya street, 7", "125009", "Russia", "Moscow", 55.758463m, 37.611105m, "Tverskaya street", "7", null, "Tverskaya street, 7", "office 3", "Tverskaya street, 7", "Moscow", 1200),
        ];

        public static IDisposable Start() => PluginContext.Operations.RegisterExternalOperation<AddressHintsRequest, AddressHintsResponse>(
            serviceName: CloudApiClient.CloudApiServiceName,
            operationName: "PluginsGeolocation/GetAddressHints",
            handler: tuple => new AddressHintsResponse(Addresses.Where(address => tuple.Item1.SearchString.Split(' ', StringSplitOptions.RemoveEmptyEntries).All(word => address.Value.Contains(word, StringComparison.OrdinalIgnoreCase))).ToArray()),
            binder: null,
            surrogateSelector: null);
    }
}
