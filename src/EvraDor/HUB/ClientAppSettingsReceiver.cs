using MelriRex.HUB;
using PRITENIX;

namespace EvraDor.HUB
{
    /// <summary>
    /// Přijímá nastavení klientské aplikace (DataType_HUB_TO_CLI.CLIENTAPP_SETINGS) po částech;
    /// složenou zprávu se souhlasným MD5 potvrdí HUBu HUB_Instance (SendBinaryData_OK). Nastavení nikdo nečte.
    /// </summary>
    public class ClientAppSettingsReceiver : FromHub_UniversalReceiver
    {
        public ChunkReceiverReturnValue ReceiveChunk(int part, bool Last, byte[] data, string MD5)
        {
            // With an empty data ID and a no-op action, the assembled payload is discarded.
            // Callers use only the returned state.
            return ReceiveChunkWithAction(part, Last, data, MD5, "", (dataID, message) => { });
        }
    }
}
