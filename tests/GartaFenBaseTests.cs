using System;
using BO.GartaFen.Services;
using DAO.GartaFen;
using DAO.Helpers;
using GartaFen.Base.ViewModels;
using SDKGartaFen.ValueObjects.Enums;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 008: the view models' base sets the terminal up for the environment stored as text.
    /// </summary>
    [Collection("Banco")]
    public class GartaFenBaseTests
    {
        // The stored name (any case) picks the environment, else INTEGRACAO; the SDK is made anew and the
        // changed environment is saved to the SQLite file.
        [Theory]
        [InlineData("Certificacao", GARTAFEN_AMBIENTE.Certificacao)]
        [InlineData("nenhum", GARTAFEN_AMBIENTE.INTEGRACAO)]
        public void StoredEnvironmentIsAppliedAndSaved(string guardado, GARTAFEN_AMBIENTE esperado)
        {
            Aplicacao.SetGartaFenAmbiente(GARTAFEN_AMBIENTE.UAT, a => { });
            var tema = GARTAFEN_AMBIENTE.UAT;
            var viewModel = new ViewModelBase();

            viewModel.SetGartaFenAmbiente(guardado, a => tema = a);

            Assert.Equal(esperado, tema);
            Assert.NotNull(viewModel.SdkGartaFen);
            using (var session = NHibernateHelper.OpenSession())
            {
                Assert.Equal(esperado, Enum.Parse<GARTAFEN_AMBIENTE>(new ParametroDAO(session).GetByNome("GartaFenAmbiente").Valor));
            }
        }
    }
}
