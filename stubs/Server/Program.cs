// Back-end replacement for the park's server: starts ServerApp on the address given with --urls (default http://127.0.0.1:5080).
using Microsoft.Extensions.Hosting;

var url = "http://127.0.0.1:5080";
for (var i = 0; i < args.Length; i++)
{
    if (args[i] == "--urls" && i + 1 < args.Length) url = args[i + 1];
    else if (args[i].StartsWith("--urls=")) url = args[i].Substring(7);
}
BrisaZo.Server.ServerApp.Start(url).WaitForShutdown();
