/*
 * Drives the reward confirmation step: one command returns to the rewards page, and the other
 * saves the entered reward as a reward sales order and moves to the orders page. The reward data
 * is read from the shared DI.DI.VM_APP_REWARDS_INSTANCE and saved through DI.DI.VM_APP. The orders
 * list on DI.DI.VM_ORS is refilled afterwards. Both commands run through RunCommandAsync with one
 * GoToIsRunning flag.
 */
namespace EvraDor.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;

  

    public class VM_APP_ConfirmReward : VM_APP_base
    {
        #region Commands

       

        System.Windows.Input.ICommand cOMMAND_GoToRewards;

        public System.Windows.Input.ICommand COMMAND_GoToRewards
        {
            get { return cOMMAND_GoToRewards; }
            set
            {
                if (Object.Equals(cOMMAND_GoToRewards, value))
                    return;
                else
                {
                    cOMMAND_GoToRewards = value;
                    OnPropertyChanged("COMMAND_GoToRewards");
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

        public VM_APP_ConfirmReward()
        {
            bool isInDesignMode = System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;
            COMMAND_GoToRewards = new PRITENIX.RelayCommand(async () =>
            {
                await _COMMAND_GoToRewards();
            });
            COMMAND_SendAndGoToOrders = new PRITENIX.RelayCommand(async () =>
            {
                await _COMMAND_SendAndGoToOrders();
            });

          
      


        }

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



        public async Task _COMMAND_GoToRewards()
        {
            await base.RunCommandAsync(() => GoToIsRunning, async () =>
            {

                DI.DI.VM_APP.GoToPage(EvraDor.DataModels.ApplicationPage.APP_Rewards);
            });
        }

        public async Task _COMMAND_SendAndGoToOrders()
        {

            await base.RunCommandAsync(() => GoToIsRunning, async () =>
            {
           
                // An empty OrderedItems list means no order is built and no navigation happens.
                if (DI.DI.VM_APP_REWARDS_INSTANCE.OrderedItems.Count > 0)
                {
                  
                   
                    // Only the note and the reward flag are set on the new order here; no lines
                    // are attached to it in this method.
                    EvraDor.Synchronizator.Models.eis_salesorder Order = new Synchronizator.Models.eis_salesorder();
                    
                    Order.Note = DI.DI.VM_APP_REWARDS_INSTANCE.RewardNote;
                    Order.isReward = true;
                    

                    // Saving happens before the note and lines are reset below, so saveOrderReward
                    // runs while both still hold what the user entered.
                    DI.DI.VM_APP.saveOrderReward(Order);

       
                    DI.DI.VM_APP.StartTimerForSendingOrders(true);

                    // The orders list is refilled after the save and the timer start, and before
                    // the move to the orders page.
                    DI.DI.VM_ORS.FillOrders();
                    DI.DI.VM_APP_REWARDS_INSTANCE.RewardNote = String.Empty;
                    // A fresh collection is assigned instead of clearing the old one, so the next
                    // reward entry starts empty.
                    DI.DI.VM_APP_REWARDS_INSTANCE.OrderedItems = new System.Collections.ObjectModel.ObservableCollection<Models.VM_RewardOrderLine>();
                    DI.DI.VM_APP.GoToPage(DataModels.ApplicationPage.APP_Orders);
                }
            });
        }

   


    }
}
