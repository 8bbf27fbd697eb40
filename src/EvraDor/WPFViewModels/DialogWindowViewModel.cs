/*
 * View model for a dialog window. It extends WindowViewModel with a Title and a Control shown as
 * content, and each setter calls OnPropertyChanged only when the value actually changes. The
 * constructor passes the window to the base class and then sets a smaller minimum size and title
 * height.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvraDor.WPFViewModels
{
    public class DialogWindowViewModel:ViewModels.WindowViewModel
    {
        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                // The comparison is ordinal, so a change in letter case alone counts as a change
                // and raises the notification.
                if(string.Equals(_title,value,StringComparison.Ordinal))
                    return;
                _title = value; 
                OnPropertyChanged(nameof(Title));
            }
        }

        private System.Windows.Controls.Control _content;
        public System.Windows.Controls.Control Content
        {
            get { return _content; }
            set
            {
                // Equals compares references unless the control type overrides it. Assigning the
                // same control again raises no notification.
                if(Equals(_content,value)) 
                    return;
                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }


        public DialogWindowViewModel(Window window) : base(window)
        {
            // The base constructor has already run with the window. These lines then set a 250 by
            // 100 minimum size and a 30-unit title height.
            WindowMinimumWidth = 250;
            WindowMinimumHeight = 100;
            TitleHeight = 30;
        }
    }
}
