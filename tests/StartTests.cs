using System;
using System.IO;
using System.Security.Cryptography;
using BO.GartaFen.Services;
using DAO.GartaFen;
using DAO.Helpers;
using SDKGartaFen.Entities;
using SDKGartaFen.ValueObjects.Enums;
using Stubs.Api;
using Xunit;
using static BO.GartaFen.ValueObjects.Enums;

namespace Tests
{
    /// <summary>
    /// The activation's non-WPF path (TerminalActivationViewModel.AtivarExecute itself names WPF types): the
    /// installation through the SDK with a new key, the answer stored by Aplicacao.PopulateInitialValues and
    /// Save (the view model stores theme, users and person around it); on the next load the terminal is activated, so the start picks the main window.
    /// </summary>
    [Collection("Banco")]
    public class StartTests
    {
        private static void Load()
        {
            using (var session = NHibernateHelper.OpenSession())
            {
                BO.GartaFen.Entities.Parametro.UpdateCachedParametros(new ParametroDAO(session));
                Aplicacao.Load(new ParametroDAO(session), new PessoaDAO(session), () => { }, a => { });
            }
        }

        [Fact]
        public void InstalledTerminalIsActivatedOnTheNextLoad()
        {
            Environment.SetEnvironmentVariable("GARTAFEN_API_URL", ApiStandIn.Start("--instalacao", "inst-ativacao", "--senha", "senha-ativacao"));
            using (var rsa = RSA.Create(2048))
            {
                Environment.SetEnvironmentVariable("GARTAFEN_RSA_PUBLIC_KEY", rsa.ToXmlString(false));
            }
            var request = new TerminalFisicoInstalaRequest { CpfCnpj = "12345678000199", InstalacaoId = "inst-ativacao", Senha = "senha-ativacao", MaquinaId = Aplicacao.MaquinaId, Chave = Aplicacao.CriaChave() };
            var response = new SDKGartaFen.SDKGartaFen(GARTAFEN_AMBIENTE.INTEGRACAO).TerminalFisicoInstala(request, "1.0.0");
            Assert.Equal(200, response.StatusCode);

            Load(); // the start loads the settings before it opens the activation
            Aplicacao.PopulateInitialValues(request, null, null, response, PopulateInitialValuesType.QuadaNexWindows);
            using (var session = NHibernateHelper.OpenSession())
            {
                Aplicacao.Save(new ParametroDAO(session));
            }
            Aplicacao.TerminalFisicoId = 0;
            Aplicacao.TerminalFisicoAtivo = false;
            Load();

            Assert.True(Aplicacao.Ativada);
            Assert.Equal(response.terminalFisico.id, Aplicacao.TerminalFisicoId);
            Assert.Equal(response.terminalFisico.pessoa.id, Aplicacao.PessoaId);
            Assert.Equal(request.Chave, Aplicacao.TerminalFisicoChave);
        }

        // A PGWebLib terminal's main window (UpdateWindow) first configures the library: the one installed beside the
        // program, whose folder goes on the path (none found: error dialog and exit).
        [Fact]
        public void PGWebLibTerminal_FindsTheInstalledLibrary()
        {
            Load();
            ApplicationUpdater.ConfigurePGWebLib();

            Assert.Equal(Path.Combine(AppContext.BaseDirectory, "libPGWebLib.so"), Aplicacao.PGWebLib.CaminhoApp);
            Assert.Contains(AppContext.BaseDirectory.TrimEnd('/'), Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator));
        }
    }
}
