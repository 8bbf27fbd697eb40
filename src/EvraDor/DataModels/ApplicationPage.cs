/*
 * Names every page the application can switch to; no member has an explicit value, so they number
 * from 0 in declaration order.
 */
namespace EvraDor.DataModels
{
    /// <summary>
    /// Stránky aplikace, mezi kterými přepíná VM_Application.GoToPage
    /// </summary>
    public enum ApplicationPage
    {
        /// <summary>
        /// Being first, Splash_INTRO is the default value of any unset field of this type.
        /// </summary>
        Splash_INTRO,
        Splash_Verify,
        Splash_LogIn,
        Error,
        APP,
        Activation,
        Synchronize,
        SelectCustomer,
        Info,
        APP_Contacts,
        APP_Contacts2,
        APP_Invoices,
        APP_Order,
        APP_Orders,
        APP_Rewards,
        APP_Sortiment,
        APP_Support,
        APP_Undelivered,
        APP_ConfirmOrder,
        APP_ConfirmReward,
    }
}
