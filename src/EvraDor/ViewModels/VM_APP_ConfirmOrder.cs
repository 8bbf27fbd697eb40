/*
 * Drives the order confirmation step: one command returns to order editing, and the other turns
 * the current selection into a saved order, starts the send timer, refreshes the live orders list
 * and moves to the orders page. Both commands run through the inherited RunCommandAsync with the
 * same GoToIsRunning flag. All order state lives on the shared DI.DI.VM_APP and DI.DI.VM_ORS
 * instances rather than on this class. The navigation commands inherited from VM_APP_base are also
 * available to the view.
 */
namespace EvraDor.ViewModels
{
    using LandaTor_Dalteto.G;
    using EvraDor.DataModels;
    using EvraDor.Synchronizator.Models;
    using EvraDor.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;

 

    public class VM_APP_ConfirmOrder : VM_APP_base
    {
        System.Windows.Input.ICommand goToContacts2Command;

        public System.Windows.Input.ICommand GoToContacts2Command
        {
            get { return goToContacts2Command; }
            set
            {
                if (Object.Equals(goToContacts2Command, value))
                    return;
                else
                {
                    goToContacts2Command = value;
                    OnPropertyChanged("GoToContacts2Command");
                }
            }
        }



       


        #region Commands

        System.Windows.Input.ICommand cOMMAND_GoToOrder;

        public System.Windows.Input.ICommand COMMAND_GoToOrder
        {
            get { return cOMMAND_GoToOrder; }
            set
            {
                if (Object.Equals(cOMMAND_GoToOrder, value))
                    return;
                else
                {
                    cOMMAND_GoToOrder = value;
                    OnPropertyChanged("COMMAND_GoToOrder");
                }
            }
        }

        System.Windows.Input.ICommand cOMMAND_SendAndGoToOrders;

        public System.Windows.Input.ICommand COMMAND_SendAndGoToOrders
        {
            get { return cOMMAND_SendAndGoToOrders; }
            set
            {
                if (Object.Equals(cOMMAND_SendAndGoToOrders, value))
                    return;
                else
                {
                    cOMMAND_SendAndGoToOrders = value;
                    OnPropertyChanged("COMMAND_SendAndGoToOrders");
                }
            }
        }
        #endregion

        public VM_APP_ConfirmOrder()
        {
            bool isInDesignMode = System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;
            COMMAND_GoToOrder = new PRITENIX.RelayCommand(async () =>
            {
                await _COMMAND_GoToOrder();
            });
            COMMAND_SendAndGoToOrders = new PRITENIX.RelayCommand(async () =>
            {
                await _COMMAND_SendAndGoToOrders();
            });

          
      


        }

        /// <summary>
        /// Busy flag shared by both commands in this class; its setter raises PropertyChanged only
        /// when the value actually flips.
        /// </summary>
        bool goToIsRunning;

        public bool GoToIsRunning
        {
            get { return goToIsRunning; }
            set
            {
                if (goToIsRunning == value)
                    return;
                else
                {
                    goToIsRunning = value;
                    OnPropertyChanged("GoToIsRunning");
                }
            }
        }



        public async Task _COMMAND_GoToOrder()
        {
            await base.RunCommandAsync(() => GoToIsRunning, async () =>
            {

                DI.DI.VM_APP.GoToPage(ApplicationPage.APP_Order);
            });
        }

        public async Task _COMMAND_SendAndGoToOrders()
        {

            await base.RunCommandAsync(() => GoToIsRunning, async () =>
            {
                // With no order items, nothing is created and the page stays as it is; for
                // example, a count of 0 skips every step below, including the navigation.
                if (DI.DI.VM_APP.OrderItemsCount > 0)
                {

                    // Creating the order comes first, so the timer start and the live-list refresh
                    // below both run after it is saved.
                    DI.DI.VM_APP.CreateNewOrderFromSelectedAndCleanUp();


           
                    // The selected order is first marked as not selected and then reactivated with
                    // the current order type.
                    DI.DI.VM_APP.selected_Order.isSelected = false;
                    DI.DI.VM_APP.selected_Order._SetActive(DI.DI.VM_APP.selected_OrderTYpe);

                    DI.DI.VM_APP.StartTimerForSendingOrders(true);
                    // CanExecute is checked first, so the live refresh is skipped rather than
                    // forced when the command is unavailable.
                    if (DI.DI.VM_ORS.OrdersLiveCommand.CanExecute(null))
                        DI.DI.VM_ORS.OrdersLiveCommand.Execute(null);



                    DI.DI.VM_APP.GoToPage(ApplicationPage.APP_Orders);
                }
           
            });
        }

    }
}
