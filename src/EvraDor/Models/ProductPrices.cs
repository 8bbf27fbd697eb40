/*
 * Holds a product's own, action and pre-stocking prices plus a points reward.
 */
namespace EvraDor.Models
{
    public class ProductPrices
    {
        public decimal MyPrice { get; set; }
        public decimal ActionPrice { get; set; }
        public decimal PointsReward { get; set; }

        public decimal PredzasobeniPriceP1 { get; set; }
        public decimal PredzasobeniPriceP2 { get; set; }

        /// <summary>
        /// True only when ActionPrice is strictly below MyPrice; equal prices return false.
        /// </summary>
        public bool IsAction()
        {
            return (MyPrice > ActionPrice) ? true : false;
        }
    }
}
