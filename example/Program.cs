// Does Front's part: starts the geolocation stand-in, loads the plug-in, and runs Front's delivery address search on each argument.
using System;
using Brarovo.Front.Api;
using braratroTransport.GeolocationService;

// The geolocation operation must be registered before any search, or the cloud call throws and
// ends the loop.
using (GeolocationService.Start())
using (new Brarovo.Front.Api.ExternalAddressService.ExternalAddressService())
{
    foreach (var text in args)
    {
        Console.WriteLine(text);
        foreach (var hint in PluginContext.Operations.SearchAddresses(text))
        {
            Console.WriteLine($"    {hint}");
        }
    }
}
