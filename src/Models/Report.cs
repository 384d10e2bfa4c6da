/*
 * Holds one report row: an item's name and an amount.
 */
namespace Trend.Models
{
    class Report
    {
        #region Properties
        public string ItemName { get; set; }

        public int Amount { get; set; }
        #endregion
    }
}
