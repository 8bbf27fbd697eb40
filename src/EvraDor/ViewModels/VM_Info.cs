/*
 * Landing page view model that shows up to four banners and a button that continues to the product
 * range. At construction it waits for the range view model to exist. It then takes the children of
 * the category named "bannery", sorted by their order, and copies each one's image path and id
 * into one of four slots. Each banner command selects its slot's category in the range view model,
 * logs the click with the category name, and navigates to the range page. All commands run through
 * RunCommandAsync with SelectionIsRunning as their shared flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Input;
using System.Net.Http.Headers;
using System.Net.Http;
using PRITENIX;
using EvraDor.Synchronizator.Classes;
using EvraDor.Models;
using EvraDor;

namespace EvraDor.ViewModels
{
    public class VM_Info : VM_base
    {
        /// <summary>
        /// Busy flag passed to RunCommandAsync by every command here, so all five commands share
        /// one flag.
        /// </summary>
        private bool _SelectionIsRunning;
        public bool SelectionIsRunning
        {
            get { return _SelectionIsRunning; }
            set
            {
                if (_SelectionIsRunning == value)
                    return;
                _SelectionIsRunning = value;
                OnPropertyChanged(nameof(SelectionIsRunning));
            }
        }


        #region Image paths


        private string _Banner1_ImagePath;
        public string Banner1_ImagePath
        {
            get { return _Banner1_ImagePath; }
            set
            {
                // Ordinal comparison means a change in letter case alone still counts as a new
                // path and raises the notification.
                if (!string.Equals(_Banner1_ImagePath, value, StringComparison.Ordinal))
                {
                    _Banner1_ImagePath = value;
                    OnPropertyChanged(nameof(Banner1_ImagePath));
                }
            }
        }

        private string _Banner2_ImagePath;
        public string Banner2_ImagePath
        {
            get { return _Banner2_ImagePath; }
            set
            {
                if (!string.Equals(_Banner2_ImagePath, value, StringComparison.Ordinal))
                {
                    _Banner2_ImagePath = value;
                    OnPropertyChanged(nameof(Banner2_ImagePath));
                }
            }
        }

        private string _Banner3_ImagePath;
        public string Banner3_ImagePath
        {
            get { return _Banner3_ImagePath; }
            set
            {
                if (!string.Equals(_Banner3_ImagePath, value, StringComparison.Ordinal))
                {
                    _Banner3_ImagePath = value;
                    OnPropertyChanged(nameof(Banner3_ImagePath));
                }
            }
        }

        private string _Banner4_ImagePath;
        public string Banner4_ImagePath
        {
            get { return _Banner4_ImagePath; }
            set
            {
                if (!string.Equals(_Banner4_ImagePath, value, StringComparison.Ordinal))
                {
                    _Banner4_ImagePath = value;
                    OnPropertyChanged(nameof(Banner4_ImagePath));
                }
            }
        }


        #endregion

        /// <summary>
        /// Ids of the categories shown in the four slots. They stay 0 for a slot that no banner
        /// category filled.
        /// </summary>
        private int _Banner1_CategoryId;
        public int Banner1_CategoryId
        {
            get => _Banner1_CategoryId;
            set
            {
                if (_Banner1_CategoryId == value)
                    return;
                _Banner1_CategoryId = value;
                OnPropertyChanged(nameof(Banner1_CategoryId));
            }
        }

        private int _Banner2_CategoryId;
        public int Banner2_CategoryId
        {
            get => _Banner2_CategoryId;
            set
            {
                if (_Banner2_CategoryId == value)
                    return;
                _Banner2_CategoryId = value;
                OnPropertyChanged(nameof(Banner2_CategoryId));
            }
        }

        private int _Banner3_CategoryId;
        public int Banner3_CategoryId
        {
            get => _Banner3_CategoryId;
            set
            {
                if (_Banner3_CategoryId == value)
                    return;
                _Banner3_CategoryId = value;
                OnPropertyChanged(nameof(Banner3_CategoryId));
            }
        }

        private int _Banner4_CategoryId;
        public int Banner4_CategoryId
        {
            get => _Banner4_CategoryId;
            set
            {
                if (_Banner4_CategoryId == value)
                    return;
                _Banner4_CategoryId = value;
                OnPropertyChanged(nameof(Banner4_CategoryId));
            }
        }

        /// <summary>
        /// Looks up slot 1's category by id, fills cName through the out parameter, logs "MARKER
        /// KLIK BANNERY" plus the trimmed name, and only then switches to the range page. Slots 2
        /// to 4 repeat this with their own ids.
        /// </summary>
        public async Task _Banner1Command()
        {
            await RunCommandAsync(() => SelectionIsRunning, async () =>
            {
                string cName;
                // Selection has to happen before GoToPage so the range page opens on this
                // category.
                DI.DI.VM_APP_Sortiment_SINGLETON.setCategorySelectedLVL1(Banner1_CategoryId, out cName);
                G.U.AppCenterEvent_User_Customer_Hour_END_USER_ONLY("MARKER KLIK BANNERY " + cName.Trim());
                DI.DI.VM_APP.GoToPage(DataModels.ApplicationPage.APP_Sortiment);
            });
        }

        public async Task _Banner2Command()
        {
            await RunCommandAsync(() => SelectionIsRunning, async () =>
            {
                string cName;
                DI.DI.VM_APP_Sortiment_SINGLETON.setCategorySelectedLVL1(Banner2_CategoryId, out cName);
                G.U.AppCenterEvent_User_Customer_Hour_END_USER_ONLY("MARKER KLIK BANNERY " + cName.Trim());
                DI.DI.VM_APP.GoToPage(DataModels.ApplicationPage.APP_Sortiment);
            });
        }

        public async Task _Banner3Command()
        {
            await RunCommandAsync(() => SelectionIsRunning, async () =>
            {
                string cName;
                DI.DI.VM_APP_Sortiment_SINGLETON.setCategorySelectedLVL1(Banner3_CategoryId, out cName);
                G.U.AppCenterEvent_User_Customer_Hour_END_USER_ONLY("MARKER KLIK BANNERY " + cName.Trim());
                DI.DI.VM_APP.GoToPage(DataModels.ApplicationPage.APP_Sortiment);
            });
        }

        public async Task _Banner4Command()
        {
            await RunCommandAsync(() => SelectionIsRunning, async () =>
            {
                string cName;
                DI.DI.VM_APP_Sortiment_SINGLETON.setCategorySelectedLVL1(Banner4_CategoryId, out cName);
                G.U.AppCenterEvent_User_Customer_Hour_END_USER_ONLY("MARKER KLIK BANNERY " + cName.Trim());
                DI.DI.VM_APP.GoToPage(DataModels.ApplicationPage.APP_Sortiment);
            });
        }

        /// <summary>
        /// Navigates to the range page without changing the selected category.
        /// </summary>
        public async Task _OKCommand()
        {
            await RunCommandAsync(() => SelectionIsRunning, async () =>
            {
                DI.DI.VM_APP.GoToPage(DataModels.ApplicationPage.APP_Sortiment);
            });
        }

        public ICommand? OKCommand { get => _OKCommand1; set { if (object.Equals(_OKCommand1, value)) return; _OKCommand1 = value; OnPropertyChanged(nameof(OKCommand)); } } ICommand _OKCommand1;
        public ICommand? Banner1Command { get => _Banner1Command1; set { if (object.Equals(_Banner1Command1, value)) return; _Banner1Command1 = value; OnPropertyChanged(nameof(Banner1Command)); } } ICommand _Banner1Command1;
        public ICommand? Banner2Command { get => _Banner2Command1; set { if (object.Equals(_Banner2Command1, value)) return; _Banner2Command1 = value; OnPropertyChanged(nameof(Banner2Command)); } } ICommand _Banner2Command1;
        public ICommand? Banner3Command { get => _Banner3Command1; set { if (object.Equals(_Banner3Command1, value)) return; _Banner3Command1 = value; OnPropertyChanged(nameof(Banner3Command)); } } ICommand _Banner3Command1;
        public ICommand? Banner4Command { get => _Banner4Command1; set { if (object.Equals(_Banner4Command1, value)) return; _Banner4Command1 = value; OnPropertyChanged(nameof(Banner4Command)); } } ICommand _Banner4Command1;

        public VM_Info()
        {
            // The range view model may not be created yet, so the loop polls the locator every 5
            // ms and blocks the constructing thread until it returns a non-null instance.
            VM_APP_Sortiment vm = ViewModelLocator.Instance.VM_Sortiment;
            while (object.Equals(vm, null))
            {
                vm = ViewModelLocator.Instance.VM_Sortiment;
                System.Threading.Thread.Sleep(5);
            }
            if (!object.Equals(vm, null))
            {
                // The name is lowercased before comparing, so "Bannery" or "BANNERY" also match.
                // First throws InvalidOperationException if no top-level category has that name.
                List<VM_CategoryList_base> ListOrdered = vm.Categories.First(x => x.Name.ToLower() == "bannery").Children
                                             .OrderBy(x => x.order)
                                             .ToList();

                // Each slot is filled only if the sorted list is long enough. For example, with
                // two children, slots 1 and 2 get the entries at index 0 and 1, while slots 3 and
                // 4 keep a null path and id 0.
                if (ListOrdered.Count() > 3)
                {
                    Banner4_ImagePath = ListOrdered[3].BannerFilePath_BasedOnDataID;
                    Banner4_CategoryId = ListOrdered[3].id;
                }
                if (ListOrdered.Count() > 2)
                {
                    Banner3_ImagePath = ListOrdered[2].BannerFilePath_BasedOnDataID;
                    Banner3_CategoryId = ListOrdered[2].id;
                }
                if (ListOrdered.Count() > 1)
                { 
                    Banner2_ImagePath = ListOrdered[1].BannerFilePath_BasedOnDataID;
                    Banner2_CategoryId = ListOrdered[1].id;
                }
                if (ListOrdered.Count() > 0)
                {
                    Banner1_ImagePath = ListOrdered[0].BannerFilePath_BasedOnDataID;
                    Banner1_CategoryId = ListOrdered[0].id;
                }
            }


            // Commands are assigned after the banner data, and each wraps its async method in a
            // RelayCommand.
            OKCommand = new RelayCommand(async () => { await _OKCommand(); });

            Banner1Command = new RelayCommand(async () => { await _Banner1Command();  });
            Banner2Command = new RelayCommand(async () => { await _Banner2Command();  });
            Banner3Command = new RelayCommand(async () => { await _Banner3Command();  });
            Banner4Command = new RelayCommand(async () => { await _Banner4Command();  });
        }

    }
}
