/*
 * Maps between ApplicationPage values and page objects in both directions. ToBasePage builds a new
 * page for a value and hands it the view model cast to the type that page expects.
 * ToApplicationPage recovers the value for an existing page by testing its runtime type. Both
 * chains must be kept in step when a page is added, or a page built by one maps back to the wrong
 * value in the other. Unlisted cases break into the debugger and fall back to null or Error.
 */
using EvraDor.DataModels;
using EvraDor.Pages;
using EvraDor.ViewModels;

namespace EvraDor
{
    public static class ApplicationPageHelpers
    {
        /// <summary>
        /// Each call creates a new page instance. The as casts turn a null or wrongly typed
        /// viewModel into null instead of throwing, so the page constructor then receives null.
        /// </summary>
        public static Page_base ToBasePage(this ApplicationPage page, object viewModel = null)
        {
            switch (page)
            {
                case ApplicationPage.APP:
                    return new Page_APP(viewModel as VM_APP_page);

                case ApplicationPage.Synchronize:
                    return new Page_Synchronize(viewModel as VM_Synchronize);

                case ApplicationPage.Error:
                    return new Page_Error(viewModel as VM_Error);

                case ApplicationPage.Activation:
                    return new ActivationPage(viewModel as VM_Activation);

                case ApplicationPage.SelectCustomer:
                    return new Page_SelectCustomer(viewModel as VM_SelectCustomer);

                case ApplicationPage.Info:
                    return new Page_Info(viewModel as VM_Info);

                case ApplicationPage.APP_Contacts:
                    return new Page_APP_Contacts(viewModel as VM_APP_Contacts);

                case ApplicationPage.APP_Contacts2:
                    return new Page_APP_Contacts2(viewModel as VM_APP_Contacts2);

                case ApplicationPage.APP_Invoices:
                    return new Page_APP_Invoices(viewModel as VM_APP_Invoices);

                case ApplicationPage.APP_Order:
                    return new Page_APP_Order(viewModel as VM_APP_Order);

                case ApplicationPage.APP_Orders:
                    return new Page_APP_Orders(viewModel as VM_APP_Orders);

                case ApplicationPage.APP_Rewards:
                    return new Page_APP_Rewards(viewModel as VM_APP_Rewards);

                case ApplicationPage.APP_Sortiment:
                    return new Page_APP_Sortiment(viewModel as VM_APP_Sortiment);

                case ApplicationPage.APP_Support:
                    return new Page_APP_Support(viewModel as VM_APP_Support);

                case ApplicationPage.APP_Undelivered:
                    return new Page_APP_Undelivered(viewModel as VM_APP_Undelivered);

                // The two confirm pages take no view model, so any viewModel passed for them is
                // ignored.
                case ApplicationPage.APP_ConfirmOrder:
                    return new Page_APP_ConfirmOrder();

                case ApplicationPage.APP_ConfirmReward:
                    return new Page_APP_ConfirmReward();

                // A value without a case breaks into the debugger and returns null, so callers
                // must handle a null page.
                default:
                   System.Diagnostics.Debugger.Break();
                    return null;
            }
        }

        /// <summary>
        /// The type tests run in order and the first match wins. A page type that derives from
        /// another listed type must therefore be tested before that type, or it would map to its
        /// base's value.
        /// </summary>
        public static ApplicationPage ToApplicationPage(this Page_base page)
        {
            if (page is ActivationPage)
                return ApplicationPage.Activation;
            else if (page is Page_SelectCustomer)
                return ApplicationPage.SelectCustomer;
            else if (page is Page_Info)
                return ApplicationPage.Info;
            else if (page is Page_Synchronize)
                return ApplicationPage.Synchronize;
            else if (page is Page_APP_Contacts)
                return ApplicationPage.APP_Contacts;
            else if (page is Page_APP_Contacts2)
                return ApplicationPage.APP_Contacts2;
            else if (page is Page_APP_Invoices)
                return ApplicationPage.APP_Invoices;
            else if (page is Page_APP_Order)
                return ApplicationPage.APP_Order;
            else if (page is Page_APP_Orders)
                return ApplicationPage.APP_Orders;
            else if (page is Page_APP_Rewards)
                return ApplicationPage.APP_Rewards;
            else if (page is Page_APP_Sortiment)
                return ApplicationPage.APP_Sortiment;
            else if (page is Page_APP_Support)
                return ApplicationPage.APP_Support;
            else if (page is Page_APP_Undelivered)
                return ApplicationPage.APP_Undelivered;
            else if (page is Page_APP_ConfirmOrder)
                return ApplicationPage.APP_ConfirmOrder;
            else if (page is Page_APP_ConfirmReward)
                return ApplicationPage.APP_ConfirmReward;
            else if (page is Page_Error)
                return ApplicationPage.Error;
            else if (page is Page_APP)
                return ApplicationPage.APP;
            else
                System.Diagnostics.Debugger.Break();
            // The else without braces covers only the Debugger.Break call. This return is reached
            // only when no test matched, so a null page or an unlisted page type maps to Error.
            return ApplicationPage.Error;
        }
    }
}
