using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NwndEntFwkAPI.BusinessObject.Base
{
    /// <summary>
    /// Base class for Suppliers: the columns and the calls on the Suppliers table.
    /// </summary>
    public class SuppliersBase
    {
        public int SupplierID { get; set; }
        public string CompanyName { get; set; }

        public static Task<Suppliers> SelectByPrimaryKeyAsync(int supplierID)
        {
            return NorthwindContext.FindAsync<Suppliers>(supplierID);
        }

        public static Task<List<Suppliers>> SelectSuppliersDropDownListDataAsync()
        {
            return NorthwindContext.SelectAsync<Suppliers>(q => q.Select(s => new Suppliers { SupplierID = s.SupplierID, CompanyName = s.CompanyName }), "CompanyName");
        }
    }
}
