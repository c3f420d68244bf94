namespace BusinessLogicLayer
{
    using System.Collections.Generic;
    using System.Linq;

    using NwndEntFwkAPI.BusinessObject.Base;
    using NwndEntFwkAPI.BusinessObject;

    /// <summary>
    /// Business Logic Access of ProductsBase class.
    /// </summary>
    public sealed class ProductsExample
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="ProductsExample"/> class from being created.
        /// </summary>
        /// <remarks>We don't want instance creation. When we don't want instance creation then use static class or make constructor as private.</remarks>
        private ProductsExample()
        {
        }

        /// <summary>
        /// Select all records.
        /// </summary>
        private async void SelectAllAsync()
        {
            // The sort and the reverse act on the returned list in place, so the products come out
            // in descending ProductName order.
            List<Products> objProductsCol = await ProductsBase.SelectAllAsync();
            objProductsCol.Sort(ProductsBase.ByProductName);
            objProductsCol.Reverse();
            
            // Most product fields are nullable, so code reading them must allow for a missing
            // supplier, category, price or stock figure.
            foreach (Products objProducts in objProductsCol)
            {
                int productID = objProducts.ProductID;
                string productName = objProducts.ProductName;
                int? supplierID = objProducts.SupplierID;
                int? categoryID = objProducts.CategoryID;
                string quantityPerUnit = objProducts.QuantityPerUnit;
                decimal? unitPrice = objProducts.UnitPrice;
                short? unitsInStock = objProducts.UnitsInStock;
                short? unitsOnOrder = objProducts.UnitsOnOrder;
                short? reorderLevel = objProducts.ReorderLevel;
                bool discontinued = objProducts.Discontinued;

                // The cast of supplierID to int below is valid only because this check has already
                // ruled out null; without it a null SupplierID would throw.
                if (objProducts.SupplierID != null)
                {
                    // This is one extra awaited lookup for every product that has a supplier, so a
                    // list of n products can cost up to 2n further calls.
                    Suppliers objSuppliersRelatedToSupplierID = await SuppliersBase.SelectByPrimaryKeyAsync((int)supplierID); ////Read the detail by related ParentTableName_SelectByPrimaryKey(FK_ChildTableName_ParentTableName) Method. ie SuppliersBase.SelectByPrimaryKey(FK_Products_Suppliers).
                }
                // CategoryID is checked separately because a product can have a supplier and no
                // category, or the other way round.
                if (objProducts.CategoryID != null)
                {
                    Categories objCategoriesRelatedToCategoryID = await CategoriesBase.SelectByPrimaryKeyAsync((int)categoryID); ////Read the detail by related ParentTableName_SelectByPrimaryKey(FK_ChildTableName_ParentTableName) Method. ie CategoriesBase.SelectByPrimaryKey(FK_Products_Categories).
                }
            }
        }

        /// <summary>
        /// Select all records sorted with SortExpression.
        /// </summary>
        private async void SelectAllWithSortExpression()
        {
            string sortBy = "ProductID";
            List<Products> objProductsCol = await ProductsBase.SelectAllAsync(sortBy);
        }

        /// <summary>
        /// Select single record by primary key ie. ProductID.
        /// </summary>
        private async void SelectByPrimaryKeyAsync()
        {
            int productIDSample = 1;
            // A ProductID with no matching row gives null, so every read of the product is kept
            // inside the check below.
            Products objProducts = await ProductsBase.SelectByPrimaryKeyAsync(productIDSample);
            if (objProducts != null)
            {
                int productID = objProducts.ProductID;
                string productName = objProducts.ProductName;
                int? supplierID = objProducts.SupplierID;
                int? categoryID = objProducts.CategoryID;
                string quantityPerUnit = objProducts.QuantityPerUnit;
                decimal? unitPrice = objProducts.UnitPrice;
                short? unitsInStock = objProducts.UnitsInStock;
                short? unitsOnOrder = objProducts.UnitsOnOrder;
                short? reorderLevel = objProducts.ReorderLevel;
                bool discontinued = objProducts.Discontinued;

                // As in the list method, each nullable foreign key is checked before its cast, and
                // only then is the related row looked up.
                if (objProducts.SupplierID != null)
                {
                    Suppliers objSuppliersRelatedToSupplierID = await SuppliersBase.SelectByPrimaryKeyAsync((int)supplierID); ////Read the detail by related ParentTableName_SelectByPrimaryKey(FK_ChildTableName_ParentTableName) Method. ie SuppliersBase.SelectByPrimaryKey(FK_Products_Suppliers).
                }
                if (objProducts.CategoryID != null)
                {
                    Categories objCategoriesRelatedToCategoryID = await CategoriesBase.SelectByPrimaryKeyAsync((int)categoryID); ////Read the detail by related ParentTableName_SelectByPrimaryKey(FK_ChildTableName_ParentTableName) Method. ie CategoriesBase.SelectByPrimaryKey(FK_Products_Categories).
                }
            }
        }

        /// <summary>
        /// Select for ASP.NET MVC Controls DropDownList's Value field-ProductIDName.
        /// </summary>
        private async void SelectProductsDropDownListDataAsync()
        {
            List<Products> objProductsCol = await ProductsBase.SelectProductsDropDownListDataAsync();
        }

        /// <summary>
        /// Insert record and get newly ProductID as primary key.
        /// </summary>
        private async void Insert()
        {
            Products objProducts = new Products();

            objProducts.ProductName = "Chai";
            // SupplierID and CategoryID are set to existing keys here; whether an unknown key is
            // rejected depends on ProductsBase, which this code does not show.
            objProducts.SupplierID = 1;
            objProducts.CategoryID = 1;
            objProducts.QuantityPerUnit = "10 boxes x 20 bags";
            // Parsing "18.0000" gives 18.0000m, and the decimal keeps its four places of scale;
            // the parse uses the invariant culture, so the dot is the decimal mark in any culture.
            objProducts.UnitPrice = System.Convert.ToDecimal("18.0000", System.Globalization.CultureInfo.InvariantCulture);
            // These stock figures are short? properties, so each value must lie between -32768 and
            // 32767.
            objProducts.UnitsInStock = 39;
            objProducts.UnitsOnOrder = 0;
            objProducts.ReorderLevel = 10;
            objProducts.Discontinued = false;
            // The value InsertAsync returns is the new ProductID; ProductID is never set before
            // the insert.
            int newlyCreatedPrimaryKey = await objProducts.InsertAsync(); ////ProductID = newlyCreatedPrimaryKey
        }

        /// <summary>
        /// Update Record.
        /// </summary>
        private async void UpdateAsync()
        {
            Products objProducts = new Products();

            // The update matches the row by ProductID, and the other fields set below are the
            // values written to that row.
            objProducts.ProductID = 1;
            objProducts.ProductName = "Chai";
            objProducts.SupplierID = 1;
            objProducts.CategoryID = 1;
            objProducts.QuantityPerUnit = "10 boxes x 20 bags";
            objProducts.UnitPrice = System.Convert.ToDecimal("18.0000", System.Globalization.CultureInfo.InvariantCulture);
            objProducts.UnitsInStock = 39;
            objProducts.UnitsOnOrder = 0;
            objProducts.ReorderLevel = 10;
            objProducts.Discontinued = false;

            await objProducts.UpdateAsync();
        }

        /// <summary>
        /// Delete Single Record.
        /// </summary>
        private async void DeleteAsync()
        {
            await ProductsBase.DeleteAsync(84);
        }

        /// <summary>
        /// Delete multiple Records.
        /// </summary>
        private async void DeleteMultipleAsync()
        {
            // The same ID is listed twice, so the list passed on has a duplicate, and int.Parse
            // accepts " 84" with its leading space.
            string ids = "84, 84";
            List<int> productIDList = ids.Split(",").Select(int.Parse).ToList(); ////http://stackoverflow.com/questions/5284142/convert-comma-separated-string-to-list
            await ProductsBase.DeleteMultipleAsync(productIDList);
        }

        /// <summary>
        /// Get record count.
        /// </summary>
        private async void GetRecordCountAsync()
        {
            int totalRecordCount = await ProductsBase.GetRecordCountAsync();
        }

        /// <summary>
        /// Get record count using RelatedData Child :Products_SupplierID_GetRecordCount, from Suppliers.
        /// </summary>
        private async void GetRecordCountBySupplierIDAsync()
        {
            // The argument 1 is the SupplierID whose products are counted.
            int totalRecordCount = await ProductsBase.GetRecordCountBySupplierIDAsync(1);
        }

        /// <summary>
        /// Get record count using RelatedData Child :Products_CategoryID_GetRecordCount, from Categories.
        /// </summary>
        private async void GetRecordCountByCategoryIDAsync()
        {
            int totalRecordCount = await ProductsBase.GetRecordCountByCategoryIDAsync(1);
        }

        /// <summary>
        /// Get record count.
        /// </summary>
        private async void GetRecordCountDynamicWhereAsync()
        {
            int? productID = null;
            string productName = null;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = null;
            decimal? unitPrice = null;
            short? unitsInStock = null;
            short? unitsOnOrder = null;
            short? reorderLevel = null;
            bool? discontinued = null;
            // The ten filter arguments must follow the order of the method's parameters; every one
            // is null here, so no filter value is given.
            int totalRecordCount = await ProductsBase.GetRecordCountDynamicWhereAsync(
                productID, productName,
                supplierID,
                categoryID,
                quantityPerUnit,
                unitPrice,
                unitsInStock,
                unitsOnOrder,
                reorderLevel,
                discontinued);
        }

        /// <summary>
        /// This method is used by ASP.NET Gridview's Custom Pager Control.
        /// Select records and SKIP for StartingIndex with TAKE for PageSize.
        /// </summary>
        private async void SelectSkipAndTakeAsync()
        {
            int startRetrievalFromRecordIndex = 0;
            int numberOfRecordsToRetrieve = 10;
            string sortBy = "ProductID";
            List<Products> objProductsCol = await ProductsBase.SelectSkipAndTakeAsync(numberOfRecordsToRetrieve, startRetrievalFromRecordIndex, sortBy);
        }

        /// <summary>
        /// This method is used by ASP.NET Gridview's Custom Pager Control and Child GridView with paging and ParentTableName_ChildTableName_Select method.
        /// Select records and SKIP for StartingIndex with TAKE for PageSize.
        /// </summary>
        private async void SelectSkipAndTakeBySupplierIDAsync()
        {
            // In the BySupplierID and ByCategoryID variants the parent key is the last argument,
            // after the sort expression.
            int numberOfRecordsToRetrieve = 10;
            int startRetrievalFromRecordIndex = 0;
            string sortBy = "ProductID";
            // The last argument, 1, is the SupplierID, so only that supplier's products are paged.
            List<Products> objProductsCol = await ProductsBase.SelectSkipAndTakeBySupplierIDAsync(numberOfRecordsToRetrieve, startRetrievalFromRecordIndex, sortBy, 1);
        }

        /// <summary>
        /// This method is used by ASP.NET Gridview's Custom Pager Control and Child GridView with paging and ParentTableName_ChildTableName_Select method.
        /// Select records and SKIP for StartingIndex with TAKE for PageSize.
        /// </summary>
        private async void SelectSkipAndTakeByCategoryIDAsync()
        {
            int numberOfRecordsToRetrieve = 10;
            int startRetrievalFromRecordIndex = 0;
            string sortBy = "ProductID";
            // The last argument, 1, is the CategoryID, so only that category's products are paged.
            List<Products> objProductsCol = await ProductsBase.SelectSkipAndTakeByCategoryIDAsync(numberOfRecordsToRetrieve, startRetrievalFromRecordIndex, sortBy, 1);
        }

        /// <summary>
        /// This method is used by ASP.NET Gridview's Custom Pager Control.
        /// Select records and SKIP for StartingIndex with TAKE for PageSize.
        /// </summary>
        private async void SelectSkipAndTakeDynamicWhereAsync()
        {
            int startRetrievalFromRecordIndex = 0;
            int numberOfRecordsToRetrieve = 10;
            string sortBy = "ProductID";
            int? productID = null;
            string productName = null;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = null;
            decimal? unitPrice = null;
            short? unitsInStock = null;
            short? unitsOnOrder = null;
            short? reorderLevel = null;
            bool? discontinued = null;
            // The filters come first in column order, then the page size, start index and sort
            // expression.
            List<Products> objProductsCol = await ProductsBase.SelectSkipAndTakeDynamicWhereAsync(
                productID, productName, 
                supplierID, 
                categoryID, 
                quantityPerUnit, 
                unitPrice, 
                unitsInStock, 
                unitsOnOrder, 
                reorderLevel, 
                discontinued, 
                numberOfRecordsToRetrieve, startRetrievalFromRecordIndex, sortBy);
        }

        /// <summary>
        /// Select dynamic where conditions.
        /// </summary>
        private async void SelectAllDynamicWhereAsync()
        {
            int? productID = null;
            string productName = null;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = null;
            decimal? unitPrice = null;
            short? unitsInStock = null;
            short? unitsOnOrder = null;
            short? reorderLevel = null;
            bool? discontinued = null;
            List<Products> objProductsCol = await ProductsBase.SelectAllDynamicWhereAsync(
                productID, productName, 
                supplierID, 
                categoryID, 
                quantityPerUnit, 
                unitPrice, 
                unitsInStock, 
                unitsOnOrder, 
                reorderLevel, 
                discontinued);
        }

        /// <summary>
        /// A Method that selects records sorted by the specified SortExpression and having dynamically created WHERE clause 
        /// according to the parameter values supplied.
        /// </summary>
        private async void SelectAllDynamicWhereWithSortExpression()
        {
            int? productID = null;
            string productName = null;
            int? supplierID = null;
            int? categoryID = null;
            string quantityPerUnit = null;
            decimal? unitPrice = null;
            short? unitsInStock = null;
            short? unitsOnOrder = null;
            short? reorderLevel = null;
            bool? discontinued = null;
            string sortBy = "ProductID";
            // This is the same method as the one above, called with sortBy as an extra last
            // argument.
            List<Products> objProductsCol = await ProductsBase.SelectAllDynamicWhereAsync(
                productID, productName, 
                supplierID, 
                categoryID, 
                quantityPerUnit, 
                unitPrice, 
                unitsInStock, 
                unitsOnOrder, 
                reorderLevel, 
                discontinued,
                sortBy);
        }
    }
}
