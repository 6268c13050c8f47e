using System.Diagnostics.CodeAnalysis;
using Nop.Core.Domain.Shipping;
using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Extensions
{
    public static class OrderShipModelExtensions
    {
        public static bool IsContainsShipment(this OrderShipModel model)
        {
            // A null Shipments list counts as having no shipments.
            return model.Shipments?.Any() ?? false;
        }

        public static bool TrySelectShipment(this OrderShipmentModel model, IList<Shipment> shipments, [NotNullWhen(true)] out Shipment shipment)
        {
            // The first shipment with an equal tracking number wins, and two null numbers count as
            // equal.
            shipment = shipments.FirstOrDefault(s => s.TrackingNumber == model.TrackingNumber);
            return shipment != null;
        }

        /// <summary>
        /// Copies model values onto the shipment in place and returns whether any changed.
        /// sendEmail is only ever set to true, so it can accumulate across calls. A notes-only
        /// change does not set it.
        /// </summary>
        public static bool IsShipmentChanged(this OrderShipmentModel model, Shipment shipment, ref bool sendEmail)
        {
            bool wasUpdated = false;

            if (shipment.AdminComment != model.ShippingNotes)
            {
                shipment.AdminComment = model.ShippingNotes;
                wasUpdated = true;
            }

            if (shipment.TrackingNumber != model.TrackingNumber)
            {
                shipment.TrackingNumber = model.TrackingNumber;
                wasUpdated = true;
                sendEmail = true;
            }

            if (shipment.TotalWeight != model.TotalWeight)
            {
                shipment.TotalWeight = model.TotalWeight;
                wasUpdated = true;
                sendEmail = true;
            }

            return wasUpdated;
        }
    }
}
