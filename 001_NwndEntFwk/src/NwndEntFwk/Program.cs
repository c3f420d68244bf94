using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NwndEntFwkAPI;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews();

var app = builder.Build();

// The business objects are static, so they take the connection string here.
NorthwindContext.ConnectionString = app.Configuration.GetConnectionString("Northwind");
NorthwindContext.CreateDatabase();

app.UseStaticFiles();
app.UseRouting();
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");

app.Run();
