using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using BO.GartaFen.Services;
using DAO.GartaFen;
using DAO.Helpers;
using Estatistica;
using SDKGartaFen.ValueObjects.Enums;
using Stubs.Api;
using Xunit;
using static Estatistica.Valores.TagsEstatistica;

namespace Tests
{
    /// <summary>
    /// 007: counters recorded through LogicaEstatistica in the SQLite file (BancoFixture), sent to the API
    /// stand-in as the terminal sends them, and cleared only once the API takes them.
    /// </summary>
    [Collection("Banco")]
    public class StatisticsTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CountersReachTheApiAndAreClearedOnlyWhenTaken(bool chaveValida)
        {
            Environment.SetEnvironmentVariable("GARTAFEN_API_URL", ApiStandIn.Start());
            lock (ApiStandIn.Estado)
            {
                Aplicacao.TerminalFisicoId = ApiStandIn.Estado.NovoId();
                Aplicacao.TerminalFisicoKey = "chave-estatistica-" + Aplicacao.TerminalFisicoId;
                // A key the API never gave is refused (401).
                if (chaveValida) ApiStandIn.Estado.Chaves[Aplicacao.TerminalFisicoKey] = new JsonObject { ["id"] = Aplicacao.TerminalFisicoId };
            }
            Aplicacao.TerminalFisicoAtivo = true;
            using (var session = NHibernateHelper.OpenSession())
            {
                new EstatisticaDAO(session).CleanTable();
            }

            // 60 (close button) counts one per event; 106 (reset password screen) adds the seconds shown.
            var estatistica = new LogicaEstatistica();
            Assert.True(estatistica.AdicionaEvento(60));
            Assert.True(estatistica.AdicionaEvento(60));
            // The progress bar and the activation screen count apart.
            Assert.True(estatistica.AdicionaEvento((int)Tags.ESTAT_PROGRESSBAR));
            Assert.True(estatistica.AdicionaEvento((int)Tags.ESTAT_VIEWATIVATERMINAL));
            estatistica.TempoInicio = new DateTime(2026, 1, 1, 10, 0, 0);
            estatistica.TempoFim = estatistica.TempoInicio.AddSeconds(150.9);
            Assert.True(estatistica.AdicionaEvento(106));
            var contadores = new Dictionary<string, long> { ["ESTAT_BTNXCLOSE"] = 2, ["ESTAT_PROGRESSBAR"] = 1, ["ESTAT_VIEWATIVATERMINAL"] = 1, ["ESTAT_TIMERRESETTERMINAL"] = 150 };

            LogicaEstatistica.EnviaEstatistica(new SDKGartaFen.SDKGartaFen(GARTAFEN_AMBIENTE.INTEGRACAO), Aplicacao.TerminalFisicoKey, Aplicacao.TerminalFisicoId);

            lock (ApiStandIn.Estado)
            {
                Assert.Equal(chaveValida, ApiStandIn.Estado.Estatisticas.TryGetValue(Aplicacao.TerminalFisicoId, out var recebidas));
                if (chaveValida) Assert.Equal(contadores.OrderBy(c => c.Key), recebidas.OrderBy(c => c.Key));
            }
            using (var session = NHibernateHelper.OpenSession())
            {
                var guardados = new EstatisticaDAO(session).GetAll().ToDictionary(d => d.Tag, d => (long)d.Contador);
                Assert.Equal(chaveValida ? new Dictionary<string, long>() : contadores, guardados);
            }
        }
    }
}
