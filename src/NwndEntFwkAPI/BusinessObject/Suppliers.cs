using NwndEntFwkAPI.BusinessObject.Base;

namespace NwndEntFwkAPI.BusinessObject
{
    /// <summary>
    /// A row of the Suppliers table.
    /// </summary>
    public class Suppliers : SuppliersBase
    {
    }
}
