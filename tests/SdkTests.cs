using System;
using System.Text.Json.Nodes;
using SDKGartaFen.Entities;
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

        // An error reply keeps the server's message, which activation shows.
        [Fact]
        public void InstallationRefusedGivesTheServersMessage()
        {
            var response = _sdk.TerminalFisicoInstala(new TerminalFisicoInstalaRequest { CpfCnpj = "12345678000199", InstalacaoId = "inst-sdk", Senha = "outra", MaquinaId = "maq" }, "1.0.0");
            Assert.Equal(403, response.StatusCode);
            Assert.Equal("Instalação ou senha inválida.", response.Message);
            Assert.Null(response.key);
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

        // The library file entry of the update check carries its description under "descricao", as
        // the application entry does.
        [Fact]
        public void LibraryFileDescriptionTravelsAsDescricao()
        {
            Assert.Contains("\"descricao\":\"Nova\"", Newtonsoft.Json.JsonConvert.SerializeObject(new PGWebLibFile { Descricao = "Nova" }));
            Assert.Equal("Nova", Newtonsoft.Json.JsonConvert.DeserializeObject<PGWebLibFile>("{\"descricao\":\"Nova\"}").Descricao);
        }
    }
}
