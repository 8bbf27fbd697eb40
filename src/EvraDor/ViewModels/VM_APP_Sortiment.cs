/*
 * Holds the state behind the product assortment screen: the category tree, fifteen filter toggles,
 * a fulltext box and a filterable view over every loaded product. The constructor loads categories
 * first, because FillCategory also fills IDtoBit and the category-to-parent map that FillProducts
 * and addParents need to turn each product's categories into a BitArray. SORTIMENT_SetFilter
 * rebuilds one combined predicate from the current fulltext, category id and toggles, then assigns
 * it to Products.Filter. It runs when a different category is selected, when the fulltext debounce
 * timer fires and on filter reset. A second timer checks settled fulltext for marker words and
 * reports each match as an event.
 */
using PRITENIX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Implements VM_ProductList on top of VM_APP_base, and each setter calls OnPropertyChanged so
    /// that bound WPF controls refresh.
    /// </summary>
    public class VM_APP_Sortiment:VM_APP_base, VM_ProductList
    {
        #region Menu_Category
        /// <summary>
        /// Top-level categories. Each item's Children hold the second level, and their Children
        /// hold the third, which is the depth the setCategorySelected methods walk. FillCategory
        /// replaces the whole collection.
        /// </summary>
        private System.Collections.ObjectModel.Collection<VM_CategoryList_base> _Categories = new System.Collections.ObjectModel.Collection<VM_CategoryList_base>();
        public System.Collections.ObjectModel.Collection<VM_CategoryList_base> Categories
        {
            get
            {
                return _Categories;
            }
            set
            {
                if (object.Equals(_Categories, value))
                    return;
                _Categories = value;
                OnPropertyChanged("Categories");
            }
        }
        #endregion

        #region FILTERS
        /// <summary>
        /// Each filter item pairs a bit from E.FilterBits with an Enabled flag that starts off.
        /// SORTIMENT_SetFilter reads only Enabled and passes its own copy of the bit number, so the
        /// FiltrBit set here and the bit used there must be kept in step by hand.
        /// </summary>
        private VM_FilterList_Item _Filter08 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B08_chemicky, Enabled = false};
        public VM_FilterList_Item Filter08
        {
            get
            {
                return _Filter08;
            }
            set
            {
                // Swapping in a different item only raises the notification and does not re-run
                // SORTIMENT_SetFilter. The new item takes effect at the next filter rebuild.
                if (object.Equals(_Filter08, value))
                    return;
                _Filter08 = value;
                OnPropertyChanged("Filter08");
            }
        }

        private VM_FilterList_Item _Filter07 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B07_bezprodavace, Enabled = false };
        public VM_FilterList_Item Filter07
        {
            get
            {
                return _Filter07;
            }
            set
            {
                if (object.Equals(_Filter07, value))
                    return;
                _Filter07 = value;
                OnPropertyChanged("Filter07");
            }
        }

        private VM_FilterList_Item _Filter06 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B06_podpora_tv, Enabled = false };
        public VM_FilterList_Item Filter06
        {
            get
            {
                return _Filter06;
            }
            set
            {
                if (object.Equals(_Filter06, value))
                    return;
                _Filter06 = value;
                OnPropertyChanged("Filter06");
            }
        }

        private VM_FilterList_Item _Filter05 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B05_podpora_tisk, Enabled = false };
        public VM_FilterList_Item Filter05
        {
            get
            {
                return _Filter05;
            }
            set
            {
                if (object.Equals(_Filter05, value))
                    return;
                _Filter05 = value;
                OnPropertyChanged("Filter05");
            }
        }

        private VM_FilterList_Item _Filter04 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B04, Enabled = false };
        public VM_FilterList_Item Filter04
        {
            get
            {
                return _Filter04;
            }
            set
            {
                if (object.Equals(_Filter04, value))
                    return;
                _Filter04 = value;
                OnPropertyChanged("Filter04");
            }
        }

        private VM_FilterList_Item _Filter03 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B03, Enabled = false };
        public VM_FilterList_Item Filter03
        {
            get
            {
                return _Filter03;
            }
            set
            {
                if (object.Equals(_Filter03, value))
                    return;
                _Filter03 = value;
                OnPropertyChanged("Filter03");
            }
        }

        private VM_FilterList_Item _Filter02 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B02, Enabled = false };
        public VM_FilterList_Item Filter02
        {
            get
            {
                return _Filter02;
            }
            set
            {
                if (object.Equals(_Filter02, value))
                    return;
                _Filter02 = value;
                OnPropertyChanged("Filter02");
            }
        }

        private VM_FilterList_Item _Filter01 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B01, Enabled = false };
        public VM_FilterList_Item Filter01
        {
            get
            {
                return _Filter01;
            }
            set
            {
                if (object.Equals(_Filter01, value))
                    return;
                _Filter01 = value;
                OnPropertyChanged("Filter01");
            }
        }

        private VM_FilterList_Item _Filter00 = new ViewModels.VM_FilterList_Item() { FiltrBit = E.FilterBits.B00_cenova_akce, Enabled = false };
        public VM_FilterList_Item Filter00
        {
            get
            {
                return _Filter00;
            }
            set
            {
                if (object.Equals(_Filter00, value))
                    return;
                _Filter00 = value;
                OnPropertyChanged("Filter00");
            }
        }

        private VM_FilterList_Item _Filter09 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B09_Prirodni, Enabled = false };
        public VM_FilterList_Item Filter09
        {
            get
            {
                return _Filter09;
            }
            set
            {
                if (object.Equals(_Filter09, value))
                    return;
                _Filter09 = value;
                OnPropertyChanged("Filter09");
            }
        }

        private VM_FilterList_Item _Filter10 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B10, Enabled = false };
        public VM_FilterList_Item Filter10
        {
            get
            {
                return _Filter10;
            }
            set
            {
                if (object.Equals(_Filter10, value))
                    return;
                _Filter10 = value;
                OnPropertyChanged("Filter10");
            }
        }

        private VM_FilterList_Item _Filter11 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B11_vkosiku, Enabled = false };
        public VM_FilterList_Item Filter11
        {
            get
            {
                return _Filter11;
            }
            set
            {
                if (object.Equals(_Filter11, value))
                    return;
                _Filter11 = value;
                OnPropertyChanged("Filter11");
            }
        }

        private VM_FilterList_Item _Filter12 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B12_skladem, Enabled = false };
        public VM_FilterList_Item Filter12
        {
            get
            {
                return _Filter12;
            }
            set
            {
                if (object.Equals(_Filter12, value))
                    return;
                _Filter12 = value;
                OnPropertyChanged("Filter12");
            }
        }


        /// <summary>
        /// The sale and top-list toggles sit outside the numbered Filter00 to Filter12 series but
        /// are combined with the others in the same way in SORTIMENT_SetFilter.
        /// </summary>
        private VM_FilterList_Item _Filter_Vyprodej = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B50_vyprodej, Enabled = false };
        public VM_FilterList_Item Filter_Vyprodej
        {
            get
            {
                return _Filter_Vyprodej;
            }
            set
            {
                if (object.Equals(_Filter_Vyprodej, value))
                    return;
                _Filter_Vyprodej = value;
                OnPropertyChanged("Filter_Vyprodej");
            }
        }

        private VM_FilterList_Item _Filter_Top20 = new VM_FilterList_Item() { FiltrBit = E.FilterBits.B53_TOP20, Enabled = false };
        public VM_FilterList_Item Filter_Top20
        {
            get
            {
                return _Filter_Top20;
            }
            set
            {
                if (object.Equals(_Filter_Top20, value))
                    return;
                _Filter_Top20 = value;
                OnPropertyChanged("Filter_Top20");
            }
        }
        #endregion

        #region TYPE
        private VM_ParametrValueList_Control _Parameter_USE = new DVM_ParametrValueList_Control();
        public VM_ParametrValueList_Control Parameter_USE
        {
            get
            {
                return _Parameter_USE;
            }
            set
            {
                if (object.Equals(_Parameter_USE, value))
                    return;
                _Parameter_USE = value;
                OnPropertyChanged("Parameter_USE");
            }
        }
        #endregion

        #region POUŽITÍ
        /// <summary>
        /// Has no initial value, so bindings see null until a caller assigns it.
        /// </summary>
        private VM_ParametrValueList_Control _Parameter_Pouziti;
        public VM_ParametrValueList_Control Parameter_Pouziti
        {
            get
            {
                return _Parameter_Pouziti;
            }
            set
            {
                if (object.Equals(_Parameter_Pouziti, value))
                    return;
                _Parameter_Pouziti = value;
                OnPropertyChanged("Parameter_Pouziti");
            }
        }
        #endregion

        #region Product_View
        /// <summary>
        /// Fixed height exposed as a read-only property for binding. It never changes, so no change
        /// notification is raised.
        /// </summary>
        public int SearchPanelHeight
        {
            get
            {
                return 50;
            }
        }


        /// <summary>
        /// View over DI.DI.VM_APP.AllProducts created in FillProducts, whose Filter receives the
        /// combined predicate from SORTIMENT_SetFilter. It is null until FillProducts runs, and
        /// SORTIMENT_SetFilter checks for that.
        /// </summary>
        private System.Windows.Data.ListCollectionView _Products;
        public System.Windows.Data.ListCollectionView Products
        {
            get
            {
                return _Products;
            }
            set
            {
                if (object.Equals(_Products, value))
                    return;
                _Products = value;
                OnPropertyChanged("Products");
            }
        }

        /// <summary>
        /// The product whose page the open-page command opens. When it is null, the command opens
        /// the shop's start page instead.
        /// </summary>
        private Synchronizator.Models.VM_eis_product _Product_Selected;
        public Synchronizator.Models.VM_eis_product Product_Selected
        {
            get
            {
                return _Product_Selected;
            }
            set
            {
                if (object.Equals(_Product_Selected, value))
                    return;
                _Product_Selected = value;
                OnPropertyChanged("Product_Selected");
            }
        }

        private string _Filter_Fulltext;
        public string Filter_Fulltext
        {
            get
            {
                return _Filter_Fulltext;
            }
            set
            {
                // Each real change restarts both timers: the 250 ms filter timer and the 5 s
                // marker timer. Quickly typing three characters therefore leads to one filter
                // rebuild 250 ms after the last key and one marker check 5 s after it. Calling
                // Stop before Start is what resets a countdown that is already running.
                if (_Filter_Fulltext != value)
                {
                    if (TIMER_FulltextEXECUTE.IsEnabled)
                    {
                        TIMER_FulltextEXECUTE.Stop();
                    }
                    if (TIMER_FulltextDO_MARKER.IsEnabled)
                    {
                        TIMER_FulltextDO_MARKER.Stop();
                    }
                    _Filter_Fulltext = value;
                    OnPropertyChanged("Filter_Fulltext");
                    TIMER_FulltextEXECUTE.Start();
                    TIMER_FulltextDO_MARKER.Start();
                }
            }
        }

        #region tlačítko filtrace kategorií
        /// <summary>
        /// Category id read by SORTIMENT_SetFilter. A value of 0 or below means no category filter.
        /// Setting this property alone does not rebuild the filter.
        /// </summary>
        private int _Filter_CategoryId;
        public int Filter_CategoryId
        {
            get
            {
                return _Filter_CategoryId;
            }
            set
            {
                if (_Filter_CategoryId == value)
                    return;
                _Filter_CategoryId = value;
                OnPropertyChanged("Filter_CategoryId");
            }
        }
        #endregion
        #region Zobrazit skrýt filtry
        /// <summary>
        /// Flipped by _ToggleParametersVissible. No filtering code in this class reads it.
        /// </summary>
        private bool _ParametersVisible;
        public bool ParametersVisible
        {
            get
            {
                return _ParametersVisible;
            }
            set
            {
                if (_ParametersVisible == value)
                    return;
                _ParametersVisible = value;
                OnPropertyChanged("ParametersVisible");
            }
        }

        /// <summary>
        /// Like the other command properties, this one is assigned once in the constructor. The
        /// setter raises a notification if a different ICommand is swapped in later.
        /// </summary>
        private ICommand _cmdToggleParametersVissible;
        public ICommand ToggleParametersVissible
        {
            get
            {
                return _cmdToggleParametersVissible;
            }
            set
            {
                if (Object.Equals(_cmdToggleParametersVissible, value))
                    return;
                _cmdToggleParametersVissible = value;
                OnPropertyChanged("ToggleParametersVissible");
            }
        }
        #endregion

        #region Smazat filtry
        private ICommand _cmdFilterReset;
        public ICommand FilterReset
        {
            get
            {
                return _cmdFilterReset;
            }
            set
            {
                if (Object.Equals(_cmdFilterReset, value))
                    return;
                _cmdFilterReset = value;
                OnPropertyChanged("FilterReset");
            }
        }
        #endregion

        #region Home
        private ICommand _cmdFilterHome;
        public ICommand FilterHome
        {
            get
            {
                return _cmdFilterHome;
            }
            set
            {
                if (Object.Equals(_cmdFilterHome, value))
                    return;
                _cmdFilterHome = value;
                OnPropertyChanged("FilterHome");
            }
        }
        #endregion

        #region TLAČÍTKO, KTERÉ OTEVŘE WEB STRÁNKU DETAILŮ PRODUKTU
        /// <summary>
        /// Wired in the constructor to _COMMAND_VM_APP_SORTIMENT_OPEN_ESHOP_PAGE.
        /// </summary>
        private ICommand _cmdOpenEshopPage;
        public ICommand COMMAND_VM_APP_SORTIMENT_OPEN_ESHOP_PAGE
        {
            get
            {
                return _cmdOpenEshopPage;
            }
            set
            {
                if (Object.Equals(_cmdOpenEshopPage, value))
                    return;
                _cmdOpenEshopPage = value;
                OnPropertyChanged("COMMAND_VM_APP_SORTIMENT_OPEN_ESHOP_PAGE");
            }
        }
        #endregion

        #region CategorySelected
        private VM_CategoryList_base _CategorySelected;
        public VM_CategoryList_base CategorySelected
        {
            get
            {
                return _CategorySelected;
            }
            set
            {
                if (object.Equals(_CategorySelected, value))
                    return;
                _CategorySelected = value;
                OnPropertyChanged("CategorySelected");
                // After the new selection is stored, Filter_CategoryId follows it: the node's id,
                // or 0 when the selection is cleared. The filter is then rebuilt, so selecting a
                // tree node narrows Products at once. Assigning the same instance again returns
                // early and does not rebuild.
                if (!object.Equals(CategorySelected, null))
                {
                    Filter_CategoryId = CategorySelected.id;
                }
                else
                {
                    Filter_CategoryId = 0;
                }
                SORTIMENT_SetFilter();
            }
        }
        /// <summary>
        /// Selects the category with the given id among the first two levels of the tree. It first
        /// clears CategorySelected, which sets Filter_CategoryId to 0 and rebuilds the filter. It
        /// then deselects and collapses every node on all three levels while remembering the match.
        /// A second-level match selects both the node and its parent, and a top-level match uses
        /// the same node for both. When several nodes match, the last one in traversal order wins.
        /// The final CategorySelected assignment rebuilds the filter again for the new id.
        /// </summary>
        internal void setCategorySelectedLVL0or1(int iCategoryID)
        {
            // These placeholders keep the final assignments from ever touching null. When no node
            // matches, the unattached placeholder is marked selected and becomes CategorySelected.
            VM_CategoryList_base SelectedLVL1 = new VM_CategoryList_base();
            VM_CategoryList_base SelectedLVL0 = new VM_CategoryList_base();
            CategorySelected = null;
            foreach (VM_CategoryList_base i0 in Categories)
            {
                foreach (VM_CategoryList_base i1 in i0.Children)
                {
                    // Third-level nodes are only reset here and are never compared with the id.
                    foreach (VM_CategoryList_base i2 in i1.Children)
                    {
                        i2.IsSelected = false;
                        i2.IsExpanded = false;
                        i2.IsExpanded = false;
                    }
                    i1.IsSelected = false;
                    i1.IsExpanded = false;
                    i1.IsExpanded = false;
                    if (i1.id == iCategoryID)//kandidát 
                    {
                        SelectedLVL1 = i1;
                        SelectedLVL0 = i0;
                    }
                }

                i0.IsSelected = false;
                i0.IsExpanded = false;
                i0.IsSelected = false;
                i0.IsExpanded = false;
                // This check runs after the loop over this root's children, so a match on the root
                // overrides a second-level match found earlier.
                if (i0.id == iCategoryID)//kandidát 
                {
                    SelectedLVL1 = i0;
                    SelectedLVL0 = i0;

                }

            }
            // The parent is expanded so that the chosen child shows in the tree. For a top-level
            // match, both pairs of lines act on the same node.
            SelectedLVL0.IsExpanded = true;
            SelectedLVL0.IsSelected = true;
            SelectedLVL1.IsExpanded = true;
            SelectedLVL1.IsSelected = true;
            CategorySelected = SelectedLVL1;
        }

        /// <summary>
        /// Runs the same reset walk as setCategorySelectedLVL0or1 but matches only second-level
        /// nodes. It returns the chosen node's Name through CategoryName. With no match, the
        /// placeholder becomes CategorySelected and its Name is returned.
        /// </summary>
        internal void setCategorySelectedLVL1(int iCategoryID, out string CategoryName)
        {
            VM_CategoryList_base SelectedLVL1 = new VM_CategoryList_base();
            VM_CategoryList_base SelectedLVL0 = new VM_CategoryList_base();
            CategorySelected = null;
            foreach (VM_CategoryList_base i0 in Categories)
            {
                foreach (VM_CategoryList_base i1 in i0.Children)
                {
                    foreach (VM_CategoryList_base i2 in i1.Children)
                    {
                        i2.IsSelected = false;
                        i2.IsExpanded = false;
                        i2.IsExpanded = false;
                    }
                    i1.IsSelected = false;
                    i1.IsExpanded = false;
                    i1.IsExpanded = false;
                    if (i1.id == iCategoryID)//kandidát 
                    {
                        SelectedLVL1 = i1;
                        SelectedLVL0 = i0;
                    }
                }

                i0.IsSelected = false;
                i0.IsExpanded = false;
                i0.IsSelected = false;
                i0.IsExpanded = false;
            }
            SelectedLVL0.IsExpanded = true;
            SelectedLVL0.IsSelected = true;
            SelectedLVL1.IsExpanded = true;
            SelectedLVL1.IsSelected = true;
            CategorySelected = SelectedLVL1;
            // Reads the name after the assignment, from the node that was actually stored, which
            // is the same object as SelectedLVL1.
            CategoryName = CategorySelected.Name;

        }
        #endregion

        #region PREDICATE - FILTR
        /// <summary>
        /// Builds the product filter as an AND of predicates. Each predicate starts as a default
        /// that accepts everything and is replaced only when its filter applies, so an inactive
        /// filter costs one call that returns true. A category maps to a bit position through
        /// IDtoBit, and a product passes the category test when that bit is set in its
        /// ProductCategoriesFlags. Any exception is sent to Sentry, and the view's filter is
        /// cleared, which shows every product.
        /// </summary>
        internal void SORTIMENT_SetFilter()
        {
            try
            {
                // Stays 0 when no category is chosen or when IDtoBit has no entry for the id. For
                // example, if id 17 maps to 4, CategoryBit becomes 4. An id missing from the map
                // still leaves the category test active below, and that test then checks bit 0.
                int CategoryBit = 0;
                if (Filter_CategoryId > 0)
                {
                    if (IDtoBit.ContainsKey(Filter_CategoryId))
                    {
                        CategoryBit = IDtoBit[Filter_CategoryId];
                    }
                }

                // Without a view, which is the case before FillProducts runs, only the stored
                // predicate is cleared.
                if (!Object.Equals(Products, null))
                {
                    // Defaults that accept every item. Each is replaced below when its filter
                    // applies.
                    Predicate<object> fultext = (item) =>
                                                {
                                                    return true;
                                                };
                    Predicate<object> category = (item) =>
                    {
                        return true;
                    };
                    Predicate<object> FilterBit00 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit01 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit02 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit03 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit04 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit05 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit06 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit07 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit08 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit09 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit10 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit11 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit12 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit50 = (item) =>
                                                    {
                                                        return true;
                                                    };
                    Predicate<object> FilterBit53 = (item) =>
                                                    {
                                                        return true;
                                                    };

                    // An empty string is not null, so the fulltext predicate is still installed
                    // after a reset to "". Its result then depends on how ComplexContains treats
                    // an empty term.
                    if (!Object.Equals(Filter_Fulltext, null))
                    {
                        // A product matches when the text is found in its name, voucher number,
                        // barcode or any of its three description texts, compared ignoring case
                        // under the current culture. The lambda reads Filter_Fulltext each time it
                        // runs, not when it is built.
                        fultext = (item) =>
                                {
                                    return ((item as Synchronizator.Models.VM_eis_product).Name.ComplexContains(Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase))
                                    || ((item as Synchronizator.Models.VM_eis_product).VoucherNr.ComplexContains(Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase))
                                    || ((item as Synchronizator.Models.VM_eis_product).BarCode.ComplexContains(Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase))
                                    || ((item as Synchronizator.Models.VM_eis_product).getDescription_UcinnaLatka.ComplexContains(Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase))
                                    || ((item as Synchronizator.Models.VM_eis_product).getDescription_PopisPouziti.ComplexContains(Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase))
                                    || ((item as Synchronizator.Models.VM_eis_product).getDescription.ComplexContains(Filter_Fulltext, StringComparison.CurrentCultureIgnoreCase));
                                };
                    }

                    // The predicate captures the local CategoryBit, so it stays tied to the
                    // category that was current when the filter was built.
                    if (Filter_CategoryId > 0)
                    {
                        category = (item) =>
                                {
                                    return ((item as Synchronizator.Models.VM_eis_product).ProductCategoriesFlags[CategoryBit]);
                                };
                    }

                    // Each call receives the toggle's Enabled flag and its bit number, and takes
                    // the predicate by ref so that the default can be replaced with a bit test.
                    G.U.setfilterType(Filter00.Enabled, (int)E.FilterBits.B00_cenova_akce, ref FilterBit00);
                    G.U.setfilterType(Filter01.Enabled, (int)E.FilterBits.B01, ref FilterBit01);
                    G.U.setfilterType(Filter02.Enabled, (int)E.FilterBits.B02, ref FilterBit02);
                    G.U.setfilterType(Filter03.Enabled, (int)E.FilterBits.B03, ref FilterBit03);
                    G.U.setfilterType(Filter04.Enabled, (int)E.FilterBits.B04, ref FilterBit04);
                    G.U.setfilterType(Filter05.Enabled, (int)E.FilterBits.B05_podpora_tisk, ref FilterBit05);
                    G.U.setfilterType(Filter06.Enabled, (int)E.FilterBits.B06_podpora_tv, ref FilterBit06);
                    G.U.setfilterType(Filter07.Enabled, (int)E.FilterBits.B07_bezprodavace, ref FilterBit07);
                    G.U.setfilterType(Filter08.Enabled, (int)E.FilterBits.B08_chemicky, ref FilterBit08);
                    G.U.setfilterType(Filter09.Enabled, (int)E.FilterBits.B09_Prirodni, ref FilterBit09);
                    G.U.setfilterType(Filter10.Enabled, (int)E.FilterBits.B10, ref FilterBit10);
                    G.U.setfilterType(Filter11.Enabled, (int)E.FilterBits.B11_vkosiku, ref FilterBit11);
                    G.U.setfilterType(Filter12.Enabled, (int)E.FilterBits.B12_skladem, ref FilterBit12);
                    G.U.setfilterType(Filter_Vyprodej.Enabled, (int)E.FilterBits.B50_vyprodej, ref FilterBit50);
                    G.U.setfilterType(Filter_Top20.Enabled, (int)E.FilterBits.B53_TOP20, ref FilterBit53);

                    // The && operators short-circuit, so an item rejected by the fulltext test
                    // skips every later test. The order of the toggle tests does not change the
                    // result.
                    Predicate<object> AllFiltersTogether = (f) => fultext(f) && category(f) && FilterBit00(f) && FilterBit01(f) && FilterBit02(f) && FilterBit03(f) && FilterBit04(f) && FilterBit05(f) && FilterBit06(f) && FilterBit07(f) && FilterBit08(f) && FilterBit09(f) && FilterBit10(f) && FilterBit11(f) && FilterBit50(f) && FilterBit53(f) && FilterBit12(f);

                    // For the first two term selections, the fixed value 54 is passed together
                    // with the combined predicate by ref, so the call can extend the predicate.
                    if (DI.DI.VM_APP.TERMIN_SELECTED == EvraDor.E.Sortiment_Terminy.TERMIN1 || DI.DI.VM_APP.TERMIN_SELECTED == EvraDor.E.Sortiment_Terminy.TERMIN2)
                    {
                        G.U.addfilterType(true, 54, ref AllFiltersTogether);
                    }
                    // Each enabled item in every row of DI.DI.VM_APP.Parameter_UcinnaLatka passes
                    // its FilterFit value the same way. Disabled items are skipped.
                    foreach (VM_ParametrValueList_Row GroupUsage in DI.DI.VM_APP.Parameter_UcinnaLatka.Rows)
                    {
                        foreach (VM_ParametrValueList_Item GroupItem in GroupUsage.Items)
                        {
                            if (GroupItem.Enabled)
                            {
                                G.U.addfilterType(GroupItem.Enabled, GroupItem.FilterFit, ref AllFiltersTogether);
                            }
                        }
                    }
                    // The predicate is kept in prPRODUKTY_filtr and also assigned to Filter.
                    // Assigning Filter makes the ListCollectionView re-evaluate every item.
                    prPRODUKTY_filtr = AllFiltersTogether;
                    Products.Filter = prPRODUKTY_filtr;
                }
                else
                {
                    prPRODUKTY_filtr = null;
                }
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
                // Clearing the filter shows every product rather than leaving a partly built
                // filter in place.
                Products.Filter = null;
            }
        }
        #endregion

        #region prPRODUKTY_filtr
        /// <summary>
        /// The last combined predicate. It is null when no view existed at the last rebuild.
        /// </summary>
        private Predicate<object> prPRODUKTY_filtr;
        #endregion

        #region GoToOrderCommand
        private bool _GoToIsRunning;
        public bool GoToIsRunning
        {
            get
            {
                return _GoToIsRunning;
            }
            set
            {
                if (_GoToIsRunning == value)
                    return;
                _GoToIsRunning = value;
                OnPropertyChanged("GoToIsRunning");
            }
        }

        /// <summary>
        /// Navigates to the order page through DI.DI.VM_APP.GoToPage. The call is wrapped in
        /// RunCommandAsync, with GoToIsRunning given as its flag expression.
        /// </summary>
        public async Task _GoToOrderCommand()
        {
            await RunCommandAsync(() => GoToIsRunning, async () =>
            {
                DI.DI.VM_APP.GoToPage(EvraDor.DataModels.ApplicationPage.APP_Order);
            });
        }

        private ICommand _cmdGoToOrder;
        public ICommand GoToOrderCommand
        {
            get
            {
                return _cmdGoToOrder;
            }
            set
            {
                if (Object.Equals(_cmdGoToOrder, value))
                    return;
                _cmdGoToOrder = value;
                OnPropertyChanged("GoToOrderCommand");
            }
        }
        #endregion



        #endregion
        /// <summary>
        /// The order of steps matters. The timers are configured before any fulltext can change.
        /// PRE_Init_APP runs before loading. FillCategory must run before FillProducts, because it
        /// fills IDtoBit and the parent map that addParents reads. POST_Init_APP runs after the
        /// navigation menu is assigned, and the commands are created last.
        /// </summary>
        public VM_APP_Sortiment() : base()
        {
            TIMER_FulltextEXECUTE.Tick += TIMER_FulltextEXECUTE_Tick;
            // The filter rebuild waits 250 ms of quiet typing, while the marker check waits 5 s so
            // that only settled text is reported.
            TIMER_FulltextEXECUTE.Interval = new TimeSpan(0, 0, 0, 0, 250);   //počet milisekund
            TIMER_FulltextDO_MARKER.Tick += TIMER_FulltextDO_MARKER_Tick;
            TIMER_FulltextDO_MARKER.Interval = new TimeSpan(0, 0, 5);
            DI.DI.VM_APP.PRE_Init_APP();

            FillCategory(out Dictionary<int, List<int>> IDToCategory);
            FillProducts(IDToCategory);

            DI.DI.VM_NAV.Items = OS_LandaTor_Dalteto.G.C.PolozkyMenu;
            DI.DI.VM_APP.POST_Init_APP();

            // Each command wraps one of the private async handlers below.
            GoToOrderCommand = new RelayCommand(async () => await _GoToOrderCommand());

            ToggleParametersVissible = new RelayCommand(async () => await _ToggleParametersVissible());
            FilterReset = new RelayCommand(async () => await _FilterReset());
            FilterHome = new RelayCommand(async () => await _FilterHome());
            COMMAND_VM_APP_SORTIMENT_OPEN_ESHOP_PAGE = new RelayCommand(async () => await _COMMAND_VM_APP_SORTIMENT_OPEN_ESHOP_PAGE());
        }

        /// <summary>
        /// Clears the category id, then starts _GoHome and _FilterReset without awaiting them.
        /// Neither contains an await, so both finish before this method returns: the toggles are
        /// off, the home category is selected and the fulltext is emptied.
        /// </summary>
        private async Task _FilterHome()
        {
            Filter_CategoryId = 0;
            _ = _GoHome();
            _ = _FilterReset();
        }

        /// <summary>
        /// Opens the selected product's own page when the product has a LandatorWebID above 0. The
        /// path is the slug made from its name, followed by the id, so a slug "x" and id 123 give a
        /// path ending in "x/123". In every other case the shop's start page opens. Both branches
        /// record the same click event.
        /// </summary>
        private async Task _COMMAND_VM_APP_SORTIMENT_OPEN_ESHOP_PAGE()
        {
            if (!Object.Equals(Product_Selected, null))
            {
                if (Product_Selected.LandatorWebID > 0)
                {
                    string url_slug = OS_LandaTor_Dalteto.G.GU.GenerateSlug(Product_Selected.Name);
                    Models.HelperClasses.ExecuteFile.OpenBrowser("https://www.eshop.example/" + url_slug + "/" + Product_Selected.LandatorWebID.ToString());
                    G.U.AppCenterEvent_User_Customer_Hour_END_USER_ONLY("MARKER KLIK TLAČÍTKO Na web");
                    return;
                }
            }
            Models.HelperClasses.ExecuteFile.OpenBrowser("https://www.eshop.example/");
            G.U.AppCenterEvent_User_Customer_Hour_END_USER_ONLY("MARKER KLIK TLAČÍTKO Na web");
        }

        /// <summary>
        /// Turns off every toggle and then selects the category
        /// OS_LandaTor_Dalteto.G.C.IDCelysortiment. The filter rebuild comes from the
        /// CategorySelected assignments inside setCategorySelectedLVL0or1, not from the toggle
        /// changes.
        /// </summary>
        private async Task _GoHome()
        {
            Filter00.Enabled = false;
            Filter01.Enabled = false;
            Filter02.Enabled = false;
            Filter03.Enabled = false;
            Filter04.Enabled = false;
            Filter05.Enabled = false;
            Filter06.Enabled = false;
            Filter07.Enabled = false;
            Filter08.Enabled = false;
            Filter09.Enabled = false;
            Filter10.Enabled = false;
            Filter11.Enabled = false;
            Filter12.Enabled = false;
            Filter_Vyprodej.Enabled = false;
            Filter_Top20.Enabled = false;
            setCategorySelectedLVL0or1(OS_LandaTor_Dalteto.G.C.IDCelysortiment);
        }

        /// <summary>
        /// If the text was not already "", setting it restarts both timers. The filter is then
        /// rebuilt here straight away and again 250 ms later by the timer. Toggles and the category
        /// are left as they are.
        /// </summary>
        private async Task _FilterReset()
        {
            Filter_Fulltext = "";
            SORTIMENT_SetFilter();
        }

        #region ToggleParametersVissible
        private bool _FilteringIsRunning;
        public bool FilteringIsRunning
        {
            get
            {
                return _FilteringIsRunning;
            }
            set
            {
                if (_FilteringIsRunning == value)
                    return;
                _FilteringIsRunning = value;
                OnPropertyChanged("FilteringIsRunning");
            }
        }

        /// <summary>
        /// Flips ParametersVisible. The async signature only matches the RelayCommand wiring in the
        /// constructor.
        /// </summary>
        public async Task _ToggleParametersVissible()
        {
            ParametersVisible = !ParametersVisible;
        }
        #endregion

        #region FULLTEXT
        /// <summary>
        /// A DispatcherTimer ticks on the dispatcher thread that created it, so the tick handlers
        /// can update Products and bound properties directly.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer TIMER_FulltextEXECUTE = new System.Windows.Threading.DispatcherTimer();
        private System.Windows.Threading.DispatcherTimer TIMER_FulltextDO_MARKER = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// The last trimmed text that was checked for markers, kept so that the same text is not
        /// reported twice in a row.
        /// </summary>
        private string LastCheckedFulltext = "";

        /// <summary>
        /// Stopping first makes the rebuild one-shot, happening once per pause in typing rather
        /// than every 250 ms.
        /// </summary>
        private void TIMER_FulltextEXECUTE_Tick(object sender, EventArgs e)
        {
            TIMER_FulltextEXECUTE.Stop();
            SORTIMENT_SetFilter();
        }

        /// <summary>
        /// Reports each marker from DI.DI.VM_APP.MARKER_Fulltext that ComplexContains finds in the
        /// trimmed text. Empty text is skipped, and so is text equal to the previous check; " abc "
        /// after "abc" is skipped because both trim to "abc". This timer is not stopped here, so it
        /// keeps ticking every 5 s, and the comparison with LastCheckedFulltext is what prevents
        /// repeated reports.
        /// </summary>
        private void TIMER_FulltextDO_MARKER_Tick(object sender, EventArgs e)
        {
            if (!Object.Equals(Filter_Fulltext, null))
            {
                string trimmedFulltext = Filter_Fulltext.Trim();
                if (trimmedFulltext.Length > 0 && trimmedFulltext != LastCheckedFulltext)
                {
                    foreach (string marker in DI.DI.VM_APP.MARKER_Fulltext)
                    {
                        if (trimmedFulltext.ComplexContains(marker, StringComparison.CurrentCultureIgnoreCase))
                        {
                            G.U.AppCenterEvent_User_Customer_Hour_FULLTEXT_END_USER_ONLY("MARKER FULLTEXT " + marker.Trim(), trimmedFulltext);
                        }
                    }
                    LastCheckedFulltext = trimmedFulltext;
                }
            }
        }
        #endregion

        #region Month decimal
        /// <summary>
        /// Returns the Czech name of today's month shifted by addmonth, wrapping across the year
        /// once. In January, -2 gives -1 + 12 = 11, "listopad". In December, 2 gives 14 - 12 = 2,
        /// "únor". One wrap covers every shift from -12 to +12; larger shifts leave the range and
        /// reach the exception.
        /// </summary>
        private string GetMonthName(int addmonth)
        {
            int month = DateTime.Today.Month + addmonth;
            if (month > 12)
            {
                month -= 12;
            }
            if (month < 1)
            {
                month += 12;
            }

            switch (month)
            {
                case 1: return "leden";
                case 2: return "únor";
                case 3: return "březen";
                case 4: return "duben";
                case 5: return "květen";
                case 6: return "červen";
                case 7: return "červenec";
                case 8: return "srpen";
                case 9: return "září";
                case 10: return "říjen";
                case 11: return "listopad";
                case 12: return "prosinec";
            }

            throw new ArgumentOutOfRangeException(nameof(addmonth));
        }

        /// <summary>
        /// Five consecutive months, from two back to two ahead. In March they are leden, únor,
        /// březen, duben and květen. They are computed on every read, and no notification is raised
        /// when the month changes.
        /// </summary>
        public string getPredictionMonth01
        {
            get { return GetMonthName(-2); }
        }
        public string getPredictionMonth02
        {
            get { return GetMonthName(-1); }
        }
        public string getPredictionMonth03
        {
            get { return GetMonthName(0); }
        }
        public string getPredictionMonth04
        {
            get { return GetMonthName(1); }
        }
        public string getPredictionMonth05
        {
            get { return GetMonthName(2); }
        }
        /// <summary>
        /// The current year and the two years before it, as text.
        /// </summary>
        public string getPredictionYear01
        {
            get { return GetYearText(0); }
        }
        public string getPredictionYear02
        {
            get { return GetYearText(1); }
        }
        public string getPredictionYear03
        {
            get { return GetYearText(2); }
        }

        /// <summary>
        /// Subtracts the shift, so a positive shift goes back in time: year Y with shift 2 gives Y
        /// - 2.
        /// </summary>
        private string GetYearText(int yearshift)
        {
            int year = DateTime.Today.Year - yearshift;
            return year.ToString();
        }
        #endregion
        /// <summary>
        /// Development command overrides from the base class. Each one only waits 1 ms.
        /// </summary>
        public override async Task Dev1CommandAsync()
        {
            await Task.Delay(1);
        }

        public override async Task Dev2CommandAsync()
        {
            await Task.Delay(1);
        }

        public override async Task Dev3CommandAsync()
        {
            await Task.Delay(1);
        }

        public override async Task Dev4CommandAsync()
        {
            await Task.Delay(1);
        }




        #region category
        /// <summary>
        /// Maps a category id to its bit position in every product's category BitArray.
        /// getCategoriesOBJ fills it, and SORTIMENT_SetFilter and addParents read it.
        /// </summary>
        private Dictionary<int, int> IDtoBit = new Dictionary<int, int>();
        /// <summary>
        /// Loads the category tree and, through out parameters, the id-to-bit map and a map from
        /// category id to the ids that addParents treats as its parents.
        /// </summary>
        public void FillCategory(out Dictionary<int, List<int>> IDToCategory)
        {
            // An out parameter must be assigned on every path, including the catch, so an empty
            // dictionary is set before the load.
            IDToCategory = new Dictionary<int, List<int>>();
            //OBJEKTOVĚ v paměti bude binární řetězec 
            try
            {
                Categories = OS_LandaTor_Dalteto.Synchronizator.Classes.DB.getCategoriesOBJ(Synchronizator.Classes.SE.DBType.PRIVATE_DATA, out IDtoBit, out IDToCategory);
            }
            catch (Exception ex)
            {
                // The error is only logged and not rethrown, so the constructor goes on to
                // FillProducts.
                PRITENIX.Log.L.LogMessageToFileIfLogEnabled(new PRITENIX.Log.LogEntry { Function = "FillCategory", Message = "Nelze načíst kategorie: " + ex.Message });
            }
        }

        #region Naplnit záložku "ÚČINNÁ LÁTKA" v panelu filtrace sortimentu
        /// <summary>
        /// A named item with FilterFit 26. SORTIMENT_SetFilter passes the same FilterFit field for
        /// enabled items in the parameter rows.
        /// </summary>
        private DVM_ParametrValueList_Item _bit26 = new DVM_ParametrValueList_Item() { Name = "bit26", FilterFit = 26 };
        public DVM_ParametrValueList_Item bit26
        {
            get
            {
                return _bit26;
            }
            set
            {
                if (object.Equals(_bit26, value))
                    return;
                _bit26 = value;
                OnPropertyChanged("bit26");
            }
        }
        #endregion


        /// <summary>
        /// Loads each product's direct categories, status bits, prices and settings text. It
        /// expands the categories to include parents as bit sets and builds
        /// DI.DI.VM_APP.AllProducts from all of them. Two separate ListCollectionViews are created
        /// over that list, one here and one for the order view model, so each keeps its own Filter.
        /// The order view's filter is applied at once, while this class's view stays unfiltered
        /// until SORTIMENT_SetFilter runs.
        /// </summary>
        public void FillProducts(Dictionary<int, List<int>> IDToParentCategor)
        {
            Dictionary<int, List<int>> ProdToDirectCategory = OS_LandaTor_Dalteto.Synchronizator.Classes.DB.get_eis_product_categories(Synchronizator.Classes.SE.DBType.PRIVATE_DATA);
            Dictionary<int, BitArray> Statuses = OS_LandaTor_Dalteto.Synchronizator.Classes.DB.GetProductStatuses(Synchronizator.Classes.SE.DBType.PRIVATE_DATA);
            Dictionary<int, Models.ProductPrices> Prices = OS_LandaTor_Dalteto.Synchronizator.Classes.DB.GetProductPrices(Synchronizator.Classes.SE.DBType.PRIVATE_DATA);
            // addParents reads IDtoBit, so FillCategory must have filled it before this call.
            Dictionary<int, BitArray> ProdToCategories = addParents(ProdToDirectCategory, IDToParentCategor);
            Dictionary<int, string> PZboziToNastaveni = OS_LandaTor_Dalteto.Synchronizator.Classes.DB.getPohyby_nastaveniProduktu(Synchronizator.Classes.SE.DBType.PRIVATE_DATA);
            DI.DI.VM_APP.AllProducts = OS_LandaTor_Dalteto.Synchronizator.Classes.DB.getProducts(Synchronizator.Classes.SE.DBType.PRIVATE_DATA, ProdToCategories, Statuses, Prices, PZboziToNastaveni);
            Products = new ListCollectionView(DI.DI.VM_APP.AllProducts);
            DI.DI.VM_APP_ORDER_SINGLETON.Products = new ListCollectionView(DI.DI.VM_APP.AllProducts);
            DI.DI.VM_APP_ORDER_SINGLETON.setFilter();
        }

        /// <summary>
        /// Turns each product's list of category ids into a BitArray of CategoryBitArraySize bits.
        /// It sets the bit of each direct category and of every id listed for that category in
        /// CatToCategories. Take product 5 in category 30, where 30 lists parent 10, 30 maps to bit
        /// 3 and 10 maps to bit 1: the product gets bits 1 and 3. A grandparent's bit is set only
        /// if the grandparent appears in the direct category's own list. Bit numbers must be below
        /// CategoryBitArraySize, or BitArray.Set throws.
        /// </summary>
        private Dictionary<int, BitArray> addParents(Dictionary<int, List<int>> ProdToCategories, Dictionary<int, List<int>> CatToCategories)
        {
            Dictionary<int, BitArray> retVal = new Dictionary<int, BitArray>();
            //procházím produkty a kopíruji k ním jejich původní kategorie
            foreach (var Product_to_cat in ProdToCategories)
            {
                if (!retVal.ContainsKey(Product_to_cat.Key))
                {
                    retVal.Add(Product_to_cat.Key, new BitArray(OS_LandaTor_Dalteto.G.C.CategoryBitArraySize));
                }
                BitArray ProdToCat_list_temp = new BitArray(OS_LandaTor_Dalteto.G.C.CategoryBitArraySize);
                //procházím kategorie, ve kerých se zboží nachází
                foreach (int directCat in ProdToCategories[Product_to_cat.Key])
                {
                    //Pokud je chyba v kategoriích a kategorie není nalezena, je opomenuta
                    if (IDtoBit.ContainsKey(directCat))
                    {
                        // Ids missing from IDtoBit are skipped, for both direct and parent
                        // categories.
                        ProdToCat_list_temp.Set(IDtoBit[directCat], true);
                    }
                    //pokud vlatní kategorie má rodičovské sejnop kategorii, mám v ní i zboží
                    //kontrola zda ta rodičovská kategori v /obsahuje 
                    if (CatToCategories.ContainsKey(directCat))
                    {
                        //procházím rodičovske kategorie
                        foreach (int parrentCat in CatToCategories[directCat])
                        {
                            //Pokud je chyba v kategoriích a kategorie není nalezena, je opomenuta
                            if (IDtoBit.ContainsKey(parrentCat))
                            {
                                ProdToCat_list_temp.Set(IDtoBit[parrentCat], true);
                            }
                        }
                    }
                }
                // The indexer overwrites the entry, so each product ends with exactly the bits
                // gathered in this pass.
                retVal[Product_to_cat.Key] = ProdToCat_list_temp;
            }
            return retVal;
        }
        #endregion


        #region Hledání v seznamu produktů
        #region Temp produktu
        /// <summary>
        /// A secondary view that _Search_Execute filters. It has a private setter, and both search
        /// methods check it for null first.
        /// </summary>
        private System.Windows.Data.ListCollectionView _OC_ProductsView;
        public System.Windows.Data.ListCollectionView OC_ProductsView
        {
            get
            {
                return _OC_ProductsView;
            }
            private set
            {
                if (object.Equals(_OC_ProductsView, value))
                    return;
                _OC_ProductsView = value;
                OnPropertyChanged("OC_ProductsView");
            }
        }

        #endregion
        /// <summary>
        /// Filters OC_ProductsView by Fulltext, a different property from Filter_Fulltext. When
        /// Fulltext is non-empty, the view keeps products whose Name ComplexContains matches it,
        /// ignoring case. Null or empty text clears the filter. Whitespace-only text has a length
        /// above 0 and so counts as a search term.
        /// </summary>
        protected override Task _Search_Execute()
        {
            if (!object.Equals(OC_ProductsView, null))
            {
                if (!Object.Equals(Fulltext, null))
                {
                    if (Fulltext.Length > 0)
                    {
                        // The lambda reads Fulltext when each item is evaluated. The view applies
                        // it again only when Filter is reassigned or the view refreshes.
                        OC_ProductsView.Filter = item => (item as Synchronizator.Models.VM_eis_product).Name.ComplexContains(Fulltext, StringComparison.CurrentCultureIgnoreCase);
                    }
                    else
                    {
                        OC_ProductsView.Filter = null;
                    }
                }
                else
                {
                    OC_ProductsView.Filter = null;
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Clears the filter so that every item of OC_ProductsView shows again. A null view is
        /// skipped.
        /// </summary>
        protected override Task _Search_Reset()
        {
            if (!object.Equals(OC_ProductsView, null))
            {
                OC_ProductsView.Filter = null;
            }
            return Task.CompletedTask;
        }
        #endregion
    }
}
