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

    #region Address

    #endregion

    #region Tax

    #endregion Tax
}
