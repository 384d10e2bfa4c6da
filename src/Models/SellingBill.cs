using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Trend.Models
{
    /// <summary>
    /// One line of a sales bill: an item with its prices, the amount sold and the line's total.
    /// </summary>
    class SellingBill
    {
        #region Properties
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [ForeignKey("SellBill")]
        public int SellBill_Id { get; set; }
        public virtual SellBill SellBill { get; set; }

        public string Item_Name { get; set; }

        public float BuyingPrice { get; set; }

        public float SellingPrice { get; set; }

        public int Amount { get; set; }

        public float TotalPrice { get; set; }
        #endregion
    }
}
