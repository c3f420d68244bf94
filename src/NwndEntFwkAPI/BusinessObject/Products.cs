using System;
using System.Threading.Tasks;
using NwndEntFwkAPI.BusinessObject.Base;

namespace NwndEntFwkAPI.BusinessObject
{
    /// <summary>
    /// A row of the Products table, with its supplier and category read when first asked for.
    /// </summary>
    public class Products : ProductsBase
    {
        public Products()
        {
            Suppliers = new Lazy<Task<Suppliers>>(() => SuppliersBase.SelectByPrimaryKeyAsync(SupplierID.Value));
            Categories = new Lazy<Task<Categories>>(() => CategoriesBase.SelectByPrimaryKeyAsync(CategoryID.Value));
        }

        public Lazy<Task<Suppliers>> Suppliers { get; }
        public Lazy<Task<Categories>> Categories { get; }
    }
}
