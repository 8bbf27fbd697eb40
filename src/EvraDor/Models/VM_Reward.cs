/*
 * A bindable reward entry. Each setter ignores an unchanged value and otherwise raises a change
 * notification, so bindings update only on real changes. SetChybi works out how much of the price
 * the shared rewards instance does not cover, once with K_Dipozici alone and once with Nepriznane
 * added in. IsEnabled follows from the first result. Price changes do not recompute anything, so
 * SetChybi must be called after Price or the shared balances change.
 */
using System.Runtime.CompilerServices;
using EvraDor.DI;
using EvraDor.E;
using PRITENIX;

namespace EvraDor.Models
{
    public class VM_Reward : VM_base
    {
        private string _Popis;

        public string Popis
        {
            get => _Popis;
            set
            {
                if (string.Equals(_Popis, value))
                    return;
                _Popis = value;
                OnPropertyChanged();
            }
        }

        private string _Nazev;

        public string Nazev
        {
            get => _Nazev;
            set
            {
                if (string.Equals(_Nazev, value))
                    return;
                _Nazev = value;
                OnPropertyChanged();
            }
        }

        private string _ImagePath;

        public string ImagePath
        {
            get => _ImagePath;
            set
            {
                if (string.Equals(_ImagePath, value))
                    return;
                _ImagePath = value;
                OnPropertyChanged();
            }
        }

        private string _Text;

        public string Text
        {
            get => _Text;
            set
            {
                if (string.Equals(_Text, value))
                    return;
                _Text = value;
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

        decimal _Chybi;

        public decimal Chybi
        {
            get => _Chybi;
            set
            {
                if (_Chybi == value)
                    return;
                _Chybi = value;

                // IsEnabled has no setter of its own and depends on Chybi, so its change is
                // announced here.
                OnPropertyChanged("IsEnabled");
                OnPropertyChanged("Chybi");
            }
        }

        decimal _ChybiNezaplacene;

        public decimal ChybiNezaplacene
        {
            get => _ChybiNezaplacene;
            set
            {
                if (_ChybiNezaplacene == value)
                    return;
                _ChybiNezaplacene = value;
                OnPropertyChanged("ChybiNezaplacene");
            }
        }

        /// <summary>
        /// True only when the first shortfall computed by SetChybi is zero.
        /// </summary>
        public bool IsEnabled
        {
            get => Chybi == 0;
        }

        /// <summary>
        /// Example: with K_Dipozici 300, Nepriznane 50 and Price 500, Chybi becomes 200 and
        /// ChybiNezaplacene becomes 150. With K_Dipozici 600, both become 0. Neither value goes
        /// below zero.
        /// </summary>
        public void SetChybi()
        {
            if (DI.DI.VM_APP_REWARDS_INSTANCE.K_Dipozici < Price)
                Chybi = Price - DI.DI.VM_APP_REWARDS_INSTANCE.K_Dipozici;
            else
                Chybi = 0;
            
            
            if ( DI.DI.VM_APP_REWARDS_INSTANCE.K_Dipozici + DI.DI.VM_APP_REWARDS_INSTANCE.Nepriznane < Price)
                ChybiNezaplacene = Price - DI.DI.VM_APP_REWARDS_INSTANCE.K_Dipozici - DI.DI.VM_APP_REWARDS_INSTANCE.Nepriznane ;
            else
                ChybiNezaplacene = 0;
        }
        
        decimal _Price;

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
    }
}
