using System.ComponentModel.DataAnnotations;

namespace Trend.Models
{
    /// <summary>
    /// A category of items, known by its name, which is its key.
    /// </summary>
    class Category
    {
        #region Properties
        [Key]
        public string Name { get; set; }
        #endregion

        #region Methods
        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
