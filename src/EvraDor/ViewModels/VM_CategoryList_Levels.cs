using EvraDor.E;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// Kategorie 1. úrovně ve stromu sortimentu (DB.getCategoriesOBJ).
    /// Bez určení druhu se kreslí jako běžná kategorie.
    /// </summary>
    public class VM_CategoryL1_base : VM_CategoryList_base
    {
        public VM_CategoryL1_base()
        {
            // SetSelectedExpanded branches on Level, so every node class sets it here. Top and
            // vyprodej inherit L1 from this constructor.
            Level = CategoryLevel.L1;
        }

        /// <summary>
        /// Vzhled položky ve stromu: vybraná / nevybraná
        /// </summary>
        public override CategoryStyle Style => IsSelected ? CategoryStyle.L1_Reg_selected : CategoryStyle.L1_Reg;
    }

    /// <summary>
    /// Běžná kategorie 1. úrovně (i "CELÝ SORTIMENT"); vzhled L1_Reg přebírá z VM_CategoryL1_base
    /// </summary>
    public class VM_CategoryL1_Reg : VM_CategoryL1_base
    {
    }

    /// <summary>
    /// Zvýrazněná kategorie 1. úrovně ("akce", "bannery")
    /// </summary>
    public class VM_CategoryL1_Top : VM_CategoryL1_base
    {
        /// <summary>
        /// Style follows IsSelected. The base raises a Style change whenever IsSelected or
        /// IsExpanded changes, so bindings repaint.
        /// </summary>
        public override CategoryStyle Style => IsSelected ? CategoryStyle.L1_Top_selected : CategoryStyle.L1_Top;
    }

    /// <summary>
    /// Kategorie "výprodej" (zobrazená jako "SPECIÁLNÍ SLEVY")
    /// </summary>
    public class VM_CategoryL1_vyprodej : VM_CategoryL1_base
    {
        public override CategoryStyle Style => IsSelected ? CategoryStyle.L1_vyprodej_selected : CategoryStyle.L1_vyprodej;
    }

    /// <summary>
    /// Kategorie 2. úrovně (může nést obrázek banneru v BannerFilePath_BasedOnDataID)
    /// </summary>
    public class VM_CategoryL2 : VM_CategoryList_base
    {
        /// <summary>
        /// SetSelectedExpanded reads Parent.id for an L2 node, so an L2 must be added under an L1
        /// through AddChild.
        /// </summary>
        public VM_CategoryL2()
        {
            Level = CategoryLevel.L2;
        }

        public override CategoryStyle Style => IsSelected ? CategoryStyle.L2_selected : CategoryStyle.L2;
    }

    /// <summary>
    /// Kategorie 3. úrovně
    /// </summary>
    public class VM_CategoryL3 : VM_CategoryList_base
    {
        public VM_CategoryL3()
        {
            Level = CategoryLevel.L3;
        }

        public override CategoryStyle Style => IsSelected ? CategoryStyle.L3_selected : CategoryStyle.L3;
    }
}
