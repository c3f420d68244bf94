namespace BusinessLogicLayer
{
    using System.Collections.Generic;
    using System.Linq;

    using NwndEntFwkAPI.BusinessObject.Base;
    using NwndEntFwkAPI.BusinessObject;

    /// <summary>
    /// Business Logic Access of CategoriesBase class.
    /// </summary>
    public sealed class CategoriesExample
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="CategoriesExample"/> class from being created.
        /// </summary>
        /// <remarks>We don't want instance creation. When we don't want instance creation then use static class or make constructor as private.</remarks>
        private CategoriesExample()
        {
        }

        /// <summary>
        /// Select all records.
        /// </summary>
        private async void SelectAllAsync()
        {
            // Both the sort and the reverse act on this list in place, so the list that comes back
            // is the one that gets reordered.
            List<Categories> objCategoriesCol = await CategoriesBase.SelectAllAsync();
            // Sort uses the ByCategoryName comparer, and Reverse then flips that order, so the
            // loop reads categories from last name to first.
            objCategoriesCol.Sort(CategoriesBase.ByCategoryName);
            objCategoriesCol.Reverse();
            
            // The loop only reads each record into locals that are never used; it shows which
            // properties a category exposes.
            foreach (var objCategories in objCategoriesCol)
            {
                int categoryID = objCategories.CategoryID;
                string categoryName = objCategories.CategoryName;
                string description = objCategories.Description;
            }
        }

        /// <summary>
        /// Select all records sorted with SortExpression.
        /// </summary>
        private async void SelectAllWithSortExpression()
        {
            // The sort expression is a plain column name passed through as a string, so it must
            // match a column name that CategoriesBase accepts.
            string sortBy = "CategoryID";
            List<Categories> objCategoriesCol = await CategoriesBase.SelectAllAsync(sortBy);
        }

        /// <summary>
        /// Select single record by primary key ie. CategoryID.
        /// </summary>
        private async void SelectByPrimaryKeyAsync()
        {
            int categoryIDSample = 1;
            // A key with no matching row gives null here, which is why the fields are read only
            // inside the check below.
            Categories objCategories = await CategoriesBase.SelectByPrimaryKeyAsync(categoryIDSample);
            if (objCategories != null)
            {
                int categoryID = objCategories.CategoryID;
                string categoryName = objCategories.CategoryName;
                string description = objCategories.Description;
            }
        }

        /// <summary>
        /// Select for ASP.NET MVC Controls DropDownList's Value field-CategoryIDName.
        /// </summary>
        private async void SelectCategoriesDropDownListDataAsync()
        {
            List<Categories> objCategoriesCol = await CategoriesBase.SelectCategoriesDropDownListDataAsync();
        }

        /// <summary>
        /// Insert record and get newly CategoryID as primary key.
        /// </summary>
        private async void Insert()
        {
            Categories objCategories = new Categories();

            objCategories.CategoryName = "Beverages";
            objCategories.Description = "Soft drinks, coffees, teas, beers, and ales";
            // The value InsertAsync returns is the CategoryID given to the new row; the CategoryID
            // is never set before the insert.
            int newlyCreatedPrimaryKey = await objCategories.InsertAsync(); ////CategoryID = newlyCreatedPrimaryKey
        }

        /// <summary>
        /// Update Record.
        /// </summary>
        private async void UpdateAsync()
        {
            Categories objCategories = new Categories();

            // Update finds the row by CategoryID, so this key must be set on the new object; the
            // other fields set below are the values written to that row.
            objCategories.CategoryID = 1;
            objCategories.CategoryName = "Beverages";
            objCategories.Description = "Soft drinks, coffees, teas, beers, and ales";

            await objCategories.UpdateAsync();
        }

        /// <summary>
        /// Delete Single Record.
        /// </summary>
        private async void DeleteAsync()
        {
            await CategoriesBase.DeleteAsync(9);
        }

        /// <summary>
        /// Delete multiple Records.
        /// </summary>
        private async void DeleteMultipleAsync()
        {
            // The same ID appears twice, so the list passed on holds a duplicate; the space after
            // the comma is accepted because int.Parse allows surrounding white space.
            string ids = "9, 9";
            // Any part that is not a whole number makes int.Parse throw, and it throws before
            // anything is deleted.
            List<int> categoryIDList = ids.Split(",").Select(int.Parse).ToList(); ////http://stackoverflow.com/questions/5284142/convert-comma-separated-string-to-list
            await CategoriesBase.DeleteMultipleAsync(categoryIDList);
        }

        /// <summary>
        /// Get record count.
        /// </summary>
        private async void GetRecordCountAsync()
        {
            int totalRecordCount = await CategoriesBase.GetRecordCountAsync();
        }

        /// <summary>
        /// Get record count.
        /// </summary>
        private async void GetRecordCountDynamicWhereAsync()
        {
            // Null filters are passed as they are, so with both null this call is given no filter
            // values at all.
            int? categoryID = null;
            string categoryName = null;
            int totalRecordCount = await CategoriesBase.GetRecordCountDynamicWhereAsync(categoryID, categoryName);
        }

        /// <summary>
        /// This method is used by ASP.NET Gridview's Custom Pager Control.
        /// Select records and SKIP for StartingIndex with TAKE for PageSize.
        /// </summary>
        private async void SelectSkipAndTakeAsync()
        {
            // The start index is zero-based; a start of 0 with 10 rows gives the first page, and a
            // start of 20 would give the third.
            int startRetrievalFromRecordIndex = 0;
            int numberOfRecordsToRetrieve = 10;
            string sortBy = "CategoryID";
            // The page size comes first and the start index second, the reverse of the order the
            // locals are declared in, so swapping them changes which page is returned.
            List<Categories> objCategoriesCol = await CategoriesBase.SelectSkipAndTakeAsync(numberOfRecordsToRetrieve, startRetrievalFromRecordIndex, sortBy);
        }

        /// <summary>
        /// This method is used by ASP.NET Gridview's Custom Pager Control.
        /// Select records and SKIP for StartingIndex with TAKE for PageSize.
        /// </summary>
        private async void SelectSkipAndTakeDynamicWhereAsync()
        {
            int startRetrievalFromRecordIndex = 0;
            int numberOfRecordsToRetrieve = 10;
            string sortBy = "CategoryID";
            int? categoryID = null;
            string categoryName = null;
            // The filter values come first, then the page size, start index and sort expression,
            // in that order.
            List<Categories> objCategoriesCol = await CategoriesBase.SelectSkipAndTakeDynamicWhereAsync(
                categoryID, categoryName, 
                numberOfRecordsToRetrieve, startRetrievalFromRecordIndex, sortBy);
        }

        /// <summary>
        /// Select dynamic where conditions.
        /// </summary>
        private async void SelectAllDynamicWhereAsync()
        {
            int? categoryID = null;
            string categoryName = null;
            List<Categories> objCategoriesCol = await CategoriesBase.SelectAllDynamicWhereAsync(
                categoryID, categoryName);
        }

        /// <summary>
        /// A Method that selects records sorted by the specified SortExpression and having dynamically created WHERE clause 
        /// according to the parameter values supplied.
        /// </summary>
        private async void SelectAllDynamicWhereWithSortExpression()
        {
            int? categoryID = null;
            string categoryName = null;
            string sortBy = "CategoryID";
            List<Categories> objCategoriesCol = await CategoriesBase.SelectAllDynamicWhereAsync(
                categoryID, categoryName, sortBy);
        }
    }
}
