/*
 * Carries a shared order between the hub and its clients, together with an identifier record for
 * that order's stored data. Transport_SHARED_ORDER holds one order: identity, order type, payment,
 * delivery, item map and edit time. Transport_SHARED_ORDERS wraps a list of orders.
 * Transport_SHARED_ORDER_DATAID builds a storage file path from a user code and the numeric order
 * type, and turns the whole record into a JSON string that serves as its data ID.
 */
using PRITENIX;
using System;
using System.Collections.Generic;

namespace MelriRex.HUB
{
    public class Transport_SHARED_ORDER
    {
        public Guid GUID_Static { get; set; }
        public WorkOrder OrderType { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public SalesOrderPayment Payment { get; set; }
        public SalesOrderDelivery Delivery { get; set; }
        public string ExtId_DeliveryAddress { get; set; }
        /// <summary>
        /// Starts as an empty dictionary rather than null, so callers can add entries straight
        /// away.
        /// </summary>
        public Dictionary<string, int> Items { get; set; } = new Dictionary<string, int>();
        /// <summary>
        /// Defaults to the UTC time of construction until the caller overwrites it.
        /// </summary>
        public DateTime Edited { get; set; } = DateTime.UtcNow;
    }
    public class Transport_SHARED_ORDERS
    {
        public List<Transport_SHARED_ORDER> ORDERS = new List<Transport_SHARED_ORDER>();
    }
    public class Transport_SHARED_ORDER_DATAID
    {
        public const string csBinaryDataFolder = "binarydata";
        private const char csFilePArtSeparator = '-';
        public static string FilesPath()
        {
            return System.IO.Path.Combine(Environment.CurrentDirectory, csBinaryDataFolder);
        }
        public static string GetFileName(string USERCODE, WorkOrder workOrder)
        {
            // The file name is the user code, a hyphen and the enum's integer value, so user code
            // "AB" with an order type of value 3 gives "<current dir>/binarydata/AB-3".
            return System.IO.Path.Combine(FilesPath(), USERCODE + csFilePArtSeparator + ((int)(workOrder)).ToString());
        }
        public string USERCODE { get; set; }
        public WorkOrder OrderType { get; set; }
        public Guid DataGuid { get; set; }
        public DateTime Edited { get; set; }
        public static string GetDataID(Transport_SHARED_ORDER_DATAID _Transport_SHARED_ORDER_DATAID)
        {
            // The ID is the JSON of every property, so changing any field, including Edited,
            // produces a different ID.
            return Newtonsoft.Json.JsonConvert.SerializeObject(_Transport_SHARED_ORDER_DATAID);
        }
        public string GetFileName() { return GetFileName(USERCODE, OrderType); }
    }
}
