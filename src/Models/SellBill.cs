/*
 * Describes a sale bill stored through data annotations: a database-generated key, buy and sell
 * totals, the customer it belongs to, and its time with day, month and year kept as separate
 * required fields.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Trend.Models
{
    class SellBill
    {
        #region Properties

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public float TotalBuyPrice { get; set; }

        public float TotalSellPrice { get; set; }

        /// <summary>
        /// A non-nullable int, so every sale carries a customer key.
        /// </summary>
        [ForeignKey("Customer")]
        public int Customer_Id { get; set; }
        public virtual Customer Customer { get; set; }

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
            return Id + "";
        }
        #endregion
    }
}
