/*
 * The main window sets a WindowViewModel bound to itself as its DataContext. It handles clicks on
 * the update bar by stepping the update state held in DI.DI.VM_APP.
 */
using EvraDor.DataModels;
using EvraDor.DI;
using EvraDor.G;
using EvraDor.Pages;
using EvraDor.Synchronizator.Classes;
using EvraDor.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace EvraDor
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            DataContext = new WindowViewModel(this);
        }

        /// <summary>
        /// A click while READY_TO_DOWNLOAD starts the download. A click during DOWNLOADING does
        /// nothing. READY_TO_RESTART passes the stored update file name to U.ExecuteUpdate.
        /// </summary>
        public async void BAR_UPDATE_Click(object sender, MouseButtonEventArgs e)
        {
            switch (DI.DI.VM_APP.BAR_UPDATE_State)
            {
                case ViewModels.VM_Application.BAR_UPDATE_STATE.READY_TO_DOWNLOAD:
                    // The state is set before the await so that clicks made while the download
                    // runs fall into the DOWNLOADING case and start no second download.
                    DI.DI.VM_APP.BAR_UPDATE_State = ViewModels.VM_Application.BAR_UPDATE_STATE.DOWNLOADING;
                    await DI.DI.VM_APP.GetAndInstallNewVersion();
                    break;

                case ViewModels.VM_Application.BAR_UPDATE_STATE.DOWNLOADING:
                    break;

                case ViewModels.VM_Application.BAR_UPDATE_STATE.READY_TO_RESTART:
                    await U.ExecuteUpdate(DI.DI.VM_APP.BAR_UPDATE_UpdateFilename);
                    break;

                default:
                    break;
            }
        }
    }
}
