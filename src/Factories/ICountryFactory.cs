using Nop.Plugin.TeldeRio.Models;

namespace Nop.Plugin.TeldeRio.Factories;

public partial interface ICountryFactory
{
    #region Country

    #endregion Country

    #region Shipping Methods

    #endregion Shipping Methods

    #region State Province

    #endregion State Province

    #region Address_

    #endregion

    #region Tax_

    #endregion Tax_
}
