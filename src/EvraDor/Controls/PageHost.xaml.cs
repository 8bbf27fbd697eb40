/*
 * Shows the current application page and animates page changes using two content slots, NewPage
 * and OldPage. Setting CurrentPage runs a coerce callback. If the same page type is already shown,
 * the callback only swaps its view model. Otherwise it moves the shown page to OldPage, sets
 * ShouldAnimateOut on it, and builds the new page into NewPage. CurrentPageViewModel is read at
 * that moment, so it must be set before CurrentPage when both change.
 */
using EvraDor.DataModels;
using EvraDor.Pages;
using EvraDor.ViewModels;
using PRITENIX;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace EvraDor.Controls
{
    /// <summary>
    /// Interaction logic for PageHost.xaml
    /// </summary>
    public partial class PageHost : UserControl
    {
        public PageHost()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                // Design time only: fills the new slot with the page for a fresh VM_Application's
                // CurrentPage, built with a null view model.
                NewPage.Content = new VM_Application().CurrentPage.ToBasePage(null);
            }
        }

        /// <summary>
        /// Defaults to ApplicationPage.Activation. The swap lives in the coerce callback, so it
        /// runs on each set of the property.
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty =
           DependencyProperty.Register("CurrentPage", typeof(ApplicationPage), typeof(PageHost),
               new UIPropertyMetadata(ApplicationPage.Activation,
                   null,
                   new CoerceValueCallback(CurrentPagePropertyChanged)));

        public static readonly DependencyProperty CurrentPageViewModelProperty =
            DependencyProperty.Register("CurrentPageViewModel", typeof(VM_base), typeof(PageHost),
                new UIPropertyMetadata());

        public ApplicationPage CurrentPage
        {
            get { return (ApplicationPage)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        public VM_base CurrentPageViewModel
        {
            get { return (VM_base)GetValue(CurrentPageViewModelProperty); }
            set { SetValue(CurrentPageViewModelProperty, value); }
        }

        private static object CurrentPagePropertyChanged(DependencyObject d, object value)
        {

            ApplicationPage newPage = (ApplicationPage)value;
            var viewmodelObject = d.GetValue(CurrentPageViewModelProperty);

            ContentControl newPageFrame = (d as PageHost).NewPage;
            ContentControl oldPageFrame = (d as PageHost).OldPage;
            if (newPageFrame.Content is Page_base currentOldPage)
            {
                // The same page is requested again, so the existing page is kept and only given
                // the current view model; no slide-out happens.
                if (currentOldPage.ToApplicationPage() == newPage)
                {
                    currentOldPage.ViewModelObject = viewmodelObject;
                    return value;
                }
            }

            // Moving the shown page into the old slot lets it stay visible while it animates out
            // and the new page appears in NewPage.
            var oldContent = newPageFrame.Content;
            newPageFrame.Content = null;
            oldPageFrame.Content = oldContent;
            // toto je o starem obsahu
            if (oldContent is Page_base oldPage)
            {
                oldPage.ShouldAnimateOut = true;
                // Clears the old slot after the page's slide time; for example, SlideSeconds 0.5
                // gives a 500 ms delay. The continuation is not on the UI thread, so the clear
                // goes through the dispatcher.
                Task.Delay((int)(oldPage.SlideSeconds * 1000)).ContinueWith((t) =>
                {
                    Application.Current.Dispatcher.Invoke<object>(() =>
                    {
                        oldPageFrame.Content = null;
                        return null;
                    });
                });
            }
            // toto je o novem obsahu
            newPageFrame.Content = newPage.ToBasePage(viewmodelObject);


            // The value is returned unchanged, because the callback is used only for its side
            // effects.
            return value;

        }








    }
}
