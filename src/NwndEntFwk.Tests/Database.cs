using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using NwndEntFwkAPI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NwndEntFwk.Tests
{
    /// <summary>
    /// Points the static business objects at a new seeded SQLite file, and starts the application once.
    /// </summary>
    public static class Database
    {
        private static readonly WebApplicationFactory<Program> Application = new WebApplicationFactory<Program>()
            .WithWebHostBuilder(builder => builder.UseSetting("ConnectionStrings:Northwind", "Data Source=" + Path.GetTempFileName()));

        public static void Fresh()
        {
            NorthwindContext.ConnectionString = "Data Source=" + Path.GetTempFileName();
            NorthwindContext.CreateDatabase();
        }

        /// <summary>
        /// A client of the running application, over a fresh database; it does not follow redirects.
        /// </summary>
        public static HttpClient Client()
        {
            var client = Application.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            Fresh();
            return client;
        }

        public static async Task<JsonElement> GetJsonAsync(this HttpClient client, string url)
        {
            return JsonDocument.Parse(await client.GetStringAsync(url)).RootElement;
        }
    }
}
