using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nop.Plugin.TeldeRio.Models;

public class StoresViewModel
{
    /// <summary>
    /// One currency object goes with the whole store list, not one per store.
    /// </summary>
    [JsonProperty("primaryStoreCurrency")]
    public CurrencyViewModel PrimaryStoreCurrency { get; set; }
    
    [JsonProperty("stores")]
    public List<StoreViewModel> Stores { get; set; }
}
