// Stand-in for the remote API the programs call (not the real service): one ASP.NET Core app on
// 127.0.0.1 that keeps its state in memory while it runs.
//   CommTeste/GetIPs  host/port entries for 011_CommTestePGWin, read from the JSON file named by --ips
//                     (an array of {id, hostname, port, fonte{valor, nome}, isProd, ambiente{valor, nome}})
// Start: dotnet run --project stubs/Api -- --urls http://127.0.0.1:5080 --ips entradas.json
// Tests start it in-process with ApiStandIn.Start() (returns the base URL) and seed/read ApiStandIn.Estado.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Stubs.Api
{
    /// <summary>
    /// What the stand-in holds; every route reads and changes it under lock(Estado).
    /// </summary>
    public class Estado
    {
        /// <summary>Entries served by CommTeste/GetIPs; null answers 404 with a message.</summary>
        public JsonArray Ips;
    }

    public static class ApiStandIn
    {
        private static WebApplication _app;
        private static string _url;

        public static Estado Estado { get; } = new Estado();

        public static void Main(string[] args)
        {
            Console.WriteLine("API stand-in em " + Start(args));
            _app.WaitForShutdown();
        }

        /// <summary>
        /// Starts the stand-in once per process (later calls return the same URL). Arguments as on the
        /// command line; without --urls it listens on a free port of 127.0.0.1.
        /// </summary>
        public static string Start(params string[] args)
        {
            lock (Estado)
            {
                if (_url != null) return _url;
                var builder = WebApplication.CreateBuilder(args);
                builder.Logging.ClearProviders();
                builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:0");
                string ips = builder.Configuration["ips"];
                if (!string.IsNullOrEmpty(ips)) Estado.Ips = JsonNode.Parse(File.ReadAllText(ips)).AsArray();

                _app = builder.Build();
                Rotas(_app);
                _app.StartAsync().GetAwaiter().GetResult();
                _url = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
                return _url;
            }
        }

        // Serialized at once, under the caller's lock, so later changes of the state do not race the reply.
        private static IResult Json(int status, object corpo) => Results.Text(JsonSerializer.Serialize(corpo, JsonSerializerOptions.Web), "application/json", null, status);

        private static IResult Erro(int status, string message) => Json(status, new { message });

        private static void Rotas(WebApplication app)
        {
            app.MapGet("/CommTeste/GetIPs", () =>
            {
                lock (Estado)
                {
                    if (Estado.Ips == null) return Erro(404, "Nenhuma lista de IPs carregada.");
                    return Json(200, new { data = "ok", ipList = Estado.Ips });
                }
            });
        }
    }
}
