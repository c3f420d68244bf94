using NwndEntFwkAPI.BusinessObject.Base;

namespace NwndEntFwkAPI.BusinessObject
{
    /// <summary>
    /// A row of the Categories table.
    /// </summary>
    public class Categories : CategoriesBase
    {
    }
}
