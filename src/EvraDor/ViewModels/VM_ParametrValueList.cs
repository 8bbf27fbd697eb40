using PRITENIX;
using System.Collections.Generic;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Seznam hodnot parametru pro filtraci sortimentu (např. záložka "ÚČINNÁ LÁTKA"),
    /// rozložený do řádků po Columns položkách (ParameterValueListControl)
    /// </summary>
    public class VM_ParametrValueList_Control : VM_base
    {
        #region Columns
        /// <summary>
        /// Počet položek v jednom řádku
        /// </summary>
        public int Columns { get => _Columns; set { if (object.Equals(_Columns, value)) return; _Columns = value; OnPropertyChanged(); } }
        /// <summary>
        /// Changing Columns does not regroup the existing Rows. The split into rows happens only
        /// where Rows are built.
        /// </summary>
        private int _Columns;
        #endregion

        #region Rows
        /// <summary>
        /// Řádky seznamu (ParameterValueListRow)
        /// </summary>
        public List<VM_ParametrValueList_Row> Rows { get => _Rows; set { if (object.Equals(_Rows, value)) return; _Rows = value; OnPropertyChanged(); } }
        /// <summary>
        /// Starts as an empty list, never null until replaced. List&lt;T&gt; does not raise
        /// collection notifications, so items added later are not shown until the whole list is
        /// reassigned.
        /// </summary>
        private List<VM_ParametrValueList_Row> _Rows = new List<VM_ParametrValueList_Row>();
        #endregion
    }

    /// <summary>
    /// Jeden řádek seznamu hodnot parametru
    /// </summary>
    public class VM_ParametrValueList_Row : VM_base
    {
        #region Items
        /// <summary>
        /// Hodnoty v řádku (ParametrValueListItem)
        /// </summary>
        public List<VM_ParametrValueList_Item> Items { get => _Items; set { if (object.Equals(_Items, value)) return; _Items = value; OnPropertyChanged(); } }
        /// <summary>
        /// Same rule as Rows: a bound view sees item additions only when a new list is assigned.
        /// </summary>
        private List<VM_ParametrValueList_Item> _Items = new List<VM_ParametrValueList_Item>();
        #endregion
    }

    /// <summary>
    /// Jedna hodnota parametru; zapnutá (Enabled) omezí sortiment na produkty s bitem FilterFit
    /// (VM_APP_Sortiment.SORTIMENT_SetFilter → G.U.addfilterType)
    /// </summary>
    public class VM_ParametrValueList_Item : VM_base
    {
        #region Name
        /// <summary>
        /// Zobrazený název hodnoty
        /// </summary>
        public string Name { get => _Name; set { if (object.Equals(_Name, value)) return; _Name = value; OnPropertyChanged(); } }
        private string _Name;
        #endregion

        #region FilterFit
        /// <summary>
        /// Pozice bitu v příznacích produktu, kterou hodnota filtruje
        /// </summary>
        public int FilterFit { get => _FilterFit; set { if (object.Equals(_FilterFit, value)) return; _FilterFit = value; OnPropertyChanged(); } }
        /// <summary>
        /// A bit position, not a mask. For example, 25 selects the product flag at bit 25.
        /// </summary>
        private int _FilterFit;
        #endregion

        #region Enabled
        /// <summary>
        /// Je filtr podle této hodnoty zapnutý?
        /// </summary>
        public bool Enabled { get => _Enabled; set { if (object.Equals(_Enabled, value)) return; _Enabled = value; OnPropertyChanged(); } }
        /// <summary>
        /// Setting this only stores the flag and notifies. The assortment filter is not reapplied
        /// from here.
        /// </summary>
        private bool _Enabled;
        #endregion
    }

    /// <summary>
    /// Vzorová data pro návrhář (a počáteční hodnota VM_APP_Sortiment.Parameter_USE)
    /// </summary>
    public class DVM_ParametrValueList_Control : VM_ParametrValueList_Control
    {
        public DVM_ParametrValueList_Control()
        {
            // Must be set before the loop because i % Columns reads it. A value of 0 would throw
            // DivideByZeroException.
            this.Columns = 6;
            string[] names = { "Azoxystrobin", "Deltamethrin", "Glyfosát", "Mankozeb", "Síra", "Tebukonazol", "Měď", "Difenokonazol" };
            for (int i = 0; i < names.Length; i++)
            {
                // A new row starts at every multiple of Columns. With 8 names and 6 columns, row 0
                // holds 6 items and row 1 holds 2.
                if (i % Columns == 0)
                {
                    Rows.Add(new VM_ParametrValueList_Row());
                }
                // The last row always exists here, because i = 0 always creates the first row.
                // FilterFit runs 25..32 for the 8 names.
                Rows[Rows.Count - 1].Items.Add(new DVM_ParametrValueList_Item() { Name = names[i], FilterFit = 25 + i });
            }
        }
    }

    /// <summary>
    /// Vzorová hodnota parametru pro návrhář
    /// </summary>
    public class DVM_ParametrValueList_Item : VM_ParametrValueList_Item
    {
        public DVM_ParametrValueList_Item()
        {
            this.Name = "Účinná látka";
            // Sample values only. The list control above overrides Name and FilterFit per item.
            this.FilterFit = 25;
        }
    }
}
