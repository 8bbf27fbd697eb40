/*
 * One line of a rewards order, with bindable ID, name, product ID and price fields plus a command
 * that removes the line. Each setter ignores an unchanged value and otherwise raises a change
 * notification. The removal goes through the shared rewards instance: it drops the line whose ID
 * matches the command parameter from OrderedItems and then calls ReCalcOrder, so totals are
 * recomputed after every removal.
 */
using System;
using System.Linq;
using System.Windows.Input;
using EvraDor.DI;
using EvraDor.E;
using PRITENIX;

namespace EvraDor.Models
{
    public class VM_RewardOrderLine : VM_base
    {
        public VM_RewardOrderLine()
        {
            // The command is created once per line and forwards its parameter to _RemoveOrderItem.
            RemoveOrderItem = new RelayParameterizedCommand(async (parameter) => { await _RemoveOrderItem(parameter); });
        }
        
        private int _ID;

        public int ID
        {
            get => _ID;
            set
            {
                if (_ID == value)
                    return;
                _ID = value;
                OnPropertyChanged();
            }
        }

        private string _Name;

        public string Name
        {
            get => _Name;
            set
            {
                if (string.Equals(_Name, value))
                    return;
                _Name = value;
                OnPropertyChanged();
            }
        }

        private string _EXTID_Product;

        public string EXTID_Product
        {
            get => _EXTID_Product;
            set
            {
                if (string.Equals(_EXTID_Product, value))
                    return;
                _EXTID_Product = value;
                OnPropertyChanged();
            }
        }

        private decimal _Price;

        public decimal Price
        {
            get => _Price;
            set
            {
                if (_Price == value)
                    return;
                _Price = value;
                OnPropertyChanged();
            }
        }

        private bool _RemoveCommandIsRunning;

        public bool RemoveCommandIsRunning
        {
            get => _RemoveCommandIsRunning;
            set
            {
                if (_RemoveCommandIsRunning == value)
                    return;
                _RemoveCommandIsRunning = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The work runs through RunCommandAsync together with the RemoveCommandIsRunning property.
        /// </summary>
        public async System.Threading.Tasks.Task _RemoveOrderItem(object parameter)
        {

            await RunCommandAsync(() => RemoveCommandIsRunning, async () =>
            {
                // The parameter must be a boxed int, the ID of the line to remove; any other type
                // makes the cast throw.
                int _iRowtoRemove = (int)parameter;

                // SingleOrDefault throws if several lines share the ID.
                DI.DI.VM_APP_REWARDS_INSTANCE.OrderedItems.Remove(DI.DI.VM_APP_REWARDS_INSTANCE.OrderedItems
                    .SingleOrDefault(i => i.ID == _iRowtoRemove));
                // Recalculation follows the removal, so the order totals reflect the remaining
                // lines.
                DI.DI.VM_APP_REWARDS_INSTANCE.ReCalcOrder();
            });
        }

        private ICommand _RemoveOrderItemCommand;

        public ICommand RemoveOrderItem
        {
            get { return _RemoveOrderItemCommand; }
            set
            {
                if (Equals(_RemoveOrderItemCommand, value))
                    return;
                _RemoveOrderItemCommand = value;
                OnPropertyChanged();
            }
        }
    }
}
