using MelriRex.HUB;

namespace LandaTor_Dalteto.G
{
    /// <summary>
    /// Pásmo množství na skladě (ikona dostupnosti produktu).
    /// </summary>
    public enum QuantityZone { unknow, Zero, LVL1, LVL2, LVL3Plus, Max }

    /// <summary>
    /// STANDART is first, so default(Order_Termin), and the Termin of a new TransportOrder, is
    /// STANDART.
    /// </summary>
    public enum Order_Termin { STANDART, TERMIN1, TERMIN2 }

    /// <summary>
    /// Doplňující údaje objednávky pro přenos (termín předzásobení a jeho splatnost).
    /// </summary>
    public class TransportOrder
    {
        public Order_Termin Termin { get; set; }
        /// <summary>
        /// Holds DateTime.MinValue until it is set.
        /// </summary>
        public DateTime TERMIN_Splatnost { get; set; }
    }

    /// <summary>
    /// Intervaly množství na skladech KES a RPS, které posílá HUB.
    /// </summary>
    public class TransportIntervals
    {
        /// <summary>
        /// Starts as an empty list, so an instance built without Items still enumerates as empty.
        /// </summary>
        public List<TransportInterval> Items { get; set; } = new List<TransportInterval>();
    }

    /// <summary>
    /// Each product carries its own minimum, maximum and info text for both KES and RPS. The info
    /// strings stay null until set.
    /// </summary>
    public class TransportInterval
    {
        public int ID_Product { get; set; }
        public int Quantity_KES_Min { get; set; }
        public int Quantity_KES_Max { get; set; }
        public string Info_KES { get; set; }
        public int Quantity_RPS_Min { get; set; }
        public int Quantity_RPS_Max { get; set; }
        public string Info_RPS { get; set; }
    }

    /// <summary>
    /// Intervaly skladu adresované EXTID produktu (klient je zatím nezpracovává).
    /// </summary>
    public class TransportIntervals_ByEXTID { }

    /// <summary>
    /// Zprávy, které HUB posílá klientovi.
    /// </summary>
    public interface I_HUB__FOR_CLIENT
    {
        Task HUB__FOR_CLIENT__Activate(string sKeyData);
        Task HUB__FOR_CLIENT__Allow(Dictionary<string, bool> fastfiles);
        Task HUB__FOR_CLIENT__DisAllow(string sReason);
        /// <summary>
        /// Binary data arrives in numbered parts, with Last set on the final one.
        /// </summary>
        Task HUB__FOR_CLIENT__SendBinaryData(string dataID, int part, bool Last, byte[] data, string MD5, DataType_HUB_TO_CLI _datatype);
        Task HUB__FOR_CLIENT__SendBinaryData_OK(string sDataID, BINARYDATA__CLI_TO_HUB _datatype);
        Task HUB__FOR_CLIENT__OrderState(string sOrderID, OrderState OrderState, string OS_Order_NR);
        Task HUB__FOR_CLIENT__UpdateWarehouse(TransportIntervals tis);
        Task HUB__FOR_CLIENT__UpdateWarehouseBinary(int part, bool Last, byte[] data, string MD5);
        /// <summary>
        /// Carries a type with no members.
        /// </summary>
        Task HUB__FOR_CLIENT__UpdateWarehouse_byEXTID(TransportIntervals_ByEXTID tis);
        Task HUB__FOR_CLIENT__Dovykryt_Ok(string lineID);
    }
}
