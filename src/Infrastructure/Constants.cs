namespace Nop.Plugin.TeldeRio.Infrastructure;

/// <summary>
/// Holder for plugin constants only. Abstract types with protected constructors cannot be
/// instantiated, and the same pattern repeats in every nested class.
/// </summary>
public abstract class Constants
{
    public const string CURRENT_VERSION = "0.0.1";

    protected Constants()
    { }


    public abstract class Db
    {
        protected Db()
        { }


        public abstract class TableName
        {
            /// <summary>
            /// Table names share one prefix, which sets these tables apart from core tables in the
            /// database.
            /// </summary>
            public const string EXTERNAL_PICTURE = "Telderio__ExternalPicture";
            public const string PICTURE_TO_PICTURE_SOURCE = "Telderio__PictureToPictureSource";
            public const string SHIPMENT_TRACKING = "Telderio__ShipmentTracking";

            protected TableName()
            { }
        }
    }


    public abstract class Localization
    {
        protected Localization()
        { }
    }


    public abstract class LogErrorCodes
    {
        public const string PREFIX = "TeldeRio:";

        /// <summary>
        /// Codes are grouped by area in thousands (1xxx orders, 2xxx products, 3xxx pictures), in
        /// steps of 10 within an area.
        /// </summary>
        public const string ORDER_SHIPMENT = "[#1000]";
        public const string ORDER_CANCEL = "[#1010]";

        public const string PRODUCT_CREATION = "[#2000]";
        public const string PRODUCT_UPDATE = "[#2010]";
        
        public const string PICTURE_GENERATION = "[#3000]";
        public const string PICTURE_DOWNLOAD = "[#3010]";

        protected LogErrorCodes()
        { }
    }

    /// <summary>
    /// StockQuantityHistory message constants
    /// </summary>
    public abstract class StockQuantityHistoryCodes
    {
        /// <summary>
        /// These values equal the LogErrorCodes values for the same operation, so keep the two in
        /// step when editing either.
        /// </summary>
        public const string PREFIX = "TeldeRio:";

        public const string ORDER_CANCEL = "[#1010]";

        public const string PRODUCT_CREATION = "[#2000]";
        public const string PRODUCT_UPDATE = "[#2010]";

        protected StockQuantityHistoryCodes()
        { }
    }
}
