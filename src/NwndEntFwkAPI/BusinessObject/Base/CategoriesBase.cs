/*
 * Holds the Categories columns and the methods that read and write the Categories table through
 * NorthwindContext. Each method hands NorthwindContext a function that shapes an IQueryable of
 * Categories, plus an optional sort string and paging values, so filters and projections are built
 * here and running the query is left to NorthwindContext. The instance methods cast this to
 * Categories, which throws InvalidCastException unless the object really is a Categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NwndEntFwkAPI.BusinessObject.Base
{
    /// <summary>
    /// Base class for Categories: the columns and the calls on the Categories table.
    /// </summary>
    public class CategoriesBase
    {
        public int CategoryID { get; set; }
        public string CategoryName { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Orders categories by name for List.Sort.
        /// </summary>
        public static readonly Comparison<Categories> ByCategoryName = (x, y) => string.Compare(x.CategoryName, y.CategoryName);

        /// <summary>
        /// The key from the insert is stored in CategoryID as well as returned, so the same object
        /// can be updated afterwards.
        /// </summary>
        public async Task<int> InsertAsync()
        {
            return CategoryID = await NorthwindContext.InsertAsync((Categories)this);
        }

        public Task UpdateAsync()
        {
            return NorthwindContext.UpdateAsync((Categories)this);
        }

        /// <summary>
        /// sortBy goes to NorthwindContext unchanged; null keeps rows in key order.
        /// </summary>
        public static Task<List<Categories>> SelectAllAsync(string sortBy = null)
        {
            return NorthwindContext.SelectAsync<Categories>(q => q, sortBy);
        }

        public static Task<Categories> SelectByPrimaryKeyAsync(int categoryID)
        {
            return NorthwindContext.FindAsync<Categories>(categoryID);
        }

        /// <summary>
        /// Only the key and name are filled in, sorted by name, to feed drop-down lists.
        /// </summary>
        public static Task<List<Categories>> SelectCategoriesDropDownListDataAsync()
        {
            return NorthwindContext.SelectAsync<Categories>(q => q.Select(c => new Categories { CategoryID = c.CategoryID, CategoryName = c.CategoryName }), "CategoryName");
        }

        /// <summary>
        /// A single key is wrapped in an array so both delete methods share the one
        /// NorthwindContext call.
        /// </summary>
        public static Task DeleteAsync(int categoryID)
        {
            return NorthwindContext.DeleteAsync<Categories>(new[] { categoryID });
        }

        public static Task DeleteMultipleAsync(List<int> categoryIDList)
        {
            return NorthwindContext.DeleteAsync<Categories>(categoryIDList);
        }

        public static Task<int> GetRecordCountAsync()
        {
            return NorthwindContext.CountAsync<Categories>(q => q);
        }

        public static Task<int> GetRecordCountDynamicWhereAsync(int? categoryID, string categoryName)
        {
            return NorthwindContext.CountAsync(Where(categoryID, categoryName));
        }

        /// <summary>
        /// startRowIndex is zero-based: 3 rows from start 6 over 8 categories return keys 7 and 8.
        /// </summary>
        public static Task<List<Categories>> SelectSkipAndTakeAsync(int rows, int startRowIndex, string sortBy)
        {
            return NorthwindContext.SelectAsync<Categories>(q => q, sortBy, rows, startRowIndex);
        }

        public static Task<List<Categories>> SelectSkipAndTakeDynamicWhereAsync(int? categoryID, string categoryName, int rows, int startRowIndex, string sortBy)
        {
            return NorthwindContext.SelectAsync(Where(categoryID, categoryName), sortBy, rows, startRowIndex);
        }

        public static Task<List<Categories>> SelectAllDynamicWhereAsync(int? categoryID, string categoryName, string sortBy = null)
        {
            return NorthwindContext.SelectAsync(Where(categoryID, categoryName), sortBy);
        }

        /// <summary>
        /// Leaves out a null or empty filter; the name matches when it contains the text whatever its case.
        /// </summary>
        private static Func<IQueryable<Categories>, IQueryable<Categories>> Where(int? categoryID, string categoryName)
        {
            // Both sides are lowered before Contains, so "cON" matches a name containing "Con" or
            // "con".
            return q => q.Where(c => (categoryID == null || c.CategoryID == categoryID)
                && (string.IsNullOrEmpty(categoryName) || c.CategoryName.ToLower().Contains(categoryName.ToLower())));
        }
    }
}
