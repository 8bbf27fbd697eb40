/*
 * Declares the delivery and payment options of a sales order as enums with fixed integer values.
 */
namespace MelriRex.HUB
{
    public enum SalesOrderDelivery
    {
        /// <summary>
        /// Numbering is explicit and not in declaration order, so stored integers map by value, not
        /// position.
        /// </summary>
        CustomerOwn = 3,
        Landator = 1,
        Spedice = 2,
        NakladakoveOtevrene = 4,
        NakladakoveKrytePlachtou = 5
    }

    public enum SalesOrderPayment
    {
        Invoice = 0,
        InAdvance = 1,
        OnDelivery = 2,
        CashToOZ = 3,
        Hotove1 = 4,
        Hotove2 = 5,
        Privat = 6
    }

}
