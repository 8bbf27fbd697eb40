// Stands in for the distributor's XML sync server (a replacement) and its SignalR hub (a plain stand-in,
// activation always refused), for tests and local runs; start it with
//   dotnet run --project stubs/EvraDorServer -- --urls http://127.0.0.1:5080 --data <folder>
// (or set EVRADOR_STUB_DATA=<folder>); the folder (made if missing) holds one <table>.xml per table (TableStore.cs),
// files/<DATAID> for the hub's downloads and update/<file> for the update bar (XmlPogSync.cs).
using EvraDorServer;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

var dataFolder = builder.Configuration["data"] ?? Environment.GetEnvironmentVariable("EVRADOR_STUB_DATA");
if (string.IsNullOrWhiteSpace(dataFolder))
{
    Console.Error.WriteLine("EvraDorServer: give a data folder with --data <folder> or EVRADOR_STUB_DATA.");
    return 2;
}
dataFolder = Directory.CreateDirectory(dataFolder).FullName;

builder.Services.AddSingleton(new TableStore(dataFolder));
builder.Services.AddSignalR();

var app = builder.Build();
app.MapXmlPogSync();
app.MapHub<ClientHub>("/hub"); // plain stand-in for the distributor's SignalR hub (activation always refused), ClientHub.cs
app.Run();
return 0;
