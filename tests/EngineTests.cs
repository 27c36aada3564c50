using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using DAO.GartaFen;
using DAO.Helpers;
using Newtonsoft.Json;
using SDKGartaFen.Entities;
using Stubs.Api;
using Xunit;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Enums;
using static BO.GartaFen.ValueObjects.Enums;

namespace Tests
{
    /// <summary>
    /// 006's engine (ConfigViewModel). On Linux its loop can't take a step: ProcessPaymentLoop first
    /// writes TefStatusTransacao, whose setter goes through UiThreadInvoker (WPF's Dispatcher), so the
    /// tests run the loop's step methods, one a pass, as its switch runs them for the status of the
    /// payment CheckPendingPayments picks (whose database check itself stops at the hidden-string id).
    /// The card operation (PaymentFlow.ExecuteOperation) opens CaptureWindow and can't run here either,
    /// nor the IntPos poll (ProcessQuadaNexFile makes an ApplicationController, i.e. CaptureWindow, first;
    /// tests/ClienteTests.cs runs the file exchange the way it does).
    /// </summary>
    [Collection("Cliente")]
    public class EngineTests
    {
        private readonly ConfigViewModel _engine;

        public EngineTests()
        {
            Environment.SetEnvironmentVariable("GARTAFEN_API_URL", ApiStandIn.Start());
            lock (ApiStandIn.Estado)
            {
                Aplicacao.TerminalFisicoId = ApiStandIn.Estado.NovoId();
                Aplicacao.TerminalFisicoKey = "chave-engine-" + Aplicacao.TerminalFisicoId;
                ApiStandIn.Estado.Chaves[Aplicacao.TerminalFisicoKey] = new JsonObject { ["id"] = Aplicacao.TerminalFisicoId };
            }
            // The loop takes the first unfinished payment: one a test left on the way is ended first.
            using (var session = NHibernateHelper.OpenSession())
            {
                var dao = new PagamentoExternoDAO(session);
                for (PagamentoExterno pagamentoExterno = dao.GetNaoFinalizado(); pagamentoExterno != null; pagamentoExterno = dao.GetNaoFinalizado())
                {
                    pagamentoExterno.PagamentoExternoStatusLocal = (byte)PagamentoExternoStatusLocal.End;
                    dao.Update(pagamentoExterno);
                }
            }
            // The engine as the main window makes it after an update (no start sequence), with its SDK.
            _engine = new ConfigViewModel(true);
            _engine.SetGartaFenAmbiente(Aplicacao.GartaFenAmbiente, a => { });
        }

        /// <summary>
        /// A sale as the API holds it (Pendente) and as the payments queue brings it.
        /// </summary>
        private static JsonObject PagamentoNaApi()
        {
            lock (ApiStandIn.Estado)
            {
                int id = ApiStandIn.Estado.NovoId();
                var pagamento = new JsonObject
                {
                    ["id"] = id, ["tipo"] = 5, ["origem"] = 5, ["adquirente"] = "rede",
                    ["pagamentoExternoStatus"] = new JsonObject { ["id"] = 5, ["nome"] = "Pendente" },
                    ["pessoa"] = new JsonObject { ["id"] = ApiStandIn.Estado.NovoId(), ["cpfCnpj"] = "12345678901", ["pessoaJuridica"] = false, ["pessoaStatus"] = new JsonObject { ["id"] = 2 } },
                    ["intencaoVenda"] = new JsonObject
                    {
                        ["id"] = ApiStandIn.Estado.NovoId(), ["valorFinal"] = 15.5, ["quantidadeParcelas"] = 1,
                        ["formaPagamento"] = new JsonObject { ["id"] = 22 }, ["intencaoVendaStatus"] = new JsonObject { ["id"] = 10 }
                    }
                };
                ApiStandIn.Estado.PagamentosExternos.Add(pagamento);
                return (JsonObject)pagamento.DeepClone();
            }
        }

        /// <summary>
        /// Stores the payment the way ProcessTefMessageAsync stores a queue message's payment.
        /// </summary>
        private static void GuardaComoAFila(JsonObject mensagem)
        {
            var gartaFenPagamentoExterno = JsonConvert.DeserializeObject<GartaFenPagamentoExterno>(mensagem.ToJsonString(), new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore });
            using (var session = NHibernateHelper.OpenSession())
            {
                var dao = new PagamentoExternoDAO(session);
                PagamentoExterno pagamentoExterno = PagamentoExterno.Create(gartaFenPagamentoExterno);
                var intencaoVendaDao = new IntencaoVendaDAO(session);
                IntencaoVenda intencaoVenda = IntencaoVenda.Create(gartaFenPagamentoExterno.intencaoVenda);
                intencaoVendaDao.Insert(intencaoVenda);
                intencaoVenda.Add(pagamentoExterno);
                dao.Insert(pagamentoExterno);
            }
        }

        // The step ProcessPaymentLoop's switch runs for each local status.
        private static readonly Dictionary<byte, string> Passos = new Dictionary<byte, string>
        {
            [0] = "MarkPaymentQueued", [5] = "SetPaymentInOperation", [10] = "MarkPaymentAwaitingTef", [15] = "RunTefTransaction",
            [20] = "MarkTefTransactionDone", [25] = "ConfirmPaymentOnServer", [40] = "FinalizePayment", [45] = "EvaluateFinalization",
            [50] = "ConfirmTefResult", [55] = "MarkPaymentFailed"
        };

        /// <summary>
        /// One pass of the loop over the payment CheckPendingPayments picks (GetNaoFinalizado); returns
        /// the status it was at, or null when there is none left.
        /// </summary>
        private byte? Passo(NHibernate.ISession session)
        {
            PagamentoExterno pagamentoExterno = new PagamentoExternoDAO(session).GetNaoFinalizado();
            if (pagamentoExterno == null)
            {
                return null;
            }
            byte status = pagamentoExterno.PagamentoExternoStatusLocal;
            typeof(ConfigViewModel).GetMethod(Passos[status], BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_engine, new object[] { pagamentoExterno, session });
            return status;
        }

        private static JsonObject NaApi(int id)
        {
            lock (ApiStandIn.Estado)
            {
                return (JsonObject)ApiStandIn.Estado.PagamentosExternos.First(p => (int)p["id"] == id).DeepClone();
            }
        }

        // A query for the pending payment that keeps failing (a closed session) reaches the caller, whose
        // task ends, and the next status tick asks again.
        [Fact]
        public void PendingPaymentQueryThatFails_ReachesTheCaller()
        {
            var session = NHibernateHelper.OpenSession();
            session.Close();

            Assert.Throws<ObjectDisposedException>(() => new PagamentoExternoDAO(session).GetNaoFinalizado());
        }

        // A stored sale: set in operation on the API, the card operation, finalized on the API with the
        // receipt, End. The card operation stops on Linux at the capture window, after RunTefTransaction
        // saved its PROCESSAMENTO record: the next pass takes it as a terminal restarted during the
        // operation does, and finalizes the payment with that record's receipt.
        [Fact]
        public void StoredSale_IsSetInOperationOnTheApiAndFinalizedWithItsReceipt()
        {
            JsonObject mensagem = PagamentoNaApi();
            int id = (int)mensagem["id"];
            GuardaComoAFila(mensagem);

            using (var session = NHibernateHelper.OpenSession())
            {
                Assert.Equal((byte?)0, Passo(session));
                Assert.Equal((byte?)5, Passo(session));
                Assert.Equal(10, (int)NaApi(id)["pagamentoExternoStatus"]["id"]);
                Assert.Equal((byte?)10, Passo(session));

                var erro = Assert.Throws<TargetInvocationException>(() => Passo(session));
                Assert.Contains("PresentationFramework", erro.InnerException.Message);

                var vistos = new List<byte?>();
                for (byte? status = Passo(session); status != null; status = Passo(session))
                {
                    vistos.Add(status);
                }
                Assert.Equal(new byte?[] { 15, 40, 45, 50, 55 }, vistos);
            }

            JsonObject naApi = NaApi(id);
            Assert.Equal(15, (int)naApi["pagamentoExternoStatus"]["id"]);
            using (var session = NHibernateHelper.OpenSession())
            {
                PagamentoExterno pagamentoExterno = new PagamentoExternoDAO(session).GetById(id);
                Assert.Equal((byte)PagamentoExternoStatusLocal.End, pagamentoExterno.PagamentoExternoStatusLocal);
                Transacao processamento = pagamentoExterno.Transacoes.Single(t => t.Tipo == (byte)TransacaoTipo.PROCESSAMENTO);
                Assert.StartsWith("FLUXOCOMPLETO", processamento.Recebido);
                Assert.Equal(processamento.Recebido, naApi["comprovanteAdquirente"].ToString());
                Assert.Equal(200, pagamentoExterno.Transacoes.Single(t => t.Tipo == (byte)TransacaoTipo.FINALIZAR).Retorno);
            }
        }

        /// <summary>
        /// A sale the queue brought, in operation on the API, with what the card step stores of the
        /// library's last operation (PaymentFlow.ProcessResults' entries, RetExecTransac): left at 20.
        /// </summary>
        private int GuardaComResultado()
        {
            JsonObject mensagem = PagamentoNaApi();
            int id = (int)mensagem["id"];
            lock (ApiStandIn.Estado)
            {
                ApiStandIn.Estado.PagamentosExternos.First(p => (int)p["id"] == id)["pagamentoExternoStatus"] = new JsonObject { ["id"] = 10 };
            }
            GuardaComoAFila(mensagem);
            string recibo = string.Concat(Fluxos.ResultsEnviados.Where(i => i.Ret == 0).Select(i => $"<New Info {i.PwInfo} = {i.Value}" + Environment.NewLine));
            using (var session = NHibernateHelper.OpenSession())
            {
                var dao = new PagamentoExternoDAO(session);
                PagamentoExterno pagamentoExterno = dao.GetById(id);
                Transacao processamento = Transacao.CreateTEFTransaction();
                pagamentoExterno.Add(processamento);
                processamento.Recebido = (string)typeof(ConfigViewModel).GetMethod("BuildReceiptText", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_engine, new object[] { pagamentoExterno, recibo });
                processamento.Retorno = Fluxos.RetExecTransac;
                pagamentoExterno.PagamentoExternoStatusLocal = 20;
                dao.Update(pagamentoExterno);
            }
            return id;
        }

        // The payment library (stand-in) refuses the sale: an earlier one still awaits confirmation. At
        // 25 the engine asks the API for the pending one by its NSU: when the engine itself finalized it
        // there (its result's AUTLOCREF), it is confirmed in the library and the payment goes back to the
        // card step (15); unknown, the refusal is finalized on the API and the payment ends.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SaleRefusedAsPending_IsRetriedOnlyWhenTheApiKnowsThePendingOne(bool pendenteNaApi)
        {
            Fluxos.FluxoInit(Path.Combine(Aplicacao.DiretorioData, "pgweblib"), false);
            Fluxos.Clear();
            Fluxos.ParamsAdd(PWINFO.TOTAMNT, "1000");
            Fluxos.ParamsAdd(PWINFO.CARDTYPE, "2");
            Assert.True(Fluxos.FluxoPrincipal(PWOPER.SALE));
            string locRefPendente = Fluxos.ResultsEnviadosToString(PWINFO.AUTLOCREF);
            lock (ApiStandIn.Estado)
            {
                ApiStandIn.Estado.PagamentosExternos.RemoveAll(p => p["trnNsu"]?.ToString() == locRefPendente);
            }
            if (pendenteNaApi)
            {
                // The approved sale's payment runs to its end: finalized on the API with its result, and
                // left unconfirmed in the library (ConfirmTefResult's CNFREQ check meets a hidden-string id).
                GuardaComResultado();
                using (var session = NHibernateHelper.OpenSession())
                {
                    while (Passo(session) != null)
                    {
                    }
                }
            }

            Assert.False(Fluxos.FluxoPrincipal(PWOPER.SALE));
            int id = GuardaComResultado();
            using (var session = NHibernateHelper.OpenSession())
            {
                PagamentoExterno pagamentoExterno = new PagamentoExternoDAO(session).GetById(id);
                Assert.Equal((byte?)20, Passo(session));
                Assert.Equal((byte?)25, Passo(session));
                if (pendenteNaApi)
                {
                    Assert.Equal(15, pagamentoExterno.PagamentoExternoStatusLocal);
                    Assert.DoesNotContain(pagamentoExterno.Transacoes, t => t.Tipo == (byte)TransacaoTipo.PROCESSAMENTO);
                    Assert.True(Fluxos.FluxoPrincipal(PWOPER.SALE));
                }
                else
                {
                    var vistos = new List<byte?>();
                    for (byte? status = Passo(session); status != null; status = Passo(session))
                    {
                        vistos.Add(status);
                    }
                    Assert.Equal(new byte?[] { 40, 45, 50, 55 }, vistos);
                    Assert.Equal((byte)PagamentoExternoStatusLocal.End, pagamentoExterno.PagamentoExternoStatusLocal);
                    Assert.Equal(-2599, pagamentoExterno.Transacoes.Single(t => t.Tipo == (byte)TransacaoTipo.PROCESSAMENTO).Retorno);
                    Assert.Contains("RESULTMSG = TRANSACAO PENDENTE", NaApi(id)["comprovanteAdquirente"].ToString());
                }
            }
        }

        // The print handler's network printer (TCP port 9100): the template's command bytes and the
        // accented text reach it unchanged.
        [Fact]
        public void PrintIntent_ReachesTheNetworkPrinterByteForByte()
        {
            var impressora = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 9100);
            impressora.Start();
            var recebido = System.Threading.Tasks.Task.Run(() =>
            {
                using var cliente = impressora.AcceptTcpClient();
                var bytes = new MemoryStream();
                cliente.GetStream().CopyTo(bytes);
                return bytes.ToArray();
            });
            var intencao = new GartaFenIntencaoImpressao { conteudo = "Café", impressora = new Impressora { impressoraTemplate = new ImpressoraTemplate { comandoPre = "27;200" } } };

            Assert.True(ReceiptPrinter.PrintToTcpPrinter(intencao, "127.0.0.1"));

            Assert.True(recebido.Wait(10000));
            impressora.Stop();
            // Latin-1 maps each byte to the char of the same number: 27, 200, then "Café" with é as 0xE9.
            Assert.Contains("\u001b\u00c8Café", System.Text.Encoding.Latin1.GetString(recebido.Result));
        }
    }
}
