/*
 * Describes a stock item keyed by its name, with a database-generated number beside it and a link
 * to its category through Category_Name.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Trend.Models
{
    class Item
    {
        #region Properties
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        //Always Auto Increment BY ONE when inserting
        public int Id { get; set; }

        /// <summary>
        /// The name, not Id, is the primary key, so each item name can be stored only once.
        /// </summary>
        [Key]
        public string Name { get; set; }

        [Required]
        [ForeignKey("Category")]
        public string Category_Name { get; set; }
        public virtual Category Category { get; set; }
        /// <summary>
        /// NotMapped keeps this collection out of the database, so it is never loaded or saved with
        /// the item.
        /// </summary>
        [NotMapped]
        public virtual ICollection<BuyingBill> BuyingBill_Items { get; set; }
        #endregion

        #region Methods
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
