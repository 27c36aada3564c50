using System;
using System.IO;
using System.Runtime.CompilerServices;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using DAO.GartaFen;
using DAO.Helpers;
using Xunit;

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
        private static void Load()
        {
            using (var session = NHibernateHelper.OpenSession())
            {
                Parametro.UpdateCachedParametros(new ParametroDAO(session));
                Aplicacao.Load(new ParametroDAO(session), new PessoaDAO(session), () => { }, a => { });
            }
        }

        // The start's migration step after the settings' load (App.xaml.cs; its script is named through the
        // hidden-string accessor, so the test gives one): the script, the schema update, the history row and
        // the stored version, which the next start reads back.
        [Fact]
        public void MigrationStep_LeavesTheScriptsChangeItsHistoryRowAndTheVersion()
        {
            Load();
            using (var session = NHibernateHelper.OpenSession())
            {
                new BdScriptDAO(session).Executar("create table migracao_teste (id integer)");
                NHibernateHelper.Instance.UpdateDataBaseSchema();
                new BdHistoricoDAO(session).Insert(new BdHistorico { AplicacaoVersaoBD = "2.1.0.0", Descricao = "Atualização Db", DataExecucao = DateTime.Now });
                Aplicacao.AplicacaoVersaoBD = Aplicacao.Versao;
                Aplicacao.Save(new ParametroDAO(session));
            }
            Aplicacao.AplicacaoVersaoBD = null;
            Load();

            Assert.Equal(Aplicacao.Versao, Aplicacao.AplicacaoVersaoBD);
            using (var session = NHibernateHelper.OpenSession())
            {
                Assert.Equal(1L, session.CreateSQLQuery("select count(*) from sqlite_master where name = :nome").SetParameter("nome", "migracao_teste").UniqueResult<long>());
                Assert.Equal("Atualização Db", new BdHistoricoDAO(session).Single(h => h.AplicacaoVersaoBD == "2.1.0.0").Descricao);
            }
        }
    }
}
