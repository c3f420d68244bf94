using System.IO;
using NwndEntFwkAPI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NwndEntFwk.Tests
{
    /// <summary>
    /// Points the static business objects at a new seeded SQLite file.
    /// </summary>
    public static class Database
    {
        public static void Fresh()
        {
            NorthwindContext.ConnectionString = "Data Source=" + Path.GetTempFileName();
            NorthwindContext.CreateDatabase();
        }
    }
}
