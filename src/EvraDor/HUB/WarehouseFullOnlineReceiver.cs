using LandaTor_Dalteto.G;
using MelriRex.HUB;
using Newtonsoft.Json;
using PRITENIX;

namespace EvraDor.HUB
{
    /// <summary>
    /// Přijímá celý stav skladu (HUB__FOR_CLIENT__UpdateWarehouseBinary): gzip(JSON TransportIntervals) po částech.
    /// Složený a ověřený stav předá stejnou cestou jako HUB__FOR_CLIENT__UpdateWarehouse
    /// (VM_APP.Tis + ApplyTis, nebo fronta VM_APP.Fronta_Tis).
    /// </summary>
    public class WarehouseFullOnlineReceiver : FromHub_UniversalReceiver
    {
        public ChunkReceiverReturnValue ReceiveChunk(int part, bool Last, byte[] data, string MD5)
        {
            // The chunk's data ID is ignored; the assembled JSON is deserialized as
            // TransportIntervals and the update call's return value is discarded.
            return ReceiveChunkWithAction(part, Last, data, MD5, "", (dataID, json) => _ = HUB.APP_HUB.HUB__FOR_CLIENT__UpdateWarehouse(JsonConvert.DeserializeObject<TransportIntervals>(json)));
        }
    }
}
