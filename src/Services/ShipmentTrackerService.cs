using System;
using System.Linq;
using System.Threading.Tasks;

using Nop.Data;

using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Domain;

namespace Nop.Plugin.TeldeRio.Services;

/// <summary>
/// Keeps the tracking URL recorded for each shipment tracking number.
/// </summary>
public class ShipmentTrackerService : IShipmentTrackerService
{
    private readonly IRepository<ShipmentTracking> _repository;

    public ShipmentTrackerService(IRepository<ShipmentTracking> repository)
    {
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
    }

    public async Task<string?> GetTrackingUrlByTrackingNumberAsync(string trackingNumber)
    {
        // No record with this number gives null.
        ShipmentTracking? record = await _repository.Table.FirstOrDefaultAsync(p => p.TrackingNumber == trackingNumber);
        return record?.TrackingUrl;
    }

    public async Task SetTrackingNumberByTrackingUrlAsync(string trackingNumber, string trackingUrl)
    {
        // A null or empty number or URL stores nothing and raises no error.
        if (string.IsNullOrEmpty(trackingNumber) || string.IsNullOrEmpty(trackingUrl))
            return;
        
        ShipmentTracking? record = _repository.Table.FirstOrDefault(p => p.TrackingNumber == trackingNumber);
        // Inserts a new record, or replaces the URL of the first record with this number.
        if (record is null)
        {
            await _repository.InsertAsync(new ShipmentTracking { TrackingNumber = trackingNumber, TrackingUrl = trackingUrl });
        }
        else
        {
            record.TrackingUrl = trackingUrl;
            await _repository.UpdateAsync(record);
        }
    }
}
