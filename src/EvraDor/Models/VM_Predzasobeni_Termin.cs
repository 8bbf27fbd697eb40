/*
 * Bindable pre-stocking term with a due date, a discount and special-bonus text; each setter
 * notifies through VM_base only when its value actually changes.
 */
using PRITENIX;
using System;

namespace EvraDor.Models
{
    public class VM_Predzasobeni_Termin : VM_base
    {
        private DateTime splatnost;
        public DateTime Splatnost
        {
            get { return splatnost; }
            set
            {
                // object.Equals boxes both DateTimes and compares their values, so reassigning the
                // same date raises nothing.
                if (object.Equals(splatnost, value))
                {
                    return;
                }

                splatnost = value;

                OnPropertyChanged("Splatnost");
            }
        }
        private decimal sleva;
        public decimal Sleva
        {
            get { return sleva; }
            set
            {
                // Decimal equality ignores scale, so changing 1.0 to 1.00 counts as unchanged and
                // raises no notification.
                if (object.Equals(sleva, value))
                {
                    return;
                }

                sleva = value;

                OnPropertyChanged("Sleva");
            }
        }

        private string slecialniBonusy;
        public string SlecialniBonusy
        {
            get { return slecialniBonusy; }
            set
            {
                // Ordinal comparison, so a change in letter case alone does notify.
                if (string.Equals(slecialniBonusy, value, StringComparison.Ordinal))
                {
                    return;
                }

                slecialniBonusy = value;

                OnPropertyChanged("SlecialniBonusy");
            }
        }
    }
}
