namespace Nop.Plugin.TeldeRio.Core.Services;

public interface IShipmentTrackerService
{
    Task<string> GetTrackingUrlByTrackingNumberAsync(string trackingNumber);

    /// <summary>
    /// Despite the name, the first parameter is the tracking number and the second the URL.
    /// </summary>
    Task SetTrackingNumberByTrackingUrlAsync(string trackingNumber, string trackingUrl);
}
