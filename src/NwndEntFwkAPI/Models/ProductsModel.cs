/*
 * Carries one product between a form and the Products business object. The explicit conversion
 * copies a stored row into the model, and the nullable fields let a form leave the supplier,
 * category, price and stock figures empty.
 */
using System.ComponentModel.DataAnnotations;
using NwndEntFwkAPI.BusinessObject;

namespace NwndEntFwkAPI.Models
{
    /// <summary>
    /// The product a form shows and posts; the stock figures also come as text in the Hidden fields.
    /// </summary>
    public class ProductsModel
    {
        public int ProductID { get; set; }
        [Required]
        public string ProductName { get; set; }
        public int? SupplierID { get; set; }
        public int? CategoryID { get; set; }
        public string QuantityPerUnit { get; set; }
        public decimal? UnitPrice { get; set; }
        public short? UnitsInStock { get; set; }
        public string UnitsInStockHidden { get; set; }
        public short? UnitsOnOrder { get; set; }
        public string UnitsOnOrderHidden { get; set; }
        public short? ReorderLevel { get; set; }
        public string ReorderLevelHidden { get; set; }
        public bool Discontinued { get; set; }

        /// <summary>
        /// Copies each column one to one. The three Hidden text fields stay null, so anything that
        /// fills them must do so after the conversion. A null argument throws on the first member
        /// read.
        /// </summary>
        public static explicit operator ProductsModel(Products products)
        {
            return new ProductsModel
            {
                ProductID = products.ProductID,
                ProductName = products.ProductName,
                SupplierID = products.SupplierID,
                CategoryID = products.CategoryID,
                QuantityPerUnit = products.QuantityPerUnit,
                UnitPrice = products.UnitPrice,
                UnitsInStock = products.UnitsInStock,
                UnitsOnOrder = products.UnitsOnOrder,
                ReorderLevel = products.ReorderLevel,
                Discontinued = products.Discontinued
            };
        }
    }
}
