using EvraDor.Synchronizator.Models;

namespace EvraDor.ViewModels
{
    /// <summary>
    /// View model se seznamem produktů, jehož vybraný produkt nastavuje ProductListControl (sortiment, košík).
    /// </summary>
    public interface VM_ProductList
    {
        VM_eis_product Product_Selected { get; set; }
    }
}
