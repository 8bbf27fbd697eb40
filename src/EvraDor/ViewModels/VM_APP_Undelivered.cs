/*
 * Page view model for undelivered items that adds no state or behaviour of its own beyond
 * VM_APP_base.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Windows.Controls.Primitives;

namespace EvraDor.ViewModels
{
    public class VM_APP_Undelivered : VM_APP_base
    {
        public VM_APP_Undelivered()
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
            }
        }
    }
}
