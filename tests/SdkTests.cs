using System;
using System.Text.Json.Nodes;
using SDKGartaFen.Entities;
using SDKGartaFen.Services;
using SDKGartaFen.ValueObjects;
using SDKGartaFen.ValueObjects.Enums;
using Stubs.Api;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SDK's calls, as the terminal makes them, against the API stand-in reached through GARTAFEN_API_URL.
    /// </summary>
    public class SdkTests
    {
        private readonly SDKGartaFen.SDKGartaFen _sdk;

        public SdkTests()
        {
            Environment.SetEnvironmentVariable("GARTAFEN_API_URL", ApiStandIn.Start("--instalacao", "inst-sdk", "--senha", "senha-sdk"));
            // The environment has no URL of its own: the setting alone reaches the stand-in.
            _sdk = new SDKGartaFen.SDKGartaFen(GARTAFEN_AMBIENTE.TesteTalrarel);
        }

        private TerminalFisicoInstalaResponse Instala()
        {
            var response = _sdk.TerminalFisicoInstala(new TerminalFisicoInstalaRequest { CpfCnpj = "12345678000199", InstalacaoId = "inst-sdk", Senha = "senha-sdk", MaquinaId = "maq", Chave = "chave" }, "1.0.0");
            Assert.Equal(200, response.StatusCode);
            return response;
        }

        private static int NovoId()
        {
            lock (ApiStandIn.Estado) return ApiStandIn.Estado.NovoId();
        }

        [Fact]
        public void InstalledTerminalIsUpdatedReadAndListedWithItsKey()
        {
            var instalado = Instala();
            string key = instalado.key;
            int id = instalado.terminalFisico.id;
            Assert.Equal(2, instalado.terminalFisico.pessoa.pessoaStatus.id);

            var insert = _sdk.TerminalFisicoInsert(key, new TerminalFisicoInsertRequest { id = id, nome = "Caixa 1", usaPinPad = "True", status = GartaFenEnums.TerminalFisicoStatus.ATIVO.ToString(), AtualizacaoStatus = true });
            Assert.Equal(200, insert.StatusCode);

            var lido = _sdk.TerminalFisicoGetById(key, id);
            Assert.Equal(200, lido.StatusCode);
            Assert.Equal((int)GartaFenEnums.TerminalFisicoStatus.Instalado, lido.TerminalFisico.Status);
            Assert.Equal("Caixa 1", lido.TerminalFisico.nome);
            Assert.True(lido.TerminalFisico.usaPinPad);

            var lista = _sdk.TerminalGetByFiltros(key, new TerminalFilterRequest { terminalFisicoId = id });
            Assert.Equal("Caixa 1", Assert.Single(lista.terminais).terminalFisico.nome);
            Assert.Equal(200, _sdk.TerminalFisicoRecriarFilas(key, id).StatusCode);

            // The legacy installation signs the same terminal in again with a new key; a key never given is refused.
            var legado = _sdk.TerminalFisicoInstalaLegado(new TerminalFisicoInstalaLegadoRequest { IdLegado = "inst-sdk", MaquinaId = "maq" }, "1.0.0");
            Assert.Equal(id, legado.terminalFisico.id);
            Assert.NotEqual(key, legado.key);
            Assert.Equal(401, _sdk.TerminalFisicoGetById("chave-desconhecida", id).StatusCode);
        }

        // An error reply keeps the server's message, which activation shows.
        [Fact]
        public void InstallationRefusedGivesTheServersMessage()
        {
            var response = _sdk.TerminalFisicoInstala(new TerminalFisicoInstalaRequest { CpfCnpj = "12345678000199", InstalacaoId = "inst-sdk", Senha = "outra", MaquinaId = "maq" }, "1.0.0");
            Assert.Equal(403, response.StatusCode);
            Assert.Equal("Instalação ou senha inválida.", response.Message);
            Assert.Null(response.key);
        }

        // Insert, edit and the user-control switch run through UsersViewModel in ScreensTests; the list is read here.
        [Fact]
        public void UsersOfTheUserControlAreListed()
        {
            var instalado = Instala();
            int controleUsuariosId = instalado.terminalFisico.ControleUsuarios.id;
            string dominio = "op" + NovoId();
            lock (ApiStandIn.Estado) ApiStandIn.Estado.Usuarios.Add(new JsonObject { ["id"] = NovoId(), ["nome"] = "Ana", ["dominio"] = dominio, ["perfil"] = 4, ["status"] = 1, ["controleUsuariosId"] = controleUsuariosId });

            var lista = _sdk.UsuariosGetByControleUsuariosId(instalado.key, controleUsuariosId);
            Assert.Equal("Ana", Assert.Single(lista.listaUsuarios, u => u.dominio == dominio).nome);
        }

        [Fact]
        public void PrintIntentIsStartedThenFinished()
        {
            var instalado = Instala();
            int id = NovoId();
            lock (ApiStandIn.Estado) ApiStandIn.Estado.IntencoesImpressao.Add(new JsonObject { ["id"] = id, ["conteudo"] = "Comprovante" });

            var iniciada = _sdk.IntencaoImpressaoIniciarImpressao(instalado.key, new IntencaoImpressaoIniciar { intencaoImpressaoId = id });
            Assert.Equal("Comprovante", iniciada.intencaoImpressao.conteudo);
            var finalizada = _sdk.IntencaoImpressaoFinalizarImpressao(instalado.key, new IntencaoImpressaoFinalizar { intencaoImpressaoId = id, status = 25 });
            Assert.Equal(25, finalizada.intencaoImpressao.intencaoImpressaoStatus.id);
        }

        [Fact]
        public void AppUpdateIsOfferedAndDescribed()
        {
            var instalado = Instala();
            int id = NovoId();
            string versao = $"{id}.0.0";
            lock (ApiStandIn.Estado) ApiStandIn.Estado.Versoes.Add(new JsonObject { ["id"] = id, ["versao"] = versao, ["descricao"] = "Nova tela", ["atualizacaoObrigatoria"] = true });

            var antiga = _sdk.VerificarAtualizacaoApp(instalado.key, "1.0.0", "Windows 10", new AtualizacaoAppRequest());
            Assert.Equal(200, antiga.StatusCode);
            Assert.True(antiga.Aplicativo.NovaVersao);
            Assert.True(antiga.Aplicativo.AtualizacaoObrigatoria);
            Assert.False(_sdk.VerificarAtualizacaoApp(instalado.key, versao, "Windows 10", new AtualizacaoAppRequest()).Aplicativo.NovaVersao);

            Assert.Contains("Nova tela", _sdk.GetDescricaoByVersaoApp(instalado.key, "1.0.0", versao).VersionMessages);
        }
    }
}
