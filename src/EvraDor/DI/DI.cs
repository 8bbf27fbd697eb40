/*
 * Static locator of view models. Each property creates its instance on first read and then returns
 * that same instance. Get finds a public static property by exact type via reflection, so
 * Page_base reuses these instances and gets null for any type not listed here.
 */
using EvraDor.ViewModels;

namespace EvraDor.DI
{
    /// <summary>
    /// Statický lokátor view modelů; instance vznikají až při prvním použití (konstruktory se volají navzájem).
    /// </summary>
    public static class DI
    {
        /// <summary>
        /// Jediná instance view modelu daného typu, pokud ji lokátor drží; jinak null.
        /// </summary>
        public static object Get(Type type) => typeof(DI).GetProperties().FirstOrDefault(p => p.PropertyType == type)?.GetValue(null);

        static VM_Application _VM_APP;
        public static VM_Application VM_APP => _VM_APP ??= new VM_Application();

        static VM_NavigationList _VM_NAV;
        public static VM_NavigationList VM_NAV => _VM_NAV ??= new VM_NavigationList();

        /// <summary>
        /// Page_APP_Sortiment built without a view model receives this instance, so every such page
        /// shares the same category and filter state.
        /// </summary>
        static VM_APP_Sortiment _VM_APP_Sortiment_SINGLETON;
        public static VM_APP_Sortiment VM_APP_Sortiment_SINGLETON => _VM_APP_Sortiment_SINGLETON ??= new VM_APP_Sortiment();

        static VM_APP_Rewards _VM_APP_REWARDS_INSTANCE;
        public static VM_APP_Rewards VM_APP_REWARDS_INSTANCE => _VM_APP_REWARDS_INSTANCE ??= new VM_APP_Rewards();

        /// <summary>
        /// This instance also holds the list shown by Page_APP_Undelivered, whose own view model is
        /// not kept here.
        /// </summary>
        static VM_APP_Orders _VM_ORS;
        public static VM_APP_Orders VM_ORS => _VM_ORS ??= new VM_APP_Orders();

        static VM_APP_Order _VM_APP_ORDER_SINGLETON;
        public static VM_APP_Order VM_APP_ORDER_SINGLETON => _VM_APP_ORDER_SINGLETON ??= new VM_APP_Order();

        static VM_APP_Contacts _VM_APP_CONTACTS_SINGLETON;
        public static VM_APP_Contacts VM_APP_CONTACTS_SINGLETON => _VM_APP_CONTACTS_SINGLETON ??= new VM_APP_Contacts();

        static VM_APP_Support _VM_APP_Support_SINGLETON;
        public static VM_APP_Support VM_APP_Support_SINGLETON => _VM_APP_Support_SINGLETON ??= new VM_APP_Support();

        static SettingsViewModel _ViewModelSettings;
        public static SettingsViewModel ViewModelSettings => _ViewModelSettings ??= new SettingsViewModel();
    }
}
