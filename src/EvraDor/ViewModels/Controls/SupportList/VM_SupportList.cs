using EvraDor.E;
using EvraDor.ViewModels;
using PRITENIX;
using System.Collections.ObjectModel;

namespace EvraDor.ViewModels.Controls.SupportList
{
    /// <summary>
    /// Seznam podpůrných materiálů (obchod / média) na stránce Podpora.
    /// </summary>
    public class VM_SupportList : VM_base
    {
        ObservableCollection<VM_SupportItem> _Items = new ObservableCollection<VM_SupportItem>();
        public ObservableCollection<VM_SupportItem> Items { get => _Items; set { if (object.Equals(_Items, value)) return; _Items = value; OnPropertyChanged(); } }
    }
}

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Jeden podpůrný materiál: nadpis, popis, obrázek a soubor (cesty po stažení přes DATAID).
    /// </summary>
    public class VM_SupportItem : VM_base
    {
        public int Order { get; set; }

        public string Nadpis { get; set; }

        public string Popis { get; set; }

        public FileType DATAID_Soubor_format { get; set; }

        string _DATAID_Obrazek;
        public string DATAID_Obrazek { get => _DATAID_Obrazek; set { if (_DATAID_Obrazek == value) return; _DATAID_Obrazek = value; OnPropertyChanged(); } }

        string _DATAID_Soubor;
        public string DATAID_Soubor { get => _DATAID_Soubor; set { if (_DATAID_Soubor == value) return; _DATAID_Soubor = value; OnPropertyChanged(); } }
    }
}
