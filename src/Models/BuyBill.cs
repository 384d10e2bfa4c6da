/*
 * Describes a purchase bill stored through data annotations: a database-generated integer key, buy
 * and sell totals, its BuyingBill entries, and its time with day, month and year kept as separate
 * required fields.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Trend.Models
{
    class BuyBill
    {
        #region Properties
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public float TotalBuyPrice { get; set; }

        public float TotalSellPrice { get; set; }

        public virtual ICollection<BuyingBill> BuyingBill_List { get; set; }

        [Required]
        public string Time { get; set; }

        [Required]
        public int Day { get; set; }

        [Required]
        public int Month { get; set; }

        [Required]
        public int Year { get; set; }
        #endregion

        #region Methods
        public override string ToString()
        {
            // Adding an empty string turns the key into text, so a bill with Id 12 shows as "12".
            return Id + "";
        }
        #endregion
    }
}
