using LandaTor_Dalteto.G;
using Newtonsoft.Json;

namespace EvraDor.HUB
{
    /// <summary>
    /// Přijímá celý stav skladu (HUB__FOR_CLIENT__UpdateWarehouseBinary): gzip(JSON TransportIntervals).
    /// Složený a ověřený stav předá stejnou cestou jako HUB__FOR_CLIENT__UpdateWarehouse
    /// (VM_APP.Tis + ApplyTis, nebo fronta VM_APP.Fronta_Tis).
    /// </summary>
    public class WarehouseFullOnlineReceiver : FromHub_ChunkReceiver
    {
        protected override bool Zpracuj(byte[] zprava)
        {
            TransportIntervals tis = JsonConvert.DeserializeObject<TransportIntervals>(PRITENIX.U.Unzip(zprava));
            if (tis == null)
            {
                return false;
            }
            _ = HUB.APP_HUB.HUB__FOR_CLIENT__UpdateWarehouse(tis);
            return true;
        }
    }
}
