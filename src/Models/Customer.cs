using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Trend.Models
{
    /// <summary>
    /// A customer of sales bills; customer 1 stands for a sale to no named customer.
    /// </summary>
    class Customer
    {
        #region Properties
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Required]
        public string Name { get; set; }

        public string MobileNumber { get; set; }
        #endregion

        #region Methods
        public override string ToString()
        {
            // Shows the customer as its Id number alone, which the customers window parses.
            return Id + "";
        }
        #endregion
    }
}
