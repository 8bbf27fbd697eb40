using EvraDor.Synchronizator.Models;
using System;

namespace EvraDor.G
{
    /// <summary>
    /// Katalog: filtry sortimentu podle bitů produktu, slug, události analytiky.
    /// </summary>
    public static partial class U
    {
        /// <summary>
        /// Bit měsíce leden v ProductFilterFlags; dalších 11 bitů jsou další měsíce použití, za nimi účinné látky.
        /// </summary>
        public const int UseFlagStartingIndex = 13;

        /// <summary>
        /// Nastaví filtr: zapnutý propustí jen produkty s bitem v ProductFilterFlags, vypnutý propustí vše.
        /// </summary>
        public static void setfilterType(bool bEnabled, int iBit, ref Predicate<object> filter)
        {
            // When enabled, every item is cast to VM_eis_product, so the filtered collection must
            // hold only that type, and iBit must be a valid index into ProductFilterFlags.
            if (bEnabled)
                filter = item => ((VM_eis_product)item).ProductFilterFlags[iBit];
            else
                filter = item => true;
        }

        /// <summary>
        /// Přidá k filtru (AND) podmínku na bit v ProductFilterFlags; vypnutý filtr nechá beze změny.
        /// </summary>
        public static void addfilterType(bool bEnabled, int iBit, ref Predicate<object> filter)
        {
            // When disabled, the existing chain is left as it is. With every filter off, the
            // result is whatever setfilterType last set.
            if (!bEnabled)
                return;
            // A lambda cannot capture a ref parameter. Copying the current predicate into a local
            // also keeps the new lambda from calling itself.
            Predicate<object> previous = filter;
            filter = item => previous(item) && ((VM_eis_product)item).ProductFilterFlags[iBit];
        }

        #region AppCenter
        // App Center (analytika) tu není k dispozici (žádný balíček): události se nikam neposílají, jen se zapíší do logu.

        /// <summary>
        /// Událost se zákazníkem, uživatelem a hodinou.
        /// </summary>
        public static void AppCenterEvent_User_Customer_Hour(string sEvent)
        {
            AppCenterEvent(sEvent, null);
        }

        /// <summary>
        /// Událost jen když aplikaci používá koncový uživatel (ne obchodník LandaToru).
        /// </summary>
        public static void AppCenterEvent_User_Customer_Hour_END_USER_ONLY(string sMarker)
        {
            // Sessions of that user type produce no event at all. Only end-user sessions reach the
            // log.
            if (DI.DI.VM_APP.isLandatorUser)
                return;
            AppCenterEvent(sMarker, null);
        }

        /// <summary>
        /// Událost hledaného výrazu jen když aplikaci používá koncový uživatel (ne obchodník LandaToru).
        /// </summary>
        public static void AppCenterEvent_User_Customer_Hour_FULLTEXT_END_USER_ONLY(string sMarker, string sFulltext)
        {
            if (DI.DI.VM_APP.isLandatorUser)
                return;
            AppCenterEvent(sMarker, sFulltext);
        }

        private static void AppCenterEvent(string sEvent, string sFulltext)
        {
            var app = DI.DI.VM_APP;
            // The customer part is null-safe: with no selected user it is an empty string. The
            // hour is local time, from 0 to 23.
            string sMessage = "AppCenter " + sEvent
                + "; " + OS_LandaTor_Dalteto.G.C.csAPPCENTER_CUSTOMER + ": " + app.SelectedUser?.CUSTOMER_Kod
                + "; " + OS_LandaTor_Dalteto.G.C.csAPPCENTER_USER + ": " + app.USERCODE
                + "; " + OS_LandaTor_Dalteto.G.C.csAPPCENTER_HOUR + ": " + DateTime.Now.Hour;
            // Only a null fulltext leaves the fulltext segment out.
            if (sFulltext != null)
                sMessage += "; " + OS_LandaTor_Dalteto.G.C.csAPPCENTER_FULLTEXT + ": " + sFulltext;
            PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Function = "AppCenter", Message = sMessage });
        }
        #endregion
    }
}
