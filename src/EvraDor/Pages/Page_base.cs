using PRITENIX;
using System.Windows.Controls;

namespace EvraDor.Pages
{
    /// <summary>
    /// Základ všech stránek, které zobrazuje PageHost.
    /// </summary>
    public class Page_base : UserControl
    {
        public float SlideSeconds { get; set; } = 0.4f;

        public bool ShouldAnimateOut { get; set; }

        /// <summary>
        /// View model stránky; PageHost jej předá i při návratu na stejnou stránku, bez view modelu si stránka nechá svůj.
        /// </summary>
        public object ViewModelObject
        {
            get => DataContext;
            set { if (value != null) DataContext = value; }
        }
    }

    /// <summary>
    /// Stránka se svým view modelem.
    /// </summary>
    public class Page_base<VM> : Page_base where VM : VM_base, new()
    {
        public VM ViewModel
        {
            get => (VM)ViewModelObject;
            set => ViewModelObject = value;
        }

        public Page_base() : this(null) { }

        /// <summary>
        /// Stránka dostane předaný view model, jinak ten z DI (jediná instance), jinak nový.
        /// </summary>
        public Page_base(VM specificViewModel)
        {
            ViewModel = specificViewModel ?? (VM)DI.DI.Get(typeof(VM)) ?? new VM();
        }
    }
}
