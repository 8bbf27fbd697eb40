using System.IO;

namespace EvraDor.G
{
    public static partial class U
    {
        /// <summary>
        /// Cesta k souboru daného DATAID ve složce dat aplikace a zda už soubor je stažený.
        /// Stahovač (Downloader.StoreAndRemove_DataID z HUB_Instance.Zpracuj_DATAID) ukládá každé DATAID
        /// bez ohledu na typ objektu jako soubor se jménem DATAID přímo do SG.OS_Konfigurace.getAppDataDirectory();
        /// typ proto cestu nemění. Prázdné DATAID nemá soubor: exists = false, path = "".
        /// </summary>
        public static void DATA_ID_TO_FilePath(EvraDor.E.ObjectType type, string dataId, out bool exists, out string path)
        {
            if (string.IsNullOrWhiteSpace(dataId))
            {
                exists = false;
                path = "";
                return;
            }
            path = Path.Combine(EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.getAppDataDirectory(), dataId);
            exists = File.Exists(path);
        }
    }
}
