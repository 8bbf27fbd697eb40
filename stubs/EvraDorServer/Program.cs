// Stands in for the distributor's XML sync server (a replacement for tests and local runs); start it with
//   dotnet run --project stubs/EvraDorServer -- --urls http://127.0.0.1:5080 --data <folder>
// (or set EVRADOR_STUB_DATA=<folder>); the folder holds one <table>.xml per table, see TableStore.cs.
using EvraDorServer;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

var dataFolder = builder.Configuration["data"] ?? Environment.GetEnvironmentVariable("EVRADOR_STUB_DATA");
if (string.IsNullOrWhiteSpace(dataFolder) || !Directory.Exists(dataFolder))
{
    Console.Error.WriteLine($"EvraDorServer: give an existing data folder with --data <folder> or EVRADOR_STUB_DATA (got '{dataFolder}').");
    return 2;
}

builder.Services.AddSingleton(new TableStore(Path.GetFullPath(dataFolder)));
builder.Services.AddSignalR();

var app = builder.Build();
app.MapXmlPogSync();
app.MapHub<ClientHub>("/hub"); // plain stand-in for the distributor's SignalR hub (activation always refused), ClientHub.cs
app.Run();
return 0;
