/*
 * Raises PropertyChanged for VM_base with ready-made event args, and does nothing when nobody has
 * subscribed.
 */
using System.ComponentModel;

namespace PRITENIX
{
    public partial class VM_base: INotifyPropertyChanged
    {

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying to a local first means a handler removed after the null check cannot cause a
            // null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
