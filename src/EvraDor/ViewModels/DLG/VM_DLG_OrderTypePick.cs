using PRITENIX;

namespace EvraDor.ViewModels.DLG
{
    /// <summary>
    /// Dialog výběru typu objednávky se dvěma volbami (KVS, DDS).
    /// </summary>
    public class VM_DLG_OrderTypePick : VM_base
    {
        public KVS VM_KVS { get; set; }

        public DDS VM_DDS { get; set; }

        /// <summary>
        /// Oznámí dialogu nově přiřazené view modely voleb.
        /// </summary>
        public void Bind_VMODELS()
        {
            OnPropertyChanged(nameof(VM_KVS));
            OnPropertyChanged(nameof(VM_DDS));
        }
    }

    /// <summary>Volba KVS dialogu typu objednávky.</summary>
    public class KVS : VM_base { }

    /// <summary>Volba DDS dialogu typu objednávky.</summary>
    public class DDS : VM_base { }
}
