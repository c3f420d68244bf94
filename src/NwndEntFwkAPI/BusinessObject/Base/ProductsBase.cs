/*
 * Holds the Products columns and the methods that read and write the Products table through
 * NorthwindContext. Every query method hands NorthwindContext a function that shapes an IQueryable
 * of Products, together with an optional sort string and, for paged calls, a row count and
 * zero-based start index. Counts and pages are offered in matching pairs, all, by supplier, by
 * category and by dynamic filter, so a caller can count the matching rows and then fetch one page
 * of the same set. The instance methods cast this to Products, which throws InvalidCastException
 * unless the object really is a Products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NwndEntFwkAPI.BusinessObject.Base
{
    /// <summary>
    /// Base class for Products: the columns and the calls on the Products table.
    /// </summary>
    public class ProductsBase
    {
        public int ProductID { get; set; }
        public string ProductName { get; set; }
        public int? SupplierID { get; set; }
        public int? CategoryID { get; set; }
        public string QuantityPerUnit { get; set; }
        public decimal? UnitPrice { get; set; }
        public short? UnitsInStock { get; set; }
        public short? UnitsOnOrder { get; set; }
        public short? ReorderLevel { get; set; }
        public bool Discontinued { get; set; }

        /// <summary>
        /// Orders products by name for List.Sort.
        /// </summary>
        public static readonly Comparison<Products> ByProductName = (x, y) => string.Compare(x.ProductName, y.ProductName);

        /// <summary>
        /// The key from the insert is stored in ProductID as well as returned, so a later
        /// UpdateAsync on the same object targets the new row.
        /// </summary>
        public async Task<int> InsertAsync()
        {
            return ProductID = await NorthwindContext.InsertAsync((Products)this);
        }

        public Task UpdateAsync()
        {
            // Sends this object's values as they stand, so a column left null is written as null.
            return NorthwindContext.UpdateAsync((Products)this);
        }

        public static Task<List<Products>> SelectAllAsync(string sortBy = null)
        {
            return NorthwindContext.SelectAsync<Products>(q => q, sortBy);
        }

        public static Task<Products> SelectByPrimaryKeyAsync(int productID)
        {
            return NorthwindContext.FindAsync<Products>(productID);
        }

        /// <summary>
        /// Only the key and name are filled in, sorted by name, to feed drop-down lists.
        /// </summary>
        public static Task<List<Products>> SelectProductsDropDownListDataAsync()
        {
            return NorthwindContext.SelectAsync<Products>(q => q.Select(p => new Products { ProductID = p.ProductID, ProductName = p.ProductName }), "ProductName");
        }

        public static Task DeleteAsync(int productID)
        {
            // A single key is wrapped in an array so both delete methods share the one
            // NorthwindContext call.
            return NorthwindContext.DeleteAsync<Products>(new[] { productID });
        }

        public static Task DeleteMultipleAsync(List<int> productIDList)
        {
            return NorthwindContext.DeleteAsync<Products>(productIDList);
        }

        public static Task<int> GetRecordCountAsync()
        {
            return NorthwindContext.CountAsync<Products>(q => q);
        }

        /// <summary>
        /// Uses the same supplier filter as SelectSkipAndTakeBySupplierIDAsync, so its count gives
        /// the page count for that method.
        /// </summary>
        public static Task<int> GetRecordCountBySupplierIDAsync(int? supplierID)
        {
            return NorthwindContext.CountAsync<Products>(q => q.Where(p => p.SupplierID == supplierID));
        }

        public static Task<int> GetRecordCountByCategoryIDAsync(int? categoryID)
        {
            return NorthwindContext.CountAsync<Products>(q => q.Where(p => p.CategoryID == categoryID));
        }

        public static Task<int> GetRecordCountDynamicWhereAsync(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            return NorthwindContext.CountAsync(Where(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued));
        }

        /// <summary>
        /// startRowIndex is zero-based, so 10 rows from start 10 over 15 products give 11 to 15.
        /// </summary>
        public static Task<List<Products>> SelectSkipAndTakeAsync(int rows, int startRowIndex, string sortBy)
        {
            return NorthwindContext.SelectAsync<Products>(q => q, sortBy, rows, startRowIndex);
        }

        /// <summary>
        /// Filters to the supplier, then sorts and pages: 2 rows from start 2 of supplier 1's three
        /// products leave only product 3.
        /// </summary>
        public static Task<List<Products>> SelectSkipAndTakeBySupplierIDAsync(int rows, int startRowIndex, string sortBy, int? supplierID)
        {
            return NorthwindContext.SelectAsync<Products>(q => q.Where(p => p.SupplierID == supplierID), sortBy, rows, startRowIndex);
        }

        /// <summary>
        /// For example, 2 rows from start 0 of category 2 sorted by name descending give products 8
        /// and 6.
        /// </summary>
        public static Task<List<Products>> SelectSkipAndTakeByCategoryIDAsync(int rows, int startRowIndex, string sortBy, int? categoryID)
        {
            return NorthwindContext.SelectAsync<Products>(q => q.Where(p => p.CategoryID == categoryID), sortBy, rows, startRowIndex);
        }

        /// <summary>
        /// The paging values follow the ten filters in the order rows, start index, sort string.
        /// </summary>
        public static Task<List<Products>> SelectSkipAndTakeDynamicWhereAsync(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued, int rows, int startRowIndex, string sortBy)
        {
            return NorthwindContext.SelectAsync(Where(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued), sortBy, rows, startRowIndex);
        }

        public static Task<List<Products>> SelectAllDynamicWhereAsync(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued, string sortBy = null)
        {
            return NorthwindContext.SelectAsync(Where(productID, productName, supplierID, categoryID, quantityPerUnit, unitPrice, unitsInStock, unitsOnOrder, reorderLevel, discontinued), sortBy);
        }

        /// <summary>
        /// Leaves out a null or empty filter; text columns match when they contain the text, whatever
        /// its case, the others when they are equal.
        /// </summary>
        private static Func<IQueryable<Products>, IQueryable<Products>> Where(int? productID, string productName, int? supplierID, int? categoryID, string quantityPerUnit, decimal? unitPrice, short? unitsInStock, short? unitsOnOrder, short? reorderLevel, bool? discontinued)
        {
            // Text filters lower both sides before Contains; the other filters need exact
            // equality, so 0 for reorder level is applied, not skipped. For example, name "o",
            // supplier 6, category 7, quantity "pkgs", price 23.25, stock 35, zero on order and
            // reorder level and not discontinued leave only product 14.
            return q => q.Where(p => (productID == null || p.ProductID == productID)
                && (string.IsNullOrEmpty(productName) || p.ProductName.ToLower().Contains(productName.ToLower()))
                && (supplierID == null || p.SupplierID == supplierID)
                && (categoryID == null || p.CategoryID == categoryID)
                && (string.IsNullOrEmpty(quantityPerUnit) || p.QuantityPerUnit.ToLower().Contains(quantityPerUnit.ToLower()))
                && (unitPrice == null || p.UnitPrice == unitPrice)
                && (unitsInStock == null || p.UnitsInStock == unitsInStock)
                && (unitsOnOrder == null || p.UnitsOnOrder == unitsOnOrder)
                && (reorderLevel == null || p.ReorderLevel == reorderLevel)
                && (discontinued == null || p.Discontinued == discontinued));
        }
    }
}
