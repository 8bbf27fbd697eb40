using EvraDor.Models;
using EvraDor.Synchronizator.Classes;
using EvraDor.Synchronizator.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Katalog: všechny produkty, popisy, galerie, účinné látky, sazby DPH a bit kategorie výprodeje.
    /// Plní jej VM_APP_Sortiment (FillCategory, FillProducts → DB.getProducts).
    /// </summary>
    public partial class VM_Application
    {
        #region AllProducts
        ObservableCollection<VM_eis_product> _AllProducts = new ObservableCollection<VM_eis_product>();
        /// <summary>
        /// Všechny produkty sortimentu (VM_APP_Sortiment.FillProducts); z nich se staví pohledy sortimentu a objednávky.
        /// </summary>
        public ObservableCollection<VM_eis_product> AllProducts { get => _AllProducts; set { if (object.Equals(_AllProducts, value)) return; _AllProducts = value; OnPropertyChanged(); } }
        #endregion

        #region MARKER_Fulltext
        List<string> _MARKER_Fulltext = new List<string>();
        /// <summary>
        /// Sledované výrazy: obsahuje-li hledaný text některý z nich, zapíše se událost "MARKER FULLTEXT …" (jen koncový uživatel).
        /// </summary>
        public List<string> MARKER_Fulltext { get => _MARKER_Fulltext; set { if (object.Equals(_MARKER_Fulltext, value)) return; _MARKER_Fulltext = value; OnPropertyChanged(); } }
        #endregion

        #region Parameter_UcinnaLatka
        VM_ParametrValueList_Control _Parameter_UcinnaLatka = new VM_ParametrValueList_Control();
        /// <summary>
        /// Záložka "ÚČINNÁ LÁTKA" ve filtru sortimentu; každá hodnota filtruje svůj bit (FilterFit) v ProductFilterFlags.
        /// </summary>
        public VM_ParametrValueList_Control Parameter_UcinnaLatka { get => _Parameter_UcinnaLatka; set { if (object.Equals(_Parameter_UcinnaLatka, value)) return; _Parameter_UcinnaLatka = value; OnPropertyChanged(); } }

        Dictionary<int, string> _Paramter_UcinnaLatka_BIT_2_NAME = new Dictionary<int, string>();
        /// <summary>
        /// Bit účinné látky v ProductFilterFlags → její klíč (slug).
        /// </summary>
        public Dictionary<int, string> Paramter_UcinnaLatka_BIT_2_NAME { get => _Paramter_UcinnaLatka_BIT_2_NAME; set { if (object.Equals(_Paramter_UcinnaLatka_BIT_2_NAME, value)) return; _Paramter_UcinnaLatka_BIT_2_NAME = value; OnPropertyChanged(); } }
        #endregion

        #region CategoryVyprodejBit
        int _CategoryVyprodejBit;
        /// <summary>
        /// Bit kategorie "výprodej" v ProductCategoriesFlags (nastaví DB.getCategoriesOBJ).
        /// </summary>
        public int CategoryVyprodejBit { get => _CategoryVyprodejBit; set { if (_CategoryVyprodejBit == value) return; _CategoryVyprodejBit = value; OnPropertyChanged(); } }
        #endregion

        #region Popisy, galerie, DPH
        /// <summary>Popisy produktů podle DescriptionID (stejné popisy sdílejí jedno ID).</summary>
        Dictionary<int, string> Descriptions = new Dictionary<int, string>();

        /// <summary>Účinné látky, popisy použití a galerie obrázků přípravků.</summary>
        OSAPP_PripravkyData PripravkyData = new OSAPP_PripravkyData();

        /// <summary>Sazby DPH podle eis_vatcodeid.</summary>
        Dictionary<int, myVatCode> VatCodes = new Dictionary<int, myVatCode>();

        public string GetDescriptionID(int DescriptionID) => Descriptions.TryGetValue(DescriptionID, out string text) ? text : "";
        public void AddDescriptionID(int DescriptionID, string Text) => Descriptions[DescriptionID] = Text;

        public string getDescriptionUcinneLatky(int ABO_PripravekID) => PripravkyData.GET_UcinneLatkyDescription(ABO_PripravekID);
        public void addDescriptionUcinneLatky(int ABO_PripravekID, string Text) => PripravkyData.ADD_UcinneLatkyDescription(ABO_PripravekID, Text);

        public string get_PopisPouzitiDesctiption(int ABO_PripravekID) => PripravkyData.GET_PopisPouzitiDescription(ABO_PripravekID);
        public void add_PopisPouzitiDesctiption(int ABO_PripravekID, string Text) => PripravkyData.ADD_PopisPouzitiDescription(ABO_PripravekID, Text);

        /// <summary>První obrázek galerie kmenové karty (bez obrázků náhradní obrázek).</summary>
        public string GET_GalleryImagePath(int ABO_KmenovaKartaID, int index) => PripravkyData.GET_GalleryImagePath(ABO_KmenovaKartaID, index);
        /// <summary>Druhý obrázek galerie kmenové karty (bez něj náhradní obrázek).</summary>
        public string GET_GalleryImagePath2(int ABO_KmenovaKartaID, int index) => PripravkyData.GET_GalleryImagePath2(ABO_KmenovaKartaID, index);
        public void ADD_GalleryImagePath(int ABO_KmenovaKartaID, SortedList<int, VM_image> Obrazky) => PripravkyData.ADD_GalleryImagePath(ABO_KmenovaKartaID, Obrazky);

        /// <summary>EXTID sazby DPH ("" když sazba není známa).</summary>
        public string getEXTID_vatcode(int ID_VatCode) => VatCodes.TryGetValue(ID_VatCode, out myVatCode vc) ? vc.EXTID : "";
        /// <summary>Sazba DPH v desetinách procenta (21 % = 210; 0 když sazba není známa).</summary>
        public int getDesetinyDPH(int ID_VatCode) => VatCodes.TryGetValue(ID_VatCode, out myVatCode vc) ? vc.desetinyDPH : 0;
        #endregion

        #region PRE_Init_APP, POST_Init_APP
        /// <summary>
        /// Před naplněním sortimentu: vyprázdní popisy a galerie, načte sazby DPH a sklady
        /// (kód skladu zákazníka KES / RPS určuje expiraci, dopravu zdarma a stav skladu produktů).
        /// </summary>
        public void PRE_Init_APP()
        {
            Descriptions = new Dictionary<int, string>();
            PripravkyData = new OSAPP_PripravkyData();
            VatCodes = OS_LandaTor_Dalteto.Synchronizator.Classes.DB.GetVatCodes(SE.DBType.PRIVATE_DATA);
            PRE_Init_APP_Warehouses();
        }

        /// <summary>
        /// Po naplnění sortimentu: množství vybrané objednávky se znovu zapíší do nových produktů.
        /// </summary>
        public void POST_Init_APP()
        {
            selected_Order?.RE_SetOrder();
        }
        #endregion
    }
}
