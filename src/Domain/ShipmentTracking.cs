using Nop.Core;

namespace Nop.Plugin.TeldeRio.Domain
{
    /// <summary>
    /// Holds a tracking number together with its tracking URL.
    /// </summary>
    public class ShipmentTracking : BaseEntity
    {
        public string TrackingNumber { get; set; }

        public string TrackingUrl { get; set; }
    }
}
