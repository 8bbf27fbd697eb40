/*
 * Holds one order line as an ExtId string and an integer Qty.
 */
namespace EvraDor.Models.HelperClasses
{
    public class OrderLineJson
    {
        public string ExtId { get; set; }
        public int Qty { get; set; }
    }
}
