/*
 * Declares enums that tag data sent between client, hub and server, the outcome of receiving a
 * chunk, connection and transport kinds, account rights and order states. The QUAVITRO members
 * carry the same values 10 to 12 in every enum that has them, so one value converts to another by
 * number.
 */
namespace MelriRex.HUB
{
    public enum BINARYDATA__CLI_TO_HUB
    {
        SharedOrder = 1,
        NewOrder = 2,
        QUAVITRO_Prodej = 10,
        QUAVITRO_Nakup = 11,
        QUAVITRO_Inventura = 12
    }

    public enum ChunkReceiverReturnValue
    {
        NotAll,
        Ok,
        Done
    }

    public enum DataType_HUB_TO_CLI
    {
        /// <summary>
        /// Values are explicit and listed out of order, so member order says nothing about the
        /// number.
        /// </summary>
        SharedOrders = 5,
        SharedOrder = 4,
        CLIENTAPP_SETINGS = 3,
        DATAID = 2
    }

    public enum DataType_HUB_TO_SRV
    {
        QUAVITRO_Prodej = 10,
        QUAVITRO_Nakup = 11,
        QUAVITRO_Inventura = 12
    }

    public enum DataType_SRV_TO_HUB
    {
        FASTFILES_LIST = 0,
        CLIENTAPP_SETINGS = 3,
        SLOWFILES_LIST = 1,
        DATAID = 2,
        LIST_Customers = 10,
        LIST_Activations = 11,
        LIST_Lives = 12,
        NATURA_EanVsName = 13,
        /// <summary>
        /// UNDEFINED sits far from the other values at 999.
        /// </summary>
        UNDEFINED = 999
    }

    public enum HUB_ConnectionType
    {
        LANDATOR_APP,
        UNKNOW
    }

    public enum HUB_WarehouseTransportType
    {
        ByID,
        byEXTID
    }

    /// <summary>
    /// Values above zero are distinct powers of two and can be combined bitwise. User is 0 and sets
    /// no bit.
    /// </summary>
    public enum OSAccountRightType
    {
        User = 0,
        OZ_limited = 1,
        OZ_full = 2,
        Katalog = 4,
        Admin = 8,
        Nadrizeny = 16,
        Spravce = 32
    }

    public enum OrderState
    {
        HUB,
        SERVER_RAW,
        SERVER_RECEIVED,
        SERVER_IMPORT,
        SERVER_ACHIV,
        ERROR
    }
}
