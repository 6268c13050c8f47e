using System;

namespace Nop.Plugin.TeldeRio.Services
{
    public class OrderIdAndUpdateOnUtc
    {
        public int Id { get; set; }

        /// <summary>
        /// Expected in UTC by its name; DateTime itself does not enforce that.
        /// </summary>
        public DateTime UpdateOnUtc { get; set; }
    }
}
