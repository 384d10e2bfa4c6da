using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Trend.Models
{
    /// <summary>
    /// One line of a purchase bill: an item with its prices and the amount bought.
    /// </summary>
    class BuyingBill
    {
        #region Properties
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [ForeignKey("BuyBill")]
        public int BuyBill_Id { get; set; }
        public virtual BuyBill BuyBill { get; set; }

        public string Item_Name { get; set; }

        public float BuyingPrice { get; set; }

        public float SellingPrice { get; set; }

        public int Amount { get; set; }
        #endregion
    }
}
