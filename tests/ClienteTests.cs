using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using BO.GartaFen.Entities;
using DAO.GartaFen;
using DAO.Helpers;
using GALMEZA.Cliente.Arquivos;
using Zenriria.Lib.Entities;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Enums;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 009's exchange paths are Windows constants (C:\QUADANEX\Req\IntPos.001 …), which on Linux are
    /// names in the working folder: these tests run alone, in a temporary folder that also holds
    /// their database. GerPadr's stand-in is loaded from bin/GerPadr by the fixture, behind GP_Init's
    /// signature check (an unsigned library can't pass it); PGWebLib's stand-in starts anew per test.
    /// </summary>
    public class ClienteFixture : BancoFixture, IDisposable
    {
        private readonly string _pastaAnterior = Directory.GetCurrentDirectory();

        public ClienteFixture()
        {
            Directory.SetCurrentDirectory(Pasta);
            // Behind GP_Init's signature check: the stand-in as the library handle GP_Init leaves.
            typeof(GerPadr).GetField("gerPadr_Loded", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "GerPadr", "libGerPadr.so")));
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_pastaAnterior);
        }
    }

    [CollectionDefinition("Cliente", DisableParallelization = true)]
    public class ClienteCollection : ICollectionFixture<ClienteFixture> { }

    [Collection("Cliente")]
    public class ClienteTests
    {
        private const string Req = @"C:\QUADANEX\Req\IntPos.001";
        private const string Sts = @"C:\QUADANEX\Resp\IntPos.Sts";
        private const string Resp = @"C:\QUADANEX\Resp\IntPos.001";

        public ClienteTests(ClienteFixture banco)
        {
            File.Delete(Req);
            File.Delete(Sts);
            File.Delete(Resp);
            Fluxos.FluxoInit(Path.Combine(banco.Pasta, "pgweblib"), false);
        }

        private static Dictionary<string, string> Le(string arquivo)
        {
            return File.ReadAllLines(arquivo).ToDictionary(l => l.Substring(0, l.IndexOf(" = ")), l => l.Substring(l.IndexOf(" = ") + 3));
        }

        /// <summary>
        /// The POS's request, run the way ConfigViewModel.ProcessQuadaNexFile runs it; returns
        /// VerificaArquivo's status when it fails, else ExecutaTransac's.
        /// </summary>
        private static int Processa(string campos, List<Info> resultado = null)
        {
            File.Delete(Sts);
            File.Delete(Resp);
            File.WriteAllText(Req, campos + "999-999 = 0\n");
            var pgt = new PGTransacao();
            var arq = new ArquivoIntPos();
            int ret = arq.VerificaArquivo(pgt);
            Assert.False(File.Exists(Req));
            if (ret != 0)
            {
                arq.GeraArquivoResp(pgt, ret);
                return ret;
            }
            ret = pgt.ExecutaTransac();
            resultado = resultado ?? new List<Info>();
            pgt.GetResult(resultado);
            pgt.FinalizaTransacao((short)ret, pgt, resultado);
            arq.GeraArquivoResp(resultado, pgt);
            return ret;
        }

        [Fact]
        public void Crt_EchoesStatusAndAnswersWithTheLibraryResult()
        {
            var resultado = new List<Info>();
            Assert.Equal(0, Processa("000-000 = CRT\n001-000 = 41\n003-000 = 1500\n731-000 = 1\n732-000 = 1\n", resultado));

            Assert.Equal(new[] { "000-000 = CRT", "001-000 = 41", "999-999 = 0" }, File.ReadAllLines(Sts));
            var resp = Le(Resp);
            string nsu = PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.AUTHSYSLOC, resultado);
            string host = PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.HOSTDATETIME, resultado);
            Assert.Equal("CRT", resp["000-000"]);
            Assert.Equal("41", resp["001-000"]);
            Assert.Equal("1500", resp["003-000"]);
            Assert.Equal("0", resp["009-000"]);
            Assert.Equal("10", resp["011-000"]);   // TR_EMISSOR_CRED_A_VISTA: credit card, cash
            Assert.Equal(nsu, resp["012-000"]);
            Assert.Equal(PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.AUTHCODE, resultado), resp["013-000"]);
            // FINALIZACAO: host date DDMMYYYY + hhmm + NSU, kept for the CNF that must send it back
            string codControle = host.Substring(6, 2) + host.Substring(4, 2) + host.Substring(0, 4) + host.Substring(8, 4) + nsu;
            Assert.Equal(codControle, resp["027-000"]);
            using (var sessao = NHibernateHelper.OpenSession())
                Assert.Equal(codControle, Parametro.GetParametro(new ParametroDAO(sessao), "CodControle"));
            var recibo = PGTransacao.ProcuraItemNaListaPWInfo((PWINFO)82, resultado).Split('\r');
            Assert.Equal(recibo.Length.ToString(), resp["028-000"]);
            Assert.Equal("\"" + recibo[0] + "\"", resp["1029-001"]);
        }

        // A pre-dated sale (financing type 4) sends its date (024, DDMMYYYY) to the library as PREDATE,
        // DDMMYY, and the answer gives it back.
        [Fact]
        public void PreDatedCrt_SendsThePreDateAndAnswersIt()
        {
            var resultado = new List<Info>();
            Assert.Equal(0, Processa("000-000 = CRT\n001-000 = 42\n003-000 = 1500\n018-000 = 3\n024-000 = 15082030\n731-000 = 1\n732-000 = 4\n", resultado));

            Assert.Equal("150830", PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.PREDATE, resultado));
            Assert.Equal("15082030", Le(Resp)["024-000"]);
        }

        // An optional field sent empty, as the payment type (749) may be, is taken as absent.
        [Fact]
        public void CrtWithAnEmptyPaymentType_GoesThrough()
        {
            Assert.Equal(0, Processa("000-000 = CRT\n001-000 = 43\n003-000 = 1500\n731-000 = 1\n732-000 = 1\n749-000 = \n"));
        }

        // The CNF carries the FINALIZACAO of the sale: with it the library's pending sale is
        // confirmed (the next sale goes through); with another code it is refused (104) and stays
        // pending.
        [Theory]
        [InlineData(true, 0, 0)]
        [InlineData(false, 104, -2599)]
        public void Cnf_ConfirmsOnlyWithTheStoredControlCode(bool mesmoCodigo, int esperado, int proximaVenda)
        {
            Assert.Equal(0, Processa("000-000 = CRT\n001-000 = 1\n003-000 = 990\n731-000 = 2\n"));
            string codControle = Le(Resp)["027-000"];

            Assert.Equal(esperado, Processa($"000-000 = CNF\n001-000 = 2\n027-000 = {(mesmoCodigo ? codControle : "010120000000123")}\n"));
            if (!mesmoCodigo)
                Assert.Contains("CONFIRMACAO INVALIDO", Le(Resp)["030-000"]);

            Assert.Equal(proximaVenda, Processa("000-000 = CRT\n001-000 = 3\n003-000 = 100\n731-000 = 2\n"));
        }

        [Theory]
        [InlineData("001-000 = 5\n003-000 = 100\n")]                         // no command
        [InlineData("000-000 = CRT\n003-000 = 100\n")]                       // CRT without identification
        [InlineData("000-000 = CRT\n001-000 = 5\n")]                         // CRT without amount
        [InlineData("000-000 = CNC\n001-000 = 5\n003-000 = 100\n")]          // CNC without NSU
        public void RequestMissingARequiredField_IsAnsweredWith2002(string campos)
        {
            Assert.Equal(-2002, Processa(campos));
            Assert.Equal("2", Le(Resp)["009-000"]);
        }
    }
}
