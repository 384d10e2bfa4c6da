using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Trend.Models
{
    /// <summary>
    /// A stock row of an item: the amount held at one buying price, with its selling price.
    /// </summary>
    class Inventory
    {
        #region Properties
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        [Required]
        public string Item_Name { get; set; }

        public float BuyingPrice { get; set; }

        public float SellingPrice { get; set; }

        public int Amount { get; set; }
        #endregion
    }
}
