/*
 * Declares the order, invoice, sync and catalog status enums. A member without an explicit number
 * takes the previous value plus one. Stored and compared values therefore depend on the numbers,
 * not on declaration order.
 */
namespace EvraDor.E
{
    public enum ObjectType
    {
        /// <summary>
        /// Product to Category_Banner take 0 to 6 implicitly. UNKNOW = 7 fills the gap before
        /// StaticZDROJ = 8, so each value from 0 to 12 is used once.
        /// </summary>
        Product,
        Invoice,
        Reward,
        abo_logo,
        abo_support,
        abo_info,
        Category_Banner,
        StaticZDROJ = 8,
        Obrazek_KMEN_KARTA = 9,
        StaticOBSAH = 10,
        PodporaObrazek = 11,
        PodporaSoubor = 12,
        UNKNOW = 7,
    }
    public enum OrderDeliveryState
    {
        Objednano = 0,
        Vykryto  = 1,
        Nevykryto = 2,
        Nevykryto_OK = 3,
    }
    public enum OrderLineDeliveryState
    {
        Objednano = 0,
        Vykryto = 1,
        Nevykryto = 2,
        /// <summary>
        /// Nedostupne takes 3 here, pushing Nevykryto_OK to 4; in OrderDeliveryState, Nevykryto_OK
        /// is 3, so converting between the two by number mismatches.
        /// </summary>
        Nevykryto_Nedostupne = 3,
        Nevykryto_OK = 4,
    }
    public enum OrderLinesList
    {
        All = 0,
        Undelivered = 1,
    }
    public enum OrderSource
    {
        OS_Order = 0,
        OS_Reward = 1,
        MoneyS5_Order = 2,
        MoneyS5_Reward = 3,
    }
    public enum OrdersList
    {
        All = 0,
        Live = 1,
        Undelivered = 2,
    }
    public enum ParamaterFilterType
    {
        Checkboxes,
    }
    public enum SalesInvoiceStatus 
    {
        Unpaid,
        Paid,
        UnpaidLate,
    }
    public enum SalesOrderMasterVykrytiStatus
    {
        OcekavaZpracovani = 10,
        CastecneVykryta = 20,
        Vyresena = 30,
        VykrytaNapoprve = 40,
    }
    public enum SalesOrderSlaveStatus
    {
        NONE,
        MoneyS5_Received = 10,
        MoneyS5_Invoiced = 20,
        MoneyS5_OnTheWay = 30
    }
    public enum SalesOrderSlaveVykrytiStatus
    {
        NONE,
        OcekavaZpracovani = 10,
        CastecneVykryta = 20,
        Vyresena = 30
    }
    public enum SalesOrderStatus
    {
        Saved,
        Send,
        /// <summary>
        /// Saved and Send are 0 and 1. Later numbers are not in declaration order: Done = 4 sorts
        /// below MoneyS5_Received = 100, so ordering follows the numbers.
        /// </summary>
        MoneyS5_Received = 100,
        MoneyS5_Invoiced = 200,
        MoneyS5_OnTheWay = 300,
        MoneyS5_Reward = 400,
        MoneyS5_Deleted = 500,
        SLAVE_NONE = 900,

        Done = 4,
        TRANSPORT_HUB_OK = 5,
        TRANSPORT_SERVER_RAW_OK = 8,
        TRANSPORT_SERVER_RECEIVED_OK = 9,
        TRANSPORT_SERVER_IMPORT_OK = 10,
        AwaitingErrorResolving = 6,
        AwaitingDone = 7,
        Error_NoRows = 999,
        Reward = 20
    }
    public enum SolvedAs
    {
        Neresit,
        PridanoDoKosiku,
        Dovykryt
    }
    public enum Sortiment_Mode
    {
        STANDART,
        PREDZASOBENI,
    }
    public enum Sortiment_Terminy
    {
        STANDART,
        TERMIN1,
        TERMIN2,
    }
    public enum StavPolozkyObjednavky
    {
        OcekavaZpracovani = 10,
        CastecneVykryta = 20,
        Vyresena = 30,
        VykrytaPlne = 70,
        /// <summary>
        /// NeniVSortimentu = 60 is declared after VykrytaPlne = 70 but sorts before it numerically.
        /// </summary>
        NeniVSortimentu = 60
    }
    public enum SyncRunType
    {
        /// <summary>
        /// UNACTIVATED is 0, so it is default(SyncRunType).
        /// </summary>
        UNACTIVATED,
        UNDEFINED,
        USER_FREE_AND_USER,
        USER_FREE_FULL,
        ADMIN_USER_SET,
        MISSING_ADMIN_FREE_AND_USER
    }
    public enum VatType
    {
        Zero,
        Low,
        Base
    }
    public enum Warehouse
    {
        KES, RAT
    }
}
