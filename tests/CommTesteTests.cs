using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Stubs.Api;
using Xunit;

namespace Tests
{
    /// <summary>
    /// CommTestePGWin run as the program runs (its entry point), against the API stand-in.
    /// </summary>
    [Collection("Console")]
    public class CommTesteTests
    {
        public CommTesteTests()
        {
            // APIHelper reads the setting once, the first time the program touches it.
            Environment.SetEnvironmentVariable("COMMTESTE_API_URL", ApiStandIn.Start() + "/");
        }

        private static JsonArray Entradas(int porta) => new JsonArray(new JsonObject
        {
            ["id"] = 1, ["hostname"] = "127.0.0.1", ["port"] = porta, ["isProd"] = false,
            ["fonte"] = new JsonObject { ["valor"] = 1, ["nome"] = "GartaFen" },
            ["ambiente"] = new JsonObject { ["valor"] = 1, ["nome"] = "Producao" }
        });

        private static async Task<(int, string)> RodaPrograma(JsonArray ips)
        {
            lock (ApiStandIn.Estado) ApiStandIn.Estado.Ips = ips;
            var (saidaAntes, erroAntes, entradaAntes) = (Console.Out, Console.Error, Console.In);
            var saida = new StringWriter();
            Console.SetOut(saida);
            Console.SetError(saida);
            // An empty reader gives the program nothing to read, so it cannot block waiting for
            // input.
            Console.SetIn(new StringReader(""));
            try
            {
                MethodInfo main = typeof(CommTestePGWin.Entities.EnvironmentIP).Assembly.EntryPoint;
                // Main is found through reflection on the program's assembly, and its return value
                // is the exit code the tests assert.
                int retorno = await Task.Run(() => (int)main.Invoke(null, new object[] { new string[0] }));
                return (retorno, saida.ToString());
            }
            // Console.ReadKey (after "no IPs") cannot read a redirected stdin; the program would return -1.
            catch (TargetInvocationException e) when (e.InnerException is InvalidOperationException)
            {
                return (-1, saida.ToString());
            }
            finally
            {
                // Restored in finally, so later tests in the collection write to the real console
                // even when Main throws.
                Console.SetOut(saidaAntes);
                Console.SetError(erroAntes);
                Console.SetIn(entradaAntes);
            }
        }

        [Fact]
        public async Task ListeningPortIsOkAndExitsZero()
        {
            // Every address the name resolves to is tried, so each one listens on the same port.
            var enderecos = Dns.GetHostEntry("127.0.0.1").AddressList.Distinct().ToList();
            // The first listener binds port 0 to get a free port from the system. The listeners
            // for the remaining addresses then reuse that port number.
            var ouvintes = enderecos.Select(e => new TcpListener(e, 0)).Take(1).ToList();
            ouvintes[0].Start();
            int porta = ((IPEndPoint)ouvintes[0].LocalEndpoint).Port;
            foreach (var e in enderecos.Skip(1)) { var o = new TcpListener(e, porta); o.Start(); ouvintes.Add(o); }
            try
            {
                var (retorno, saida) = await RodaPrograma(Entradas(porta));
                Assert.Contains($"Porta [{porta}] - [ok]", saida);
                Assert.Equal(0, retorno);
            }
            finally { ouvintes.ForEach(o => o.Stop()); }
        }

        [Fact]
        public async Task ClosedPortPrintsErrorAndExitsMinusOne()
        {
            // Binding port 0 and then stopping leaves a port number that was free a moment ago and
            // now has no listener, so the connect attempt is refused.
            var ouvinte = new TcpListener(IPAddress.Loopback, 0);
            ouvinte.Start();
            int porta = ((IPEndPoint)ouvinte.LocalEndpoint).Port;
            ouvinte.Stop();

            var (retorno, saida) = await RodaPrograma(Entradas(porta));
            Assert.Contains($"Error - Falha na conexão com  o 127.0.0.1. Porta [{porta}]", saida);
            Assert.Equal(-1, retorno);
        }

        [Fact]
        public async Task UnresolvableHostPrintsErrorAndExitsMinusOne()
        {
            var ips = Entradas(1);
            // The .invalid top-level name is reserved and never resolves, so the program's name
            // lookup fails.
            ips[0]["hostname"] = "host.invalid";

            var (retorno, saida) = await RodaPrograma(ips);
            Assert.Contains("Error - Falha na resolução do host.invalid. Porta [1]", saida);
            Assert.Equal(-1, retorno);
        }

        [Fact]
        public async Task ServerErrorMessageIsPrinted()
        {
            var (_, saida) = await RodaPrograma(null);
            Assert.Contains("Resposta do servidor: Nenhuma lista de IPs carregada.", saida);
        }
    }
}
