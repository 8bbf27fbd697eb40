/*
 * Holds one sales-order line as a bindable view-model and as an entity: only the key, SolvedAt and
 * SolvedAs are stored, and every other property is [NotMapped] screen state. Each setter returns
 * early on an equal value and otherwise raises OnPropertyChanged from VM_base. The constructor
 * wires three parameterized commands, each of which casts its parameter to the target line and
 * runs its body through RunCommandAsync with a busy-flag expression. Marking a line solved inserts
 * a separate record into LocalOrderLinesSolved. Adding to order raises a product's order quantity
 * and then saves the line itself. The Dovykryt command hands the line's identifier to the app
 * view-model and the hub, and clears the working flag ten seconds later.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows.Input;
using EvraDor.DI;
using EvraDor.E;
using EvraDor.HUB;
using EvraDor.Synchronizator.Classes;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.EntityFrameworkCore;
using PRITENIX;
using Newtonsoft.Json.Linq;
using ZXing;

namespace EvraDor.Synchronizator.Models;

public class eis_salesorderline : VM_base
{
    /// <summary>
    /// Primary key; _MarkLineSolvedCommand copies it into the record it saves.
    /// </summary>
    [Key]
    public long ID_eis_salesorderline
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Stored; both resolving commands set it to DateTime.Now, which is local time.
    /// </summary>
    public DateTime SolvedAt
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Stored; _MarkLineSolvedCommand writes Neresit and _AddToOrderCommand writes PridanoDoKosiku.
    /// </summary>
    public SolvedAs SolvedAs
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Set to true when a Dovykryt request starts, and set back to false by WorkingDovykrytDelay
    /// after the wait.
    /// </summary>
    [NotMapped]
    public bool WorkingDovykryt
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public DateTime DodanoDovykryti
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Both resolving commands set it to Nevykryto_OK before saving.
    /// </summary>
    [NotMapped]
    public OrderLineDeliveryState StavDodani
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public bool isDovykryvat
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public StavPolozkyObjednavky StavPolozkyObjednavky
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public int Dodano
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Amount added to the matching product's order quantity in InsertIntoOrder.
    /// </summary>
    [NotMapped]
    public int Vlozit
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public int ID_VatCode
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public decimal UnitPrice
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }


    [NotMapped]
    public int SazbaDesetiny
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public int Order
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public decimal TotalPriceVat
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Busy flag that _AddToDovykrytiCommand passes to RunCommandAsync.
    /// </summary>
    [NotMapped]
    public bool AddToDovykrytiIsRunning
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Busy flag shared by _MarkLineSolvedCommand and _AddToOrderCommand.
    /// </summary>
    [NotMapped]
    public bool MarkLineSolvedIsRunning
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public int ID_eis_salesorder
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public string Name
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    } = null!;

    /// <summary>
    /// InsertIntoOrder matches this against the product's VoucherNr; an empty value skips the
    /// insert, and null would throw on Length.
    /// </summary>
    [NotMapped]
    public string Kod
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    } = null!;

    [NotMapped]
    public string EXTID_Product
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    } = null!;

    /// <summary>
    /// Trimmed and sent to the hub as the line's identifier; an empty or whitespace-only value
    /// makes the Dovykryt command do nothing.
    /// </summary>
    [NotMapped]
    public string EXTID_PolozkaObjednavkyPrijateID
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    } = null!;

    [NotMapped]
    public int Quantity
    {
        get;
        set
        {
            if (field == value) return;
            field = value;
            OnPropertyChanged();
        }
    }

    #region Commands

    [NotMapped]
    public ICommand MarkLineSolvedCommand
    {
        get;
        set
        {
            // The static Equals copes with a null field, so the first assignment always goes
            // through and notifies.
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public ICommand AddToDovykrytiCommand
    {
        get;
        set
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public ICommand AddToOrderCommand
    {
        get;
        set
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public ICommand LineAllCommand
    {
        get;
        set
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public ICommand LineUndeliveredCommand
    {
        get;
        set
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public ICommand OrdersAddCommand
    {
        get;
        set
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public ICommand OrdersOrdersLiveCommand
    {
        get;
        set
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged();
        }
    }

    [NotMapped]
    public ICommand OrdersUndeliveredCommand
    {
        get;
        set
        {
            if (Equals(field, value)) return;
            field = value;
            OnPropertyChanged();
        }
    }

    #endregion

    /// <summary>
    /// Assigns only MarkLineSolvedCommand, AddToOrderCommand and AddToDovykrytiCommand; the other
    /// command properties keep their default until something assigns them.
    /// </summary>
    public eis_salesorderline()
    {
        MarkLineSolvedCommand = new RelayParameterizedCommand(async parameter => await _MarkLineSolvedCommand(parameter));
        AddToOrderCommand = new RelayParameterizedCommand(async parameter => await _AddToOrderCommand(parameter));
        AddToDovykrytiCommand = new RelayParameterizedCommand(async parameter => await _AddToDovykrytiCommand(parameter));
    }

    /// <summary>
    /// Starts a Dovykryt request for the line passed as the command parameter.
    /// </summary>
    public async Task _AddToDovykrytiCommand(object parameter)
    {
        await RunCommandAsync(() => AddToDovykrytiIsRunning, async () =>
        {
            // The parameter is the bound line and need not be this instance; any other type throws
            // InvalidCastException here.
            var line = (eis_salesorderline)parameter;

            // Trim on a null identifier would throw, so this check relies on the value having been
            // assigned.
            if (line.EXTID_PolozkaObjednavkyPrijateID.Trim().Length > 0)
            {
                var ID = line.EXTID_PolozkaObjednavkyPrijateID.Trim();

                #region ⛺Dovykryvat⛺⛺⛺⛺⛺⛺⛺⛺⛺⛺⛺

                // The flag is raised on the line before PrepareDovykryt and the hub call, so the
                // UI can show the work in progress while the server answers.
                line.WorkingDovykryt = true;
                DI.DI.VM_APP.PrepareDovykryt(ID, line);

                HUB.HUB.APP_HUB.CLIENT__FOR_HUB__Dovykryt(SecurityNew.GetActiveGuid(), ID);

                // Not awaited: the ten-second wait runs in the background, and the command body
                // returns without waiting for it.
                WorkingDovykrytDelay();

                #endregion
            }
        });
    }

    /// <summary>
    /// Waits 10000 ms and then clears WorkingDovykryt on the instance it runs on.
    /// </summary>
    private async Task WorkingDovykrytDelay()
    {
        // Důvod prodlevy : 
        // Pokud je SignalR rozhodnuto vybrat a dovykrytí, musíme chvíli počkat než server propaguje informaci do CLIENTa.
        // Tyto prodlevy pokud nejsou zvoleny (hodnota v ideálním případě = 0 ), způsobují rekurzi volání a pád
        await Task.Delay(10000);
        WorkingDovykryt = false;
    }

    /// <summary>
    /// Resolves a line as not to be handled, without touching the order.
    /// </summary>
    public async Task _MarkLineSolvedCommand(object parameter)
    {
        await RunCommandAsync(() => MarkLineSolvedIsRunning, async () =>
        {
            var line = (eis_salesorderline)parameter;

            line.StavDodani = OrderLineDeliveryState.Nevykryto_OK;

            // A new context is created for each call and disposed when the lambda ends.
            using var ctx = new Data.ApplicationDBContext();
            // A fresh instance that carries only the key and the resolution fields is saved, so
            // the displayed line is never attached to this context. If a row with the same key
            // already exists, SaveChanges fails.
            var solved = new eis_salesorderline();
            solved.ID_eis_salesorderline = line.ID_eis_salesorderline;
            solved.SolvedAt = DateTime.Now;
            solved.SolvedAs = SolvedAs.Neresit;
            ctx.LocalOrderLinesSolved.Add(solved);
            ctx.SaveChanges();
        });
    }

    /// <summary>
    /// Finds the first product whose VoucherNr equals Kod and raises its order quantity by Vlozit.
    /// For example, OrderQty 3 and Vlozit 2 give 5. If no product matches, nothing changes.
    /// </summary>
    private void InsertIntoOrder(eis_salesorderline line)
    {
        var sVoucherNr = line.Kod;
        if (sVoucherNr.Length > 0)
        {
            var VM_product = DI.DI.VM_APP.AllProducts.FirstOrDefault(x => x.VoucherNr == sVoucherNr);
            if (!Equals(VM_product, null))
            {
                VM_product.ChangeOrderQtyByUser(VM_product.OrderQty + line.Vlozit);
                DI.DI.VM_APP.ReCalcOrder(); // nutné volat na tomto místě. Jelikož se to jinde neprovede

                // Blocks the calling thread for about one millisecond.
                Thread.Sleep(1); // lidé z microsoft.com nemají tušení jak se píše algoritmus na přenesení focusu mezi objekty v kolekci.
                // vidíme 2 grilly a pro malý grilli je focus GLOBAL.
                // tak je to záplata na to abych do focusu zaostřil polozku ktera se edituje v order navíc. 
            }
        }
    }


    /// <summary>
    /// Adds the line's quantity to the order and then stores the line as resolved; it shares
    /// MarkLineSolvedIsRunning as its busy flag.
    /// </summary>
    public async Task _AddToOrderCommand(object parameter)
    {
        await RunCommandAsync(() => MarkLineSolvedIsRunning, async () =>
        {
            var line = (eis_salesorderline)parameter;

            // Runs synchronously, so the order is already updated before the line's state changes.
            InsertIntoOrder(line);

            line.StavDodani = OrderLineDeliveryState.Nevykryto_OK;

            using var ctx = new Data.ApplicationDBContext();
            line.SolvedAt = DateTime.Now;
            line.SolvedAs = SolvedAs.PridanoDoKosiku;

            // Attaches the line itself as Added, so SaveChanges inserts a row with its current ID,
            // SolvedAt and SolvedAs; the NotMapped properties are not stored.
            ctx.Add(line);
            ctx.SaveChanges();
        });
    }

    /// <summary>
    /// Only clears WorkingDovykryt and awaits nothing.
    /// </summary>
    private async Task SendDovykryt()
    {
        WorkingDovykryt = false;
    }
}
