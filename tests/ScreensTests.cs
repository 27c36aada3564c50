using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using DAO.GartaFen;
using DAO.Helpers;
using SDKGartaFen.Entities;
using Stubs.Api;
using Xunit;
using static BO.GartaFen.ValueObjects.Enums;

namespace Tests
{
    [CollectionDefinition("Telas", DisableParallelization = true)]
    public class TelasCollection : ICollectionFixture<BancoFixture> { }

    /// <summary>
    /// 006's settings, users, transactions and theme download, through their view models' non-WPF code
    /// with a terminal installed on the API stand-in. Every dialog (InfoDialogHelper) is WPF: where an
    /// action ends in one, the test sees its FileNotFoundException after the action's work is done.
    /// </summary>
    [Collection("Telas")]
    public class ScreensTests
    {
        private readonly TerminalFisicoInstalaResponse _instalado;

        public ScreensTests()
        {
            Environment.SetEnvironmentVariable("GARTAFEN_API_URL", ApiStandIn.Start("--instalacao", "inst-telas", "--senha", "senha-telas"));
            _instalado = new SDKGartaFen.SDKGartaFen(Aplicacao.GartaFenAmbiente).TerminalFisicoInstala(
                new TerminalFisicoInstalaRequest { CpfCnpj = "12345678000199", InstalacaoId = "inst-telas", Senha = "senha-telas", MaquinaId = "maq" }, "1.0.0");
            Load();
            Aplicacao.TerminalFisicoId = _instalado.terminalFisico.id;
            Aplicacao.TerminalFisicoKey = _instalado.key;
            Aplicacao.TerminalFisicoTipo = (int)TerminalFisicoTipo.GartaFen;
        }

        private static void Load()
        {
            using (var session = NHibernateHelper.OpenSession())
            {
                BO.GartaFen.Entities.Parametro.UpdateCachedParametros(new ParametroDAO(session));
                Aplicacao.Load(new ParametroDAO(session), new PessoaDAO(session), () => { }, a => { });
            }
        }

        private static async Task<Exception> Executa(ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> comando)
        {
            comando.ThrownExceptions.Subscribe(_ => { });
            return await Record.ExceptionAsync(async () => await comando.Execute());
        }

        // "Salvar": the screen's choices reach the settings and the database; the next load reads them.
        [Fact]
        public async Task Settings_AreSavedAndReadBack()
        {
            Aplicacao.ImpressoraTipo = ImpressoraTipo.Ethernet;
            Aplicacao.TefAutomaticoAtivo = false;
            Aplicacao.ImpressaoAutomaticoAtiva = false;
            var configuracao = new ConfiguracaoViewModel(null);
            configuracao.TefAutomaticoAtivo = true;
            configuracao.ImpressaoAutomaticoAtiva = true;
            configuracao.ImpressoraEndereco = "127.0.0.1:9100";

            Exception erro = await Executa(configuracao.SalvarCmd);

            Assert.Contains("PresentationFramework", erro.Message);
            Aplicacao.TefAutomaticoAtivo = false;
            Aplicacao.ImpressaoAutomaticoAtiva = false;
            Aplicacao.ImpressoraHandle = null;
            Load();
            Assert.True(Aplicacao.TefAutomaticoAtivo);
            Assert.True(Aplicacao.ImpressaoAutomaticoAtiva);
            Assert.Equal("127.0.0.1:9100", Aplicacao.ImpressoraHandle);
        }

        private static Usuarios NoBanco(string nome)
        {
            using (var session = NHibernateHelper.OpenSession())
            {
                return new UsuariosDAO(session).GetByNome(nome);
            }
        }

        private static JsonObject NaApi(string nome)
        {
            lock (ApiStandIn.Estado)
            {
                return (JsonObject)ApiStandIn.Estado.Usuarios.Single(u => u["nome"]?.ToString() == nome).DeepClone();
            }
        }

        // The input window's "Salvar" (new, then edit): the user is stored and sent to the API. User 1 (the
        // table's first) can't be edited, so a second one is.
        [Fact]
        public async Task User_InsertedAndEdited_ReachesTheApiAndTheDatabase()
        {
            string nome = "operador" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string dominio = nome.ToUpper();
            Assert.Null(await Executa(new UsersViewModel { NomeUsuario = nome + "a", DominioUsuario = dominio + "A", PerfilUsuario = 1 }.SalvarUserCmd));
            var usuarios = new UsersViewModel { NomeUsuario = nome, DominioUsuario = dominio, PerfilUsuario = 0 };
            Assert.Null(await Executa(usuarios.SalvarUserCmd));

            Usuarios guardado = NoBanco(nome);
            Assert.Equal((dominio, (byte)0, (byte)StatusUsuario.Ativo), (guardado.Dominio, guardado.Perfil, guardado.Status));
            Assert.Equal(dominio, NaApi(nome)["dominio"].ToString());

            var edicao = new UsersViewModel { Id = guardado.Id, PerfilUsuario = 1 };
            Assert.Contains(edicao.UsuariosLista, u => u.Id == guardado.Id);
            Assert.Null(await Executa(edicao.SalvarEditarCmd));

            Assert.Equal(1, NoBanco(nome).Perfil);
            Assert.Equal(1, (int)NaApi(nome)["perfil"]);
        }

        // The check box switches user control on the API, and the terminal takes the API's answer (on
        // Linux the signed-in Windows user, added when control is switched on over an empty table, can't
        // be read).
        [Fact]
        public async Task UserControl_IsSwitchedOnTheApi()
        {
            var usuarios = new UsersViewModel();
            foreach (int vez in new[] { 1, 2 })
            {
                Assert.Null(await Executa(usuarios.HabilitaCmd));
                bool naApi;
                lock (ApiStandIn.Estado) naApi = (bool)ApiStandIn.Estado.TerminaisFisicos.Single(t => (int)t["id"] == Aplicacao.TerminalFisicoId)["ControleUsuarios"]["habControleUsuarios"];
                Assert.Equal(naApi, Aplicacao.ControleUsuario.HabControleUsuarios);
                Assert.Equal(vez == 1, naApi);
            }
        }

        // With user control off every button stays open. With it on, the signed-in Windows user is read
        // from WMI (explorer.exe's owner), which Linux lacks: the failed lookup refuses, as the code
        // refuses any failure while control is on.
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void CheckPermission_FollowsUserControl(bool controleAtivo, bool permitido)
        {
            var controle = new ControleUsuarios { Id = 1, HabControleUsuarios = controleAtivo };

            Assert.Equal(permitido, UsersViewModel.CheckPermission(controle, (int)UserAction.OpSistemaLoja, TelasAplicacao.PrincipalView));
        }

        private JsonObject Pagamento(int status, int terminalFisicoId)
        {
            lock (ApiStandIn.Estado)
            {
                int id = ApiStandIn.Estado.NovoId();
                var pagamento = new JsonObject
                {
                    ["id"] = id, ["tipo"] = 5, ["origem"] = 10, ["pagamentoExternoStatus"] = new JsonObject { ["id"] = status, ["nome"] = "" },
                    ["terminal"] = new JsonObject { ["id"] = 1, ["terminalFisico"] = new JsonObject { ["id"] = terminalFisicoId } },
                    ["intencaoVenda"] = new JsonObject { ["id"] = id, ["data"] = "2026-03-01T10:20:00", ["valorFinal"] = 12.345 }
                };
                ApiStandIn.Estado.PagamentosExternos.Add(pagamento);
                return pagamento;
            }
        }

        // The list opens with this terminal's pending payments; the check box adds those in operation.
        [Fact]
        public void Transactions_ListThePendingPaymentsFromTheApi()
        {
            int pendente = (int)Pagamento(5, Aplicacao.TerminalFisicoId)["id"];
            int emOperacao = (int)Pagamento(10, Aplicacao.TerminalFisicoId)["id"];
            Pagamento(5, Aplicacao.TerminalFisicoId + 1000);

            var transacoes = new PagamentoExternoViewModel();

            GartaFenPagamentoExterno listado = Assert.Single(transacoes.PagamentoExterno);
            Assert.Equal(pendente, listado.id);
            Assert.Equal(("01-03-2026", 12.35m), (listado.intencaoVenda.data, listado.intencaoVenda.valorFinal));
            Assert.NotNull(transacoes.DataUltimaAtualizacao);

            transacoes.ExibeTransacoesEmOperacao = true;
            Assert.Equal(new[] { pendente, emOperacao }, transacoes.PagamentoExterno.Select(p => p.id).OrderBy(i => i));
        }

        // A payment with no sale intent, which "Continuar" stores as any other, doesn't stop the list's
        // conversion of the payments after it.
        [Fact]
        public void Transactions_PaymentWithoutSaleIntent_DoesNotStopTheList()
        {
            lock (ApiStandIn.Estado) Aplicacao.TerminalFisicoId = ApiStandIn.Estado.NovoId();
            JsonObject semIntencao = Pagamento(5, Aplicacao.TerminalFisicoId);
            lock (ApiStandIn.Estado) semIntencao.Remove("intencaoVenda");
            int comIntencao = (int)Pagamento(5, Aplicacao.TerminalFisicoId)["id"];

            var transacoes = new PagamentoExternoViewModel();

            Assert.Equal("01-03-2026", transacoes.PagamentoExterno.Single(p => p.id == comIntencao).intencaoVenda.data);
            Assert.NotNull(transacoes.DataUltimaAtualizacao);
        }

        // The theme the API names is fetched from it into the themes folder, over the application's one
        // HttpClient, which the update downloads then still use.
        [Fact]
        public void Theme_IsDownloadedFromTheApi()
        {
            byte[] zip = Guid.NewGuid().ToByteArray();
            string nome = "tema-" + Guid.NewGuid().ToString("N") + ".zip";
            lock (ApiStandIn.Estado) ApiStandIn.Estado.Arquivos[nome] = zip;
            Directory.CreateDirectory(Aplicacao.DiretorioTemas);
            Aplicacao.Tema = new Tema { Id = 7, Path = Environment.GetEnvironmentVariable("GARTAFEN_API_URL") + "/arquivos/" + nome };

            ApplicationUpdater.DownloadTheme();
            ApplicationUpdater.DownloadTheme();

            Assert.Equal(zip, File.ReadAllBytes(Path.Combine(Aplicacao.DiretorioTemas, nome)));
        }

        // The installer checked is the one the last update check saved, also after an earlier one.
        [Fact]
        public void Update_InstallerIsTheLastOneSaved()
        {
            string nome = "setup-" + Guid.NewGuid().ToString("N") + ".exe";
            AppUpdateInstaller.SavePendingUpdate("/arquivos/anterior.exe", "anterior.exe", 1, false, true);
            Assert.False(AppUpdateInstaller.IsInstallerReady());
            Directory.CreateDirectory(Aplicacao.DiretorioAtualizacoes);
            File.WriteAllBytes(Path.Combine(Aplicacao.DiretorioAtualizacoes, nome), new byte[] { 1 });

            AppUpdateInstaller.SavePendingUpdate("/arquivos/" + nome, nome, 2, false, true);

            Assert.True(AppUpdateInstaller.IsInstallerReady());
        }

        // A version the server doesn't have (404) is not kept as the installer: the pending update is
        // dropped, in memory and in the database.
        [Fact]
        public async Task Update_DownloadRefused_DropsThePendingUpdate()
        {
            string nome = "setup-" + Guid.NewGuid().ToString("N") + ".exe";
            string url = Environment.GetEnvironmentVariable("GARTAFEN_API_URL") + "/arquivos/" + nome;
            AppUpdateInstaller.SavePendingUpdate(url, nome, 3, true, false);
            Directory.CreateDirectory(Aplicacao.DiretorioAtualizacoes);

            AppUpdateInstaller.DownloadUpdateSilently(new AtualizacaoAppResponse { Aplicativo = new Aplicativo { Path = url, Versao = "9.9.9" } }, null);

            string guardado = nome;
            for (int i = 0; i < 100 && !string.IsNullOrEmpty(guardado); i++)
            {
                await Task.Delay(100);
                using (var session = NHibernateHelper.OpenSession())
                    guardado = new ParametroDAO(session).GetAll().Single(p => p.Nome == "NomeAplicativoParaInstalar").Valor;
            }
            Assert.Equal(string.Empty, Aplicacao.NomeAplicativoParaInstalar);
            Assert.True(string.IsNullOrEmpty(guardado));
            Assert.False(File.Exists(Path.Combine(Aplicacao.DiretorioAtualizacoes, nome)));
        }
    }
}
