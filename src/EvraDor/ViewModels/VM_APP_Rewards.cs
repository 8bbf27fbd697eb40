/*
 * Backs a reward catalog screen. The user steps through Rewards with previous and next commands
 * that wrap around, adds the selected reward to OrderedItems, opens the rules PDF, toggles a note,
 * or moves on to the confirmation page once lines exist. The constructor loads point totals from
 * the private data database. After each added line, ReCalcOrder sums line prices into Celkem,
 * subtracts that from Priznane to get K_Dipozici, and calls SetChybi on every reward. All command
 * bodies go through RunCommandAsync with the shared GoToIsRunning flag.
 */
using EvraDor.DataModels;
using EvraDor.DI;
using EvraDor.E;
using EvraDor.G;
using U = EvraDor.G.U;
using EvraDor.Models;
using EvraDor.Models.HelperClasses;
using static EvraDor.Synchronizator.Classes.SE;
using EvraDor.Synchronizator.Models;
using PRITENIX;
using OS_LandaTor_Dalteto.Synchronizator.Classes;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace EvraDor.ViewModels
{
    public class VM_APP_Rewards:VM_APP_base
    {
        /// <summary>
        /// Last order line ID handed out; _AddCommand increments it before use, so the first added
        /// line gets ID 2.
        /// </summary>
        int FreeID = 1;

        /// <summary>
        /// These initial values are overwritten during construction: Priznane and Nepriznane come
        /// from the database, and ReCalcOrder sets K_Dipozici.
        /// </summary>
        decimal priznane = 10000;

        public decimal Priznane
        {
            get { return priznane; }
            // Like the other setters here, it returns early on an equal value, so bindings are
            // notified only on a real change.
            set { if (priznane == value) return; priznane = value; OnPropertyChanged(nameof(Priznane)); }
        }

        decimal nepriznane = 1235;
        public decimal Nepriznane
        {
            get { return nepriznane; }
            set { if (nepriznane == value) return; nepriznane = value; OnPropertyChanged(nameof(Nepriznane)); }
        }

        decimal k_dispozici = 10000;
        /// <summary>
        /// Points still available, which is Priznane minus the sum of ordered line prices; only
        /// ReCalcOrder assigns it.
        /// </summary>
        public decimal K_Dipozici
        {
            get { return k_dispozici; }
            set { if (k_dispozici == value) return; k_dispozici = value; OnPropertyChanged(nameof(K_Dipozici)); }
        }

        decimal celkem = 0;
        /// <summary>
        /// Total price of all OrderedItems, recomputed by ReCalcOrder.
        /// </summary>
        public decimal Celkem
        {
            get { return celkem; }
            set { if (celkem == value) return; celkem = value; OnPropertyChanged(nameof(Celkem)); }
        }

        Visibility noteVisibility = Visibility.Collapsed;
        /// <summary>
        /// Flipped between Visible and Collapsed by _ToggleNoteCommand.
        /// </summary>
        public Visibility NoteVisibility
        {
            get { return noteVisibility; }
            set { if (noteVisibility == value) return; noteVisibility = value; OnPropertyChanged(nameof(NoteVisibility)); }
        }

        string reawardNote;
        public string RewardNote
        {
            get { return reawardNote; }
            set { if (reawardNote == value) return; reawardNote = value; OnPropertyChanged(nameof(RewardNote)); }
        }

        /// <summary>
        /// Reports the number of rewards as text; because it has no backing field, the Rewards
        /// setter raises its change notification.
        /// </summary>
        public string Code
        {
            get { return Rewards.Count.ToString(); }
        }

        VM_APP_Rewards instance;
        public VM_APP_Rewards Instance
        {
            get { return instance; }
            set { if (Equals(instance, value)) return; instance = value; OnPropertyChanged(nameof(Instance)); }
        }

        public Synchronizator.Models.eis_salesorder Order_Reward = new eis_salesorder();

        ObservableCollection<VM_RewardOrderLine> orderedItems = new ObservableCollection<VM_RewardOrderLine>();

        public ObservableCollection<VM_RewardOrderLine> OrderedItems
        {
            get { return orderedItems; }
            set { if (Equals(orderedItems, value)) return; orderedItems = value; OnPropertyChanged(nameof(OrderedItems)); }
        }

        ObservableCollection<VM_Reward> _PrehledOdmen = new ObservableCollection<VM_Reward>();


        ObservableCollection<VM_Reward> _rewards;

        public ObservableCollection<VM_Reward> Rewards
        {
            get { return _rewards; }
            set
            {
                if (Equals(_rewards, value))
                    return;
                _rewards = value;
                OnPropertyChanged(nameof(Code));
                OnPropertyChanged(nameof(Rewards));

                // When a non-empty collection arrives and nothing is selected yet, the first
                // reward is assigned through the property, so the view is notified; an existing
                // selection is kept even if the new collection does not contain it.
                if (_rewards.Count > 0)
                {
                    if (Equals(selectedReward,null))
                    {
                        selectedReward = Rewards[0];
                    }
                }
             }
        }

        VM_Reward _selectedReward;
        public VM_Reward selectedReward
        {
            get { return _selectedReward; }
            set
            {
                if (Equals(_selectedReward, value))
                    return;
                _selectedReward = value;

                OnPropertyChanged(nameof(selectedReward));
            }
        }

        ICommand goToOrdersAndSendCommand;
        public ICommand GoToOrdersAndSendCommand
        {
            get { return goToOrdersAndSendCommand; }
            set
            {
                if (Equals(goToOrdersAndSendCommand, value))
                    return;
                goToOrdersAndSendCommand = value;

                OnPropertyChanged(nameof(GoToOrdersAndSendCommand));
            }
        }

        ICommand command_GoToConfirmReward;
        public ICommand COMMAND_GoToConfirmReward
        {
            get { return command_GoToConfirmReward; }
            set
            {
                if (Equals(command_GoToConfirmReward, value))
                    return;
                command_GoToConfirmReward = value;

                OnPropertyChanged(nameof(COMMAND_GoToConfirmReward));
            }
        }

        ICommand toggleNoteCommand;
        public ICommand ToggleNoteCommand
        {
            get { return toggleNoteCommand; }
            set
            {
                if (Equals(toggleNoteCommand, value))
                    return;
                toggleNoteCommand = value;

                OnPropertyChanged(nameof(ToggleNoteCommand));
            }
        }

        ICommand previousCommand;
        public ICommand PreviousCommand
        {
            get { return previousCommand; }
            set
            {
                if (Equals(previousCommand, value))
                    return;
                previousCommand = value;

                OnPropertyChanged(nameof(PreviousCommand));
            }
        }
        ICommand addCommand;
        public ICommand AddCommand
        {
            get { return addCommand; }
            set
            {
                if (Equals(addCommand, value))
                    return;
                addCommand = value;

                OnPropertyChanged(nameof(AddCommand));
            }
        }
        
        ICommand nextCommand;
        public ICommand NextCommand
        {
            get { return nextCommand; }
            set
            {
                if (Equals(nextCommand, value))
                    return;
                nextCommand = value;

                OnPropertyChanged(nameof(NextCommand));
            }
        }

        ICommand openRulesPDFComand;
        public ICommand OpenRulesPDFComand
        {
            get { return openRulesPDFComand; }
            set
            {
                if (Equals(openRulesPDFComand, value))
                    return;
                openRulesPDFComand = value;

                OnPropertyChanged(nameof(OpenRulesPDFComand));
            }
        }

        public async Task _OpenRulesPDFComand()
        {
            bool found;
            string filePath;
            // Resolves the rules PDF's data ID among the static resources to a file path, then
            // hands that path to ExecuteFile to open as a PDF.
            U.DATA_ID_TO_FilePath(ObjectType.StaticZDROJ, OS_LandaTor_Dalteto.G.C.DATAID_PDF_PRAVIDLA_VERNOSTNIHO_PROGRAMU, out found, out filePath);
            ExecuteFile.OpenFileFromResourceAsFORMAT(filePath, FileType.PDF);
        }

        public VM_APP_Rewards()
        {
            COMMAND_GoToConfirmReward = new RelayCommand(async () => await _COMMAND_GoToConfirmReward());
            PreviousCommand = new RelayCommand(async () => await _PreviousCommand());
            OpenRulesPDFComand = new RelayCommand(async () => await _OpenRulesPDFComand());
            AddCommand = new RelayCommand(async () => await _AddCommand());
            NextCommand = new RelayCommand(async () => await _NextCommand());
            ToggleNoteCommand = new RelayCommand(async () => await _ToggleNoteCommand());

            // Points must be loaded before ReCalcOrder, because K_Dipozici is computed from
            // Priznane.
            Nepriznane = DB.getNepriznaneBody(DBType.PRIVATE_DATA);
            Priznane = DB.getPriznaneBody(DBType.PRIVATE_DATA);

            // Rewards is still null at this point, and ReCalcOrder checks for that before
            // iterating it.
            ReCalcOrder();
        }

        public async Task _COMMAND_GoToConfirmReward()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {
                // Reads the ordered lines of the instance registered in DI, not this object's own
                // OrderedItems; the page changes only when that collection holds at least one
                // line.
                if (DI.DI.VM_APP_REWARDS_INSTANCE.OrderedItems.Count > 0)
                {
                    DI.DI.VM_APP.GoToPage(ApplicationPage.APP_ConfirmReward);
                }
            });
        }

        bool goToIsRunning = false;
        public bool GoToIsRunning
        {
            get { return goToIsRunning; }
            set { if (goToIsRunning == value) return; goToIsRunning = value; OnPropertyChanged(nameof(GoToIsRunning)); }
        }

        public async Task _PreviousCommand()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {

                int index = Rewards.IndexOf(selectedReward);

                // IndexOf returns -1 when the selection is not in Rewards, so both the first item
                // and a missing selection wrap to the last reward; with three rewards, index 0
                // becomes index 2.
                if (index > 0)
                {
                    selectedReward = Rewards[index - 1];
                }
                else
                {
                    selectedReward = Rewards[Rewards.Count - 1];
                }
            });
        }

        public async Task _ToggleNoteCommand()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {
                // Any state other than Visible, including Hidden, ends up Visible.
                if (NoteVisibility == Visibility.Visible)
                {
                    NoteVisibility = Visibility.Collapsed;
                }
                else
                {
                    NoteVisibility = Visibility.Visible;
                }
            });
        }

        public async Task _AddCommand()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {
                FreeID++;
                // Copies name, price and product ID from the current selection; the same reward
                // can be added repeatedly, each time as a separate line with its own ID.
                VM_RewardOrderLine New_Order_Line = new VM_RewardOrderLine
                {
                    ID = FreeID,
                    Name = selectedReward.Nazev,
                    Price = selectedReward.Price,
                    EXTID_Product = selectedReward.EXTID_Product,
                };

                OrderedItems.Add(New_Order_Line);

                // Totals are refreshed after every addition so Celkem and K_Dipozici include the
                // new line.
                ReCalcOrder();
            });
        }

        public async Task _NextCommand()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {
                int index = Rewards.IndexOf(selectedReward);

                // Moves forward unless at the last reward, which wraps to index 0; a selection
                // that is not found gives -1, which also lands on Rewards[0]. With three rewards,
                // index 2 becomes 0.
                if (index < Rewards.Count - 1)
                {
                    selectedReward = Rewards[index + 1];
                }
                else
                {
                    selectedReward = Rewards[0];
                }
            });
        }

        public void ReCalcOrder()
        {
            // With Priznane 10000 and lines priced 3000 and 1500, Celkem is 4500 and K_Dipozici is
            // 5500; with no lines, Celkem is 0 and K_Dipozici equals Priznane.
            Celkem = OrderedItems.Sum(x => x.Price);
            K_Dipozici = Priznane - Celkem;



            // Rewards stays null until it is assigned, as during construction, and then the
            // per-reward step is skipped.
            if (!Equals(Rewards, null))
            {
                foreach (VM_Reward singleReward in Rewards)
                {
                    // Called on every reward after both totals have been updated.
                    singleReward.SetChybi();
                }
            }
        }
    }
}
