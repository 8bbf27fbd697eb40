using EvraDor.Models.HelperClasses;
using PRITENIX;
using System;

namespace EvraDor.HUB
{
    /// <summary>
    /// Držák spojení s HUBem, stahovače souborů a přijímačů zpráv od HUBu (EvraDor.HUB.HUB).
    /// Každá instance vzniká až při prvním použití; spojení otevírá start aplikace voláním APP_HUB.HUB_Start()
    /// (na vlákně UI, protože HUB_Instance si vytváří DispatcherTimer).
    /// </summary>
    public static class HUB
    {
        /// <summary>
        /// Lazy in its default mode creates each instance once, even if several threads touch it
        /// first. HUB_Instance creates its DispatcherTimer in a field initializer, and that timer
        /// binds to the dispatcher of the current thread. So the thread that first reads APP_HUB
        /// decides where the timer ticks.
        /// </summary>
        static readonly Lazy<HUB_Instance> _APP_HUB = new Lazy<HUB_Instance>(() => new HUB_Instance());
        static readonly Lazy<Downloader> _APP_DOWNLOADER = new Lazy<Downloader>(() => new Downloader());
        static readonly Lazy<FromHub_UniversalReceiver> _UniversalReceiver = new Lazy<FromHub_UniversalReceiver>(() => new FromHub_UniversalReceiver());
        static readonly Lazy<ClientAppSettingsReceiver> _ClientAppSettingsReceiver = new Lazy<ClientAppSettingsReceiver>(() => new ClientAppSettingsReceiver());
        static readonly Lazy<WarehouseFullOnlineReceiver> _WarehouseFullOnlineReceiver = new Lazy<WarehouseFullOnlineReceiver>(() => new WarehouseFullOnlineReceiver());

        /// <summary>Klient SignalR HUBu</summary>
        public static HUB_Instance APP_HUB => _APP_HUB.Value;

        /// <summary>Fronta souborů (DATAID) vyžádaných od HUBu</summary>
        public static Downloader APP_DOWNLOADER => _APP_DOWNLOADER.Value;

        /// <summary>Přijímač zpráv gzip(JSON) po částech (sdílené objednávky)</summary>
        public static FromHub_UniversalReceiver UniversalReceiver => _UniversalReceiver.Value;

        /// <summary>Přijímač nastavení klientské aplikace (DataType_HUB_TO_CLI.CLIENTAPP_SETINGS)</summary>
        public static ClientAppSettingsReceiver ClientAppSettingsReceiver => _ClientAppSettingsReceiver.Value;

        /// <summary>Přijímač celého stavu skladu (HUB__FOR_CLIENT__UpdateWarehouseBinary)</summary>
        public static WarehouseFullOnlineReceiver WarehouseFullOnlineReceiver => _WarehouseFullOnlineReceiver.Value;
    }
}
