// Stand-in for the MikroTik routers: serves every router of routers.json until stopped (Ctrl+C).
using RouterOs;

string dataFile = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "routers.json");
using RouterOsServer server = RouterOsServer.Start(dataFile);
foreach (SimulatedRouter router in server.Routers)
{
    string ports = router.ApiPorts.Count > 0 ? string.Join(", ", router.ApiPorts) : "API disabled";
    Console.WriteLine($"{router.Name} on {router.Address}: {ports}");
}
Console.WriteLine("Serving the routers; Ctrl+C stops.");
await Task.Delay(Timeout.Infinite);
