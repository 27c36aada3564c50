using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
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

        [Theory]
        [InlineData("inst-sdk", "outra", 403, "Instalação ou senha inválida.")]
        [InlineData("outra", "senha-sdk", 403, "Instalação ou senha inválida.")]
        [InlineData("inst-sdk", null, 400, "Informe a instalação e a senha.")]
        public void InstallationIsRefusedWithoutTheStartedCredentials(string instalacaoId, string senha, int status, string mensagem)
        {
            var response = _sdk.TerminalFisicoInstala(new TerminalFisicoInstalaRequest { CpfCnpj = "12345678000199", InstalacaoId = instalacaoId, Senha = senha, MaquinaId = "maq" }, "1.0.0");
            Assert.Equal(status, response.StatusCode);
            Assert.Equal(mensagem, response.Message);
            Assert.Null(response.key);
        }

        [Fact]
        public void UsersAreInsertedEditedAndListedAndControlToggles()
        {
            var instalado = Instala();
            var controle = _sdk.MudaStatusControleUsuario(instalado.key, instalado.terminalFisico.id);
            Assert.Equal(200, controle.StatusCode);
            Assert.NotEqual(instalado.terminalFisico.ControleUsuarios.habControleUsuarios, controle.habControleUsuarios);

            string dominio = "op" + NovoId();
            var usuario = new UsuariosSDK { id = 0, nome = "Ana", dominio = dominio, perfil = 4, status = 1 };
            Assert.Equal(200, _sdk.UsuarioInsert(instalado.key, new ControleUsuariosRequest { terminalFisicoId = instalado.terminalFisico.id, usuario = usuario }).StatusCode);
            usuario.nome = "Ana Maria";
            Assert.Equal(200, _sdk.UsuarioEdit(instalado.key, new ControleUsuariosRequest { terminalFisicoId = instalado.terminalFisico.id, usuario = usuario }).StatusCode);

            var lista = _sdk.UsuariosGetByControleUsuariosId(instalado.key, controle.controleUsuariosId);
            Assert.Equal("Ana Maria", Assert.Single(lista.listaUsuarios, u => u.dominio == dominio).nome);
        }

        [Fact]
        public void ExternalPaymentGoesFromPendingToInOperationToFinished()
        {
            var instalado = Instala();
            int id = NovoId();
            string nsu = "nsu" + id;
            lock (ApiStandIn.Estado)
            {
                ApiStandIn.Estado.PagamentosExternos.Add(new JsonObject
                {
                    ["id"] = id, ["tipo"] = 5, ["origem"] = 5, ["trnNsu"] = nsu, ["pagamentoExternoStatus"] = new JsonObject { ["id"] = 5, ["nome"] = "Pendente" },
                    ["terminal"] = new JsonObject { ["id"] = 1, ["terminalFisico"] = new JsonObject { ["id"] = instalado.terminalFisico.id } },
                    ["intencaoVenda"] = new JsonObject { ["id"] = id, ["intencaoVendaStatus"] = new JsonObject { ["id"] = 10 } }
                });
            }
            var filtro = new PagamentoExternoRequestFilter { terminalFisicoId = instalado.terminalFisico.id.ToString(), status = "5" };
            Assert.Contains(_sdk.PagamentoExternoGetByFiltros(instalado.key, filtro).pagamentosExternos, p => p.id == id);

            var emOperacao = _sdk.PagamentoExternoSetEmOperacao(instalado.key, new PagamentoExternoRequestSetOperacao { pagamentoExternoId = id });
            Assert.Equal(10, emOperacao.pagamentoExterno.pagamentoExternoStatus.id);
            Assert.Equal(400, _sdk.PagamentoExternoSetEmOperacao(instalado.key, new PagamentoExternoRequestSetOperacao { pagamentoExternoId = id }).StatusCode);
            Assert.DoesNotContain(_sdk.PagamentoExternoGetByFiltros(instalado.key, filtro).pagamentosExternos, p => p.id == id);

            var finalizado = _sdk.PagamentoExternoFinalizar(instalado.key, new PagamentoExternoRequestFinalizar { pagamentoExternoId = id, idUnico = "U1" });
            Assert.Equal(200, finalizado.StatusCode);
            Assert.Contains("\"Finalizado\"", finalizado.CompleteJsonResponse);
            var porNsu = _sdk.PagamentoExternoGetByFiltros(instalado.key, new PagamentoExternoRequestFilter { trnNsu = nsu });
            Assert.Equal(10, Assert.Single(porNsu.pagamentosExternos).intencaoVenda.intencaoVendaStatus.id);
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
        public void StatisticsAreAddedToTheTerminalsTotals()
        {
            var instalado = Instala();
            var request = new EstatisticaRequest { terminalFisicoId = instalado.terminalFisico.id, Estatisticas = new Dictionary<string, string> { ["10"] = "2" } };
            Assert.True(_sdk.SendEstatisticas(instalado.key, request).SucessoEnvio);
            var response = _sdk.SendEstatisticas(instalado.key, request);
            Assert.True(response.SucessoEnvio);
            Assert.Equal("4", response.Estatisticas["10"]);

            request.Estatisticas["10"] = "x";
            Assert.False(_sdk.SendEstatisticas(instalado.key, request).SucessoEnvio);
        }

        [Fact]
        public void AppUpdateIsOfferedDescribedAndServed()
        {
            var instalado = Instala();
            int id = NovoId();
            string versao = $"{id}.0.0", arquivo = $"Setup_{id}.exe";
            lock (ApiStandIn.Estado)
            {
                ApiStandIn.Estado.Arquivos[arquivo] = new byte[] { 1, 2, 3 };
                ApiStandIn.Estado.Versoes.Add(new JsonObject { ["id"] = id, ["versao"] = versao, ["descricao"] = "Nova tela", ["arquivo"] = arquivo, ["atualizacaoObrigatoria"] = true });
            }

            var antiga = _sdk.VerificarAtualizacaoApp(instalado.key, "1.0.0", "Windows 10", new AtualizacaoAppRequest());
            Assert.Equal(200, antiga.StatusCode);
            Assert.True(antiga.Aplicativo.NovaVersao);
            Assert.True(antiga.Aplicativo.AtualizacaoObrigatoria);
            Assert.Equal(new byte[] { 1, 2, 3 }, new HttpClient().GetByteArrayAsync(antiga.Aplicativo.Path).Result);
            Assert.False(_sdk.VerificarAtualizacaoApp(instalado.key, versao, "Windows 10", new AtualizacaoAppRequest()).Aplicativo.NovaVersao);

            Assert.Contains("Nova tela", _sdk.GetDescricaoByVersaoApp(instalado.key, "1.0.0", versao).VersionMessages);
            Assert.Equal(versao, _sdk.AtualizacaoManual(instalado.key, new AtualizacaoManualRequest { Version = versao }).Aplicativo.Versao);
            Assert.Equal(404, _sdk.AtualizacaoManual(instalado.key, new AtualizacaoManualRequest { Version = "0.0.1" }).StatusCode);
        }

        [Fact]
        public void LogFileIsUploaded()
        {
            var instalado = Instala();
            string arquivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            File.WriteAllBytes(arquivo, new byte[] { 7, 8 });
            try
            {
                var response = _sdk.SendLogFilesRequest(instalado.key, 1, instalado.terminalFisico.id, true, arquivo).Result;
                Assert.Equal(200, response.StatusCode);
                lock (ApiStandIn.Estado) Assert.Contains(ApiStandIn.Estado.Logs[instalado.terminalFisico.id], l => l.SequenceEqual(new byte[] { 7, 8 }));
            }
            finally { File.Delete(arquivo); }
        }
    }
}
