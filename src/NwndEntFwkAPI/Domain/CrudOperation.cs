namespace NwndEntFwkAPI.Domain
{
    /// <summary>
    /// What a form does with its product.
    /// </summary>
    public enum CrudOperation
    {
        Add,
        Update
    }
}
