/*
 * View model for the support page that holds two support lists, Obchod and Media, and tells bound
 * views when either one is replaced. Nothing in the class assigns them, so they stay null until
 * outside code sets them.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Net.Http;
using Microsoft.Win32;
using Microsoft.EntityFrameworkCore.ChangeTracking;

using EvraDor;
using EvraDor.ViewModels.Controls.SupportList;
using static EvraDor.ViewModels.Controls.SupportList.VM_SupportList;

namespace EvraDor.ViewModels
{
    public class VM_APP_Support : VM_APP_base
    {
        VM_SupportList _Obchod;
        VM_SupportList _Media;

        public VM_SupportList Obchod
        {
            get => _Obchod;
            set
            {
                // object.Equals skips the notification when the same instance or an equal list is
                // assigned again, and it also handles null on either side.
                if (object.Equals(_Obchod, value))
                    return;
                _Obchod = value;
                OnPropertyChanged(nameof(Obchod));
            }
        }

        public VM_SupportList Media
        {
            get => _Media;
            set
            {
                if (object.Equals(_Media, value))
                    return;
                _Media = value;
                OnPropertyChanged(nameof(Media));
            }
        }

        public VM_APP_Support()
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
            }
        }
    }
}
