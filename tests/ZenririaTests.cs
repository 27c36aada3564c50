using System;
using System.IO;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Capturas;
using Zenriria.Lib.ValueObjects.Enums;
using Xunit;

namespace Tests
{
    // Fluxos and the payment library (stand-in stubs/pgweblib) keep static state, so this class runs alone.
    [CollectionDefinition("Zenriria", DisableParallelization = true)]
    public class ZenririaCollection { }

    [Collection("Zenriria")]
    public class ZenririaTests : IDisposable
    {
        private readonly string pasta = Directory.CreateTempSubdirectory("zenriria").FullName;

        // As PGTransacao.ExecutaTransac starts a flow; the menu picks its first option, a typed capture is
        // left by the operator.
        public ZenririaTests()
        {
            Fluxos.FluxoInit(pasta, false);
            Fluxos.CancelarOperacaoFunc = () => false;
            Fluxos.Clear();
            Fluxos.CapturaMenuFunc = dado => new Captura { Valor = dado.vszValorMenu[0].szValorMenu };
            Fluxos.CapturaDigitadaFunc = dado => new Captura { CapturaCancelada = true };
            Fluxos.ParamsAdd(PWINFO.AUTOMACAO_COMERCIAL_NOME, "Teste");
        }

        public void Dispose() => Directory.Delete(pasta, true);

        [Fact]
        public void Sale_WhoseAmountCaptureIsLeft_ComesBackCancelledWithNoResults()
        {
            Assert.False(Fluxos.FluxoPrincipal(PWOPER.SALE));

            Assert.Equal((short)PWRET.CANCEL, Fluxos.Ret);
            Assert.Empty(Fluxos.ResultsEnviadosComSucesso);
        }

        // The start and the activation extract the library: none is embedded, so the one beside the program is used;
        // with neither there they fail.
        [Fact]
        public void ExtraiPGWebLib_TakesTheLibraryBesideTheProgram_AndFailsWithout()
        {
            var biblioteca = Path.Combine(AppContext.BaseDirectory, "libPGWebLib.so");
            Fluxos.FluxoExtraiPGWebLib(true);
            File.Move(biblioteca, biblioteca + ".fora");
            try
            {
                Assert.Throws<FileNotFoundException>(() => Fluxos.FluxoExtraiPGWebLib(true));
            }
            finally
            {
                File.Move(biblioteca + ".fora", biblioteca);
            }
        }
    }
}
