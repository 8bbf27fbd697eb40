using MelriRex.HUB;
using System.IO;

namespace EvraDor.HUB
{
    /// <summary>
    /// Přijímá nastavení klientské aplikace (DataType_HUB_TO_CLI.CLIENTAPP_SETINGS) a ukládá je
    /// beze změny do složky dat aplikace; HUBu se potvrzuje (SendBinaryData_OK) až uložená zpráva.
    /// </summary>
    public class ClientAppSettingsReceiver : FromHub_ChunkReceiver
    {
        public const string csFileName = "clientappsettings.data";

        /// <summary>Cesta k uloženému nastavení</summary>
        public static string FilePath => Path.Combine(EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.getAppDataDirectory(), csFileName);

        public ChunkReceiverReturnValue ReceiveChunkx(int part, bool Last, byte[] data, string MD5)
        {
            return ReceiveChunk(part, Last, data, MD5);
        }

        protected override bool Zpracuj(byte[] zprava)
        {
            string sTmp = FilePath + ".tmp";
            File.WriteAllBytes(sTmp, zprava);
            File.Move(sTmp, FilePath, true);
            return true;
        }
    }
}
