using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using DAO.GartaFen;
using DAO.Helpers;
using SDKGartaFen.ValueObjects.Enums;
using Xunit;
using static BO.GartaFen.ValueObjects.Enums;

namespace Tests
{
    /// <summary>
    /// One SQLite file for the whole test run, as the program has one: the connection string "GartaFen"
    /// (tests/App.config) names |DataDirectory|GartaFen.db and the folder is set the way the program sets
    /// it; the schema comes from the mappings through UpdateDataBaseSchema. Every test that opens a
    /// session belongs to the "Banco" collection, so they share it one at a time.
    /// </summary>
    public class BancoFixture
    {
        public string Pasta { get; }

        // The program's folders (Aplicacao.DiretorioData, ...) under a temporary one, through the setting
        // GARTAFEN_APP_DATA, before any test reads Aplicacao.
        [ModuleInitializer]
        internal static void PastaTemporaria()
        {
            Environment.SetEnvironmentVariable("GARTAFEN_APP_DATA", Path.Combine(Path.GetTempPath(), "gartafen-" + Guid.NewGuid().ToString("N")));
        }

        public BancoFixture()
        {
            Pasta = Aplicacao.DiretorioData;
            Directory.CreateDirectory(Pasta);
            AppDomain.CurrentDomain.SetData("DataDirectory", Pasta);
            NHibernateHelper.Instance.UpdateDataBaseSchema();
        }
    }

    [CollectionDefinition("Banco")]
    public class BancoCollection : ICollectionFixture<BancoFixture> { }

    [Collection("Banco")]
    public class DataTests
    {
        private readonly BancoFixture _banco;

        public DataTests(BancoFixture banco)
        {
            _banco = banco;
        }

        private static void Load()
        {
            using (var session = NHibernateHelper.OpenSession())
            {
                Parametro.UpdateCachedParametros(new ParametroDAO(session));
                Aplicacao.Load(new ParametroDAO(session), new PessoaDAO(session), () => { }, a => { });
            }
        }

        // The database lands where the callers look for it: data folder + connection DataSource + ".db".
        [Fact]
        public void SettingsSavedComeBackOnLoad()
        {
            Load();
            Aplicacao.TerminalFisicoNome = "Caixa 1";
            Aplicacao.ImpressoraTipo = ImpressoraTipo.Serial;
            Aplicacao.PortaPinPad = "COM3";
            Aplicacao.SetGartaFenAmbiente(GARTAFEN_AMBIENTE.UAT, a => { });
            using (var session = NHibernateHelper.OpenSession())
            {
                Assert.True(NHibernateHelper.ExisteBanco(_banco.Pasta + session.Connection.DataSource + ".db"));
                Aplicacao.Save(new ParametroDAO(session));
            }

            Aplicacao.TerminalFisicoNome = "outro";
            Aplicacao.ImpressoraTipo = ImpressoraTipo.Windows;
            Aplicacao.PortaPinPad = "COM9";
            Aplicacao.SetGartaFenAmbiente(GARTAFEN_AMBIENTE.DEV, a => { });
            Load();

            Assert.Equal("Caixa 1", Aplicacao.TerminalFisicoNome);
            Assert.Equal(ImpressoraTipo.Serial, Aplicacao.ImpressoraTipo);
            Assert.Equal("COM3", Aplicacao.PortaPinPad);
            Assert.Equal(GARTAFEN_AMBIENTE.UAT, Aplicacao.GartaFenAmbiente);
        }

        // A payment from the server is stored with its transactions; it is the pending one until its
        // local status reaches the end.
        [Fact]
        public void ExternalPaymentIsFoundByStatusWithItsTransactions()
        {
            var pagamento = PagamentoExterno.Create(new SDKGartaFen.Entities.GartaFenPagamentoExterno
            {
                id = 7001,
                tipo = (int)PagamentoExternoTipo.Pagamento,
                origem = (int)PagamentoExternoOrigem.TEF,
                pagamentoExternoStatus = new SDKGartaFen.Entities.PagamentoExternoStatus { id = (int)PagamentoExternoStatus.Pendente }
            });
            pagamento.Add(Transacao.CreatePESetOperacao());
            pagamento.Add(Transacao.CreateTEFTransaction());
            using (var session = NHibernateHelper.OpenSession())
            {
                new PagamentoExternoDAO(session).Insert(pagamento);
            }

            using (var session = NHibernateHelper.OpenSession())
            {
                var dao = new PagamentoExternoDAO(session);
                PagamentoExterno pendente = dao.GetNaoFinalizado();
                Assert.Equal(7001, pendente.Id);
                Assert.Equal(7001, dao.GetByStatus(PagamentoExternoStatus.Pendente).Id);
                Assert.Equal(new byte[] { 5, 15 }, pendente.Transacoes.Select(t => t.Tipo).OrderBy(t => t));

                pendente.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.End;
                dao.Update(pendente);
            }

            using (var session = NHibernateHelper.OpenSession())
            {
                Assert.Null(new PagamentoExternoDAO(session).GetNaoFinalizado());
            }
        }

        // After a script runs, its version is recorded; the latest record is the highest version.
        [Fact]
        public void DatabaseVersionHistoryGivesTheLatestScript()
        {
            using (var session = NHibernateHelper.OpenSession())
            {
                new BdScriptDAO(session).Executar("update parametro set descricao = descricao where 1 = 0");
                NHibernateHelper.Instance.UpdateDataBaseSchema();
                var dao = new BdHistoricoDAO(session);
                dao.Insert(new BdHistorico { AplicacaoVersaoBD = "2.1.0.0", Descricao = "Atualização Db", DataExecucao = DateTime.Now });
                dao.Insert(new BdHistorico { AplicacaoVersaoBD = "2.0.3.0", Descricao = "Atualização Db", DataExecucao = DateTime.Now });
            }

            using (var session = NHibernateHelper.OpenSession())
            {
                Assert.Equal("2.1.0.0", new BdHistoricoDAO(session).UltimoHistorico().AplicacaoVersaoBD);
            }
        }
    }
}
