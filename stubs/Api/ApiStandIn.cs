// Stand-in for the remote API the programs call (not the real service): one ASP.NET Core app on
// 127.0.0.1 that keeps its state in memory (ApiStandIn.Estado) while it runs. Written from the callers:
// CommTestePGWin (CommTeste/GetIPs) and the calls of SDKGartaFen (routes below, key in ?key=).
//   - installation is a sign-in: only an installation id (and password) it was started with is accepted
//     (--instalacao/--senha or STUB_API_INSTALACAO/STUB_API_SENHA); it answers with a new key and the
//     terminal; any other call with a key it never gave answers 401
//   - external payments, print intents and published app versions are seeded (tests, or --versao);
//     files under --arquivos are served at /arquivos/{nome}; a finalized payment keeps the result it
//     is sent as respostaAdquirente, with its AUTLOCREF as trnNsu and AUTHSYST as adquirente
// Start: dotnet run --project stubs/Api -- --urls http://127.0.0.1:5080 --ips entradas.json
//        [--instalacao ID --senha S] [--arquivos DIR [--versao 2.0.0 --aplicativo Setup.exe]]
// Tests start it in-process with ApiStandIn.Start(args) (once per process; returns the base URL; later
// calls only add their installation) and seed/read ApiStandIn.Estado under lock(ApiStandIn.Estado).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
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
    /// What the stand-in holds; objects keep the JSON keys the SDK reads.
    /// </summary>
    public class Estado
    {
        /// <summary>Entries served by CommTeste/GetIPs; null answers 404 with a message.</summary>
        public JsonArray Ips;
        /// <summary>Installation id → password accepted by the installation calls.</summary>
        public Dictionary<string, string> Instalacoes = new Dictionary<string, string>();
        /// <summary>Key given at installation → terminal físico.</summary>
        public Dictionary<string, JsonObject> Chaves = new Dictionary<string, JsonObject>();
        public List<JsonObject> TerminaisFisicos = new List<JsonObject>();
        /// <summary>Sales terminals (terminal/filtros), one made per terminal físico installed.</summary>
        public List<JsonObject> Terminais = new List<JsonObject>();
        /// <summary>Users, each with "controleUsuariosId".</summary>
        public List<JsonObject> Usuarios = new List<JsonObject>();
        public List<JsonObject> PagamentosExternos = new List<JsonObject>();
        public List<JsonObject> IntencoesImpressao = new List<JsonObject>();
        /// <summary>Terminal físico id → tag → total received.</summary>
        public Dictionary<int, Dictionary<string, long>> Estatisticas = new Dictionary<int, Dictionary<string, long>>();
        /// <summary>Published app versions {id, versao, descricao, arquivo, atualizacaoObrigatoria, permiteAgendamento}.</summary>
        public List<JsonObject> Versoes = new List<JsonObject>();
        /// <summary>Published PGWebLib {versao, arquivo}, or null.</summary>
        public JsonObject PGWebLib;
        /// <summary>Files served at /arquivos/{nome}.</summary>
        public Dictionary<string, byte[]> Arquivos = new Dictionary<string, byte[]>();
        /// <summary>Log files uploaded to api/file/{terminalFisicoId}.</summary>
        public Dictionary<int, List<byte[]>> Logs = new Dictionary<int, List<byte[]>>();
        public int UltimoId;

        public int NovoId() => ++UltimoId;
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
        /// Starts the stand-in once per process and returns its base URL (no trailing "/"); every call
        /// adds the installation its arguments name. Without --urls it listens on a free port of 127.0.0.1.
        /// </summary>
        public static string Start(params string[] args)
        {
            var config = new ConfigurationBuilder().AddEnvironmentVariables("STUB_API_").AddCommandLine(args).Build();
            lock (Estado)
            {
                if (!string.IsNullOrEmpty(config["instalacao"])) Estado.Instalacoes[config["instalacao"]] = config["senha"] ?? string.Empty;
                if (_url != null) return _url;

                if (!string.IsNullOrEmpty(config["ips"])) Estado.Ips = JsonNode.Parse(File.ReadAllText(config["ips"])).AsArray();
                if (!string.IsNullOrEmpty(config["arquivos"]))
                {
                    foreach (string arquivo in Directory.GetFiles(config["arquivos"])) Estado.Arquivos[Path.GetFileName(arquivo)] = File.ReadAllBytes(arquivo);
                }
                if (!string.IsNullOrEmpty(config["versao"]))
                {
                    Estado.Versoes.Add(new JsonObject { ["id"] = Estado.NovoId(), ["versao"] = config["versao"], ["descricao"] = config["descricao"], ["arquivo"] = config["aplicativo"] });
                }

                var builder = WebApplication.CreateBuilder();
                builder.Logging.ClearProviders();
                builder.WebHost.UseUrls(config["urls"] ?? "http://127.0.0.1:0");
                _app = builder.Build();
                Rotas(_app);
                _app.StartAsync().GetAwaiter().GetResult();
                _url = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
                return _url;
            }
        }

        // Serialized at once, under the lock, so later changes of the state do not race the reply.
        private static IResult Json(int status, object corpo) => Results.Text(JsonSerializer.Serialize(corpo, JsonSerializerOptions.Web), "application/json", null, status);

        private static IResult Ok(object corpo) => Json(200, corpo);

        private static IResult Erro(int status, string message) => Json(status, new { message });

        private static async Task<JsonObject> Corpo(HttpRequest request)
        {
            string texto = await new StreamReader(request.Body).ReadToEndAsync();
            return string.IsNullOrWhiteSpace(texto) ? new JsonObject() : JsonNode.Parse(texto).AsObject();
        }

        private static int Int(JsonNode valor) => valor == null ? 0 : int.Parse(valor.ToString());

        private static bool Igual(JsonNode valor, string filtro) => filtro == null || valor?.ToString() == filtro;

        // Names of external-payment statuses and origins (BO enums) the terminal sends in place of their ids.
        private static readonly Dictionary<string, string> Codigos = new Dictionary<string, string>
        {
            ["Pendente"] = "5", ["EmOperacao"] = "10", ["Finalizado"] = "15",
            ["NaoDefinida"] = "1", ["TEF"] = "5", ["TEFWeb"] = "10", ["Gateway"] = "15", ["POSPg"] = "20"
        };

        /// <summary>A value of the payment library's result the terminal sends ("&lt;New Info KEY = value" lines), or null.</summary>
        private static string Info(string resultado, string chave) => resultado?.Split('\n').Select(l => l.Trim())
            .Where(l => l.StartsWith("<New Info ")).Select(l => l.Substring(10).Split('=', 2))
            .FirstOrDefault(p => p.Length == 2 && p[0].Trim() == chave)?[1].Trim();

        /// <summary>A filter that lists several values ("Pendente, EmOperacao"), by name or id.</summary>
        private static bool Entre(JsonNode valor, string filtro) => filtro == null
            || filtro.Split(',', StringSplitOptions.TrimEntries).Any(f => Igual(valor, Codigos.GetValueOrDefault(f, f)));

        /// <summary>
        /// Runs a call made with a key: 401 for a key the stand-in never gave, else the call under the lock.
        /// </summary>
        private static async Task<IResult> ComChave(HttpRequest request, Func<JsonObject, JsonObject, IResult> chamada)
        {
            JsonObject corpo = await Corpo(request);
            lock (Estado)
            {
                if (!Estado.Chaves.TryGetValue(request.Query["key"].ToString(), out JsonObject terminalFisico)) return Erro(401, "Chave de acesso inválida.");
                return chamada(terminalFisico, corpo);
            }
        }

        private static string Url(HttpRequest request, JsonNode arquivo) => arquivo == null ? null : $"{request.Scheme}://{request.Host}/arquivos/{arquivo}";

        private static JsonObject Aplicativo(HttpRequest request, JsonObject versao, bool novaVersao) => new JsonObject
        {
            ["id"] = Int(versao["id"]), ["versao"] = versao["versao"]?.ToString(), ["descricao"] = versao["descricao"]?.ToString(),
            ["path"] = Url(request, versao["arquivo"]), ["atualizacaoObrigatoria"] = versao["atualizacaoObrigatoria"]?.GetValue<bool>() ?? false,
            ["permiteAgendamento"] = versao["permiteAgendamento"]?.GetValue<bool>() ?? false, ["novaVersao"] = novaVersao
        };

        private static Version Versao(JsonNode versao) => Version.TryParse(versao?.ToString(), out Version v) ? v : new Version();

        /// <summary>
        /// The terminal físico signed in by the installation id (created on its first installation) and a new key.
        /// </summary>
        private static IResult Instala(string instalacaoId, int tipo, JsonObject corpo, string versao)
        {
            JsonObject terminalFisico = Estado.TerminaisFisicos.FirstOrDefault(t => t["instalacaoId"]?.ToString() == instalacaoId);
            if (terminalFisico == null)
            {
                int id = Estado.NovoId();
                string cpfCnpj = corpo["cpfCnpj"]?.ToString();
                var pessoa = new JsonObject { ["id"] = Estado.NovoId(), ["cpfCnpj"] = cpfCnpj, ["pessoaJuridica"] = cpfCnpj?.Length > 11, ["pessoaStatus"] = new JsonObject { ["id"] = 2, ["nome"] = "Ativo Vendedor" } };
                terminalFisico = new JsonObject
                {
                    ["id"] = id, ["tipo"] = tipo, ["instalacaoId"] = instalacaoId, ["nome"] = "Terminal " + id, ["pontoCaptura"] = corpo["pdc"]?.ToString(), ["ambientePGW"] = "TESTE",
                    ["usaPinPad"] = false, ["HabilitaAcataDesfazimento"] = false, ["HabilitaTecladoVirtual"] = false, ["status"] = 10, ["pessoa"] = pessoa,
                    ["ControleUsuarios"] = new JsonObject { ["id"] = Estado.NovoId(), ["habControleUsuarios"] = false }
                };
                Estado.TerminaisFisicos.Add(terminalFisico);
                Estado.Terminais.Add(new JsonObject { ["id"] = Estado.NovoId(), ["nome"] = "Terminal " + id, ["pessoa"] = pessoa.DeepClone(), ["terminalFisico"] = new JsonObject { ["id"] = id, ["nome"] = "Terminal " + id } });
            }
            terminalFisico["maquinaId"] = corpo["maquinaId"]?.ToString();
            terminalFisico["chave"] = corpo["chave"]?.ToString();
            terminalFisico["versao"] = versao;
            string key = Guid.NewGuid().ToString("N");
            Estado.Chaves[key] = terminalFisico;
            return Ok(new { data = "ok", key, terminalFisico });
        }

        private static void Rotas(WebApplication app)
        {
            app.MapGet("/CommTeste/GetIPs", () =>
            {
                lock (Estado)
                {
                    if (Estado.Ips == null) return Erro(404, "Nenhuma lista de IPs carregada.");
                    return Ok(new { data = "ok", ipList = Estado.Ips });
                }
            });

            app.MapGet("/arquivos/{nome}", (string nome) =>
            {
                lock (Estado)
                {
                    return Estado.Arquivos.TryGetValue(nome, out byte[] conteudo) ? Results.Bytes(conteudo, "application/octet-stream") : Erro(404, "Arquivo não encontrado.");
                }
            });

            // Installation: instalacaoId + senha, or an installation id given as pdc (PGWebLib) or idLegado.
            app.MapPost("/terminalFisico/instala", async (HttpRequest request) =>
            {
                JsonObject corpo = await Corpo(request);
                string instalacaoId = corpo["instalacaoId"]?.ToString(), senha = corpo["senha"]?.ToString();
                if (string.IsNullOrEmpty(instalacaoId) || string.IsNullOrEmpty(senha)) return Erro(400, "Informe a instalação e a senha.");
                lock (Estado)
                {
                    if (!Estado.Instalacoes.TryGetValue(instalacaoId, out string aceita) || aceita != senha) return Erro(403, "Instalação ou senha inválida.");
                    return Instala(instalacaoId, 1, corpo, request.Query["versao"]);
                }
            });
            app.MapPost("/terminalFisico/instalaPGWebLib", async (HttpRequest request) =>
            {
                JsonObject corpo = await Corpo(request);
                string pdc = corpo["pdc"]?.ToString();
                if (string.IsNullOrEmpty(pdc) || string.IsNullOrEmpty(corpo["cpfCnpj"]?.ToString())) return Erro(400, "Informe o CPF/CNPJ e o ponto de captura.");
                lock (Estado)
                {
                    if (!Estado.Instalacoes.ContainsKey(pdc)) return Erro(403, "Ponto de captura não liberado para instalação.");
                    return Instala(pdc, 3, corpo, request.Query["versao"]);
                }
            });
            app.MapPost("/terminalFisico/instalaLegado", async (HttpRequest request) =>
            {
                JsonObject corpo = await Corpo(request);
                string idLegado = corpo["idLegado"]?.ToString();
                if (string.IsNullOrEmpty(idLegado)) return Erro(400, "Informe o id legado.");
                lock (Estado)
                {
                    if (!Estado.Instalacoes.ContainsKey(idLegado)) return Erro(403, "Id legado não liberado para instalação.");
                    return Instala(idLegado, 2, corpo, request.Query["versao"]);
                }
            });

            // Terminal físico: data and status as the terminal sends them (status as text, flags as "True"/"False").
            app.MapPost("/terminalFisico", (HttpRequest request) => ComChave(request, (terminalFisico, corpo) =>
            {
                foreach (var (chave, campo) in new[] { ("nome", "nome"), ("tipo", "tipo"), ("pontoCaptura", "pontoCaptura"), ("ambientePgw", "ambientePGW"), ("status", "statusInformado"), ("obs", "obs") })
                {
                    if (corpo[chave] != null) terminalFisico[campo] = corpo[chave].DeepClone();
                }
                foreach (var (chave, campo) in new[] { ("usaPinPad", "usaPinPad"), ("habAcataDesfazimento", "HabilitaAcataDesfazimento"), ("habTecladoVirtual", "HabilitaTecladoVirtual") })
                {
                    if (bool.TryParse(corpo[chave]?.ToString(), out bool valor)) terminalFisico[campo] = valor;
                }
                Estado.Terminais.Where(t => Int(t["terminalFisico"]["id"]) == Int(terminalFisico["id"])).ToList().ForEach(t => t["terminalFisico"]["nome"] = terminalFisico["nome"]?.ToString());
                return Ok(new { data = "ok", terminalFisico });
            }));
            app.MapGet("/terminalFisico/{id:int}", (HttpRequest request, int id) => ComChave(request, (_, corpo) =>
            {
                JsonObject terminalFisico = Estado.TerminaisFisicos.FirstOrDefault(t => Int(t["id"]) == id);
                return terminalFisico == null ? Erro(404, "Terminal físico não encontrado.") : Ok(new { data = "ok", terminalFisico });
            }));
            app.MapPost("/terminalFisico/recriarFilas/{id:int}", (HttpRequest request, int id) => ComChave(request, (_, corpo) =>
            {
                JsonObject terminalFisico = Estado.TerminaisFisicos.FirstOrDefault(t => Int(t["id"]) == id);
                if (terminalFisico == null) return Erro(404, "Terminal físico não encontrado.");
                terminalFisico["filasRecriadas"] = Int(terminalFisico["filasRecriadas"]) + 1;
                return Ok(new { data = "ok" });
            }));
            app.MapPost("/terminal/filtros", (HttpRequest request) => ComChave(request, (_, corpo) =>
            {
                var vendedores = corpo["pessoaVendedorIds"]?.ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                var terminais = Estado.Terminais.Where(t => Igual(t["id"], corpo["terminalId"]?.ToString()) && Igual(t["terminalFisico"]["id"], corpo["terminalFisicoId"]?.ToString())
                    && (vendedores == null || vendedores.Contains(t["pessoa"]["id"].ToString()))).ToList();
                return Ok(new { data = "ok", terminais });
            }));

            // Print intents (seeded): started → status 10, finished with the status the terminal sends.
            app.MapPost("/intencaoImpressao/iniciar", (HttpRequest request) => ComChave(request, (_, corpo) =>
            {
                JsonObject intencaoImpressao = Estado.IntencoesImpressao.FirstOrDefault(i => Int(i["id"]) == Int(corpo["intencaoImpressaoId"]));
                if (intencaoImpressao == null) return Erro(404, "Intenção de impressão não encontrada.");
                intencaoImpressao["status"] = new JsonObject { ["id"] = 10, ["nome"] = "Em Impressão" };
                return Ok(new { data = "ok", intencaoImpressao });
            }));
            app.MapPost("/intencaoImpressao/finalizar", (HttpRequest request) => ComChave(request, (_, corpo) =>
            {
                JsonObject intencaoImpressao = Estado.IntencoesImpressao.FirstOrDefault(i => Int(i["id"]) == Int(corpo["intencaoImpressaoId"]));
                if (intencaoImpressao == null) return Erro(404, "Intenção de impressão não encontrada.");
                if (Int(intencaoImpressao["status"]?["id"]) != 10) return Erro(400, "A impressão não foi iniciada.");
                intencaoImpressao["status"] = new JsonObject { ["id"] = Int(corpo["status"]), ["nome"] = Int(corpo["status"]) == 15 ? "Impresso" : "Não Impresso" };
                return Ok(new { data = "ok", intencaoImpressao });
            }));

            // External payments (seeded): Pendente 5 → EmOperacao 10 → Finalizado 15.
            app.MapPost("/pagamentoExterno/emOperacao", (HttpRequest request) => ComChave(request, (_, corpo) =>
            {
                JsonObject pagamentoExterno = Estado.PagamentosExternos.FirstOrDefault(p => Int(p["id"]) == Int(corpo["pagamentoExternoId"]));
                if (pagamentoExterno == null) return Erro(404, "Pagamento externo não encontrado.");
                if (Int(pagamentoExterno["pagamentoExternoStatus"]?["id"]) != 5) return Erro(400, "Pagamento externo não está pendente.");
                pagamentoExterno["pagamentoExternoStatus"] = new JsonObject { ["id"] = 10, ["nome"] = "Em Operação" };
                return Ok(new { data = "ok", pagamentoExterno });
            }));
            app.MapPost("/pagamentoExterno/filtros", (HttpRequest request) => ComChave(request, (_, corpo) =>
            {
                var pagamentosExternos = Estado.PagamentosExternos.Where(p => Igual(p["terminal"]?["id"], corpo["terminalId"]?.ToString())
                    && Igual(p["terminal"]?["terminalFisico"]?["id"], corpo["terminalFisicoId"]?.ToString()) && Igual(p["intencaoVenda"]?["id"], corpo["intencaoVendaId"]?.ToString())
                    && Igual(p["tipo"], corpo["tipo"]?.ToString()) && Entre(p["origem"], corpo["origem"]?.ToString())
                    && Entre(p["pagamentoExternoStatus"]?["id"], corpo["status"]?.ToString()) && Igual(p["trnNsu"], corpo["trnNsu"]?.ToString())).ToList();
                return Ok(new { data = "ok", pagamentosExternos });
            }));
            app.MapPost("/pagamentoExterno/finalizar", (HttpRequest request) => ComChave(request, (_, corpo) =>
            {
                JsonObject pagamentoExterno = Estado.PagamentosExternos.FirstOrDefault(p => Int(p["id"]) == Int(corpo["pagamentoExternoId"]));
                if (pagamentoExterno == null) return Erro(404, "Pagamento externo não encontrado.");
                if (Int(pagamentoExterno["pagamentoExternoStatus"]?["id"]) != 10) return Erro(400, "Pagamento externo não está em operação.");
                pagamentoExterno["pagamentoExternoStatus"] = new JsonObject { ["id"] = 15, ["nome"] = "Finalizado" };
                string resultado = corpo["quadaNexWeb"]?.ToString();
                pagamentoExterno["idUnico"] = corpo["idUnico"]?.ToString();
                pagamentoExterno["comprovanteAdquirente"] = resultado;
                pagamentoExterno["respostaAdquirente"] = resultado;
                pagamentoExterno["trnNsu"] = Info(resultado, "AUTLOCREF");
                pagamentoExterno["adquirente"] = Info(resultado, "AUTHSYST");
                return Ok(new { data = "ok", pagamentoExterno });
            }));

            // App updates: the newest published version against the one the terminal runs, with its settings.
            app.MapPost("/aplicativo/atualizacao", (HttpRequest request) => ComChave(request, (terminalFisico, corpo) =>
            {
                string versao = request.Query["versao"];
                terminalFisico["versao"] = versao;
                terminalFisico["osVersion"] = request.Query["osVersion"].ToString();
                JsonObject ultima = Estado.Versoes.OrderBy(v => Versao(v["versao"])).LastOrDefault();
                bool novaVersao = ultima != null && Versao(ultima["versao"]) > Versao(JsonValue.Create(versao));
                string pgWebLib = corpo["PGWebLibFile"]?["versao"]?.ToString();
                bool novoPGWebLib = Estado.PGWebLib != null && Versao(Estado.PGWebLib["versao"]) > Versao(JsonValue.Create(pgWebLib));
                return Ok(new
                {
                    data = "ok",
                    aplicativo = novaVersao ? Aplicativo(request, ultima, true) : new JsonObject { ["versao"] = versao, ["novaVersao"] = false },
                    pgWebFile = new { versao = Estado.PGWebLib?["versao"]?.ToString(), path = Url(request, Estado.PGWebLib?["arquivo"]), novaVersao = novoPGWebLib ? Estado.PGWebLib["versao"].ToString() : "" },
                    horaConexao = DateTime.Now,
                    tema = terminalFisico["tema"],
                    habAcataDesfazimento = terminalFisico["HabilitaAcataDesfazimento"],
                    habTecladoVirtual = terminalFisico["HabilitaTecladoVirtual"],
                    usaPinpad = terminalFisico["usaPinPad"],
                    controleUsuarios = terminalFisico["ControleUsuarios"]
                });
            }));
            app.MapGet("/aplicativo/descricao", (HttpRequest request) => ComChave(request, (_, corpo) =>
            {
                Version anterior = Versao(JsonValue.Create(request.Query["versaoAnterior"].ToString())), atualizada = Versao(JsonValue.Create(request.Query["versaoAtualizada"].ToString()));
                var descricoes = Estado.Versoes.Where(v => Versao(v["versao"]) > anterior && Versao(v["versao"]) <= atualizada).OrderBy(v => Versao(v["versao"])).Select(v => $"{v["versao"]}: {v["descricao"]}");
                return Ok(new { data = "ok", versionMessages = string.Join(Environment.NewLine, descricoes) });
            }));
            app.MapPost("/aplicativo/atualizacaoManual", (HttpRequest request) => ComChave(request, (_, corpo) =>
            {
                JsonObject versao = Estado.Versoes.FirstOrDefault(v => v["versao"]?.ToString() == corpo["version"]?.ToString());
                return versao == null ? Erro(404, $"Versão {corpo["version"]} não publicada.") : Ok(new { data = "ok", aplicativo = Aplicativo(request, versao, true) });
            }));

            // Users of the terminal's user control.
            app.MapGet("/usuarios/{controleUsuariosId:int}", (HttpRequest request, int controleUsuariosId) => ComChave(request, (_, corpo) =>
                Ok(new { data = "ok", Usuarios = Estado.Usuarios.Where(u => Int(u["controleUsuariosId"]) == controleUsuariosId).ToList() })));
            app.MapPost("/usuarios", (HttpRequest request) => ComChave(request, (terminalFisico, corpo) =>
            {
                if (!(corpo["usuario"] is JsonObject usuario) || string.IsNullOrEmpty(usuario["nome"]?.ToString())) return Erro(400, "Informe o usuário.");
                usuario = (JsonObject)usuario.DeepClone();
                usuario["id"] = Estado.NovoId();
                usuario["controleUsuariosId"] = Int(terminalFisico["ControleUsuarios"]["id"]);
                Estado.Usuarios.Add(usuario);
                return Ok(new { data = "ok", usuarios = usuario, controleUsuarios = terminalFisico["ControleUsuarios"] });
            }));
            app.MapPut("/usuarios", (HttpRequest request) => ComChave(request, (terminalFisico, corpo) =>
            {
                int controleUsuariosId = Int(terminalFisico["ControleUsuarios"]["id"]);
                JsonObject usuario = Estado.Usuarios.FirstOrDefault(u => Int(u["controleUsuariosId"]) == controleUsuariosId
                    && (Int(u["id"]) == Int(corpo["usuario"]?["id"]) || u["dominio"]?.ToString() == corpo["usuario"]?["dominio"]?.ToString()));
                if (usuario == null) return Erro(404, "Usuário não encontrado.");
                foreach (string campo in new[] { "nome", "dominio", "perfil", "status" }) usuario[campo] = corpo["usuario"][campo]?.DeepClone();
                return Ok(new { data = "ok", usuarios = usuario, controleUsuarios = terminalFisico["ControleUsuarios"] });
            }));
            app.MapPost("/controleUsuarios/status/{terminalFisicoId:int}", (HttpRequest request, int terminalFisicoId) => ComChave(request, (_, corpo) =>
            {
                JsonObject terminalFisico = Estado.TerminaisFisicos.FirstOrDefault(t => Int(t["id"]) == terminalFisicoId);
                if (terminalFisico == null) return Erro(404, "Terminal físico não encontrado.");
                JsonNode controle = terminalFisico["ControleUsuarios"];
                controle["habControleUsuarios"] = !controle["habControleUsuarios"].GetValue<bool>();
                terminalFisico["HabControleUsuarios"] = controle["habControleUsuarios"].GetValue<bool>();
                return Ok(new { data = "ok", terminalFisico = terminalFisicoId, controleUsuariosId = Int(controle["id"]), habControleUsuarios = controle["habControleUsuarios"] });
            }));

            // Statistics: counters added to the terminal's totals.
            app.MapPost("/estatisticas", (HttpRequest request) => ComChave(request, (_, corpo) =>
            {
                var recebidas = new Dictionary<string, long>();
                foreach (var (tag, valor) in corpo["estatisticas"]?.AsObject() ?? new JsonObject())
                {
                    if (!long.TryParse(valor?.ToString(), out long quantidade)) return Erro(400, $"Contador inválido em {tag}.");
                    recebidas[tag] = quantidade;
                }
                int terminalFisicoId = Int(corpo["terminalFisicoId"]);
                if (!Estado.Estatisticas.TryGetValue(terminalFisicoId, out var totais)) Estado.Estatisticas[terminalFisicoId] = totais = new Dictionary<string, long>();
                foreach (var (tag, quantidade) in recebidas) totais[tag] = totais.GetValueOrDefault(tag) + quantidade;
                return Ok(new { Data = "ok", SucessoEnvio = true, Estatisticas = totais.ToDictionary(t => t.Key, t => t.Value.ToString()) });
            }));

            // Log files (multipart, one part "filename"), sent with no key.
            app.MapPost("/api/file/{terminalFisicoId:int}", async (HttpRequest request, int terminalFisicoId) =>
            {
                IFormFile arquivo = request.HasFormContentType ? (await request.ReadFormAsync()).Files["filename"] : null;
                if (arquivo == null) return Erro(400, "Envie o arquivo no campo filename.");
                var conteudo = new MemoryStream();
                await arquivo.CopyToAsync(conteudo);
                lock (Estado)
                {
                    if (!Estado.Logs.TryGetValue(terminalFisicoId, out var logs)) Estado.Logs[terminalFisicoId] = logs = new List<byte[]>();
                    logs.Add(conteudo.ToArray());
                    return Ok(new { data = "ok", logRequest = new { id = Estado.NovoId(), terminalFisicoId, envioComSucesso = true } });
                }
            });
        }
    }
}
