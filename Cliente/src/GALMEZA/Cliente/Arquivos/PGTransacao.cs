/*
 * Runs one payment-terminal operation through the static Fluxos flow and the PGWebLib calls, then
 * copies the PWINFO values that come back onto a PGTransacao. ExecutaTransac clears Fluxos and
 * adds the automation identity and language parameters. It then branches on comando: a sale, a
 * cancellation, an administrative operation, a customer document capture, or confirming or undoing
 * the previous transaction. GetResult gathers the returned Info items into a list.
 * FinalizaTransacao reads that list through ProcuraItemNaListaPWInfo to fill the output fields and
 * stores network, operation, confirmation status, references and a control code through
 * GravaDados. A later CNF or NCN call checks those stored values in ValidaConfirmacao and reloads
 * them in RecuperaConfirma before PW_iConfirmation is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using Common.Util;
using DAO.GartaFen;
using DAO.Helpers;
using Zenriria.Lib.Entities;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Enums;
using NHibernate;
using GALMEZA.Cliente.ValueObjects;
using BO.ClienteLib.ValueObjects;

namespace GALMEZA.Cliente.Arquivos
{
    /// <summary>
    /// Holds both the request read from the caller and the results written back. FinalizaTransacao
    /// takes the target as a separate transacaoFin argument. Unprefixed fields inside it
    /// (statusResult, mensagemOperador, nsuOrigital, identificacaoCliente and others) are read from
    /// this instance, while results are written to transacaoFin.
    /// </summary>
    public class PGTransacao
    {
        /// <summary>
        /// Returned by FinalizaTransacao when no result items came back for a command that needs
        /// them, and by CapturaDeDados when the pinpad entry ends with any non-validation error.
        /// </summary>
        private const string MSG_CANCEL = "\r OPERACAO CANCELADA";
        /// <summary>
        /// Set by CapturaDeDados when the CPF check fails, and also when storing the captured text
        /// throws.
        /// </summary>
        private const string MSG_CPFINVALIDO = "\r    CPF INVALIDO";
        private const string MSG_CNPJINVALIDO = "\r   CNPJ INVALIDO";
        /// <summary>
        /// Operator message left by CapturaDeDados after a successful entry; FinalizaTransacao
        /// returns it unchanged for the CDP command.
        /// </summary>
        private const string MSG_CAPTURA_REAL = "\r CAPTURA REALIZADA";
        /// <summary>
        /// Sent in place of the automation name, version or developer when the matching field is
        /// null or empty, so each of these three parameters is always added.
        /// </summary>
        private const string MSG_NAOINFORMADO = "NAO INFORMADO";

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string comando { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string identificacao { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public double docFiscal { get; set; }

        /// <summary>
        /// ATV,CNF,CRT,ADM,CNC
        /// </summary>
        public string valTransac { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public int moeda { get; set; }

        /// <summary>
        /// CRT debito
        /// </summary>
        public char entidadeCliente { get; set; }

        /// <summary>
        /// CRT debito
        /// </summary>
        public string identificacaoCliente { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int statusResult { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string redeAdq { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int tipoTransac { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string nsu { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string codAut { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string horaDataHost { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string horaDataLocal { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int tipoParcelas { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int quantidadeParcelas { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string dataComprovante { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string horaComprovante { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public double dataPreDatado { get; set; }

        /// <summary>
        /// CNC
        /// </summary>
        public string nsuOrigital { get; set; }

        /// <summary>
        /// CNC
        /// </summary>
        public double dataHoraOriginal { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string codControle { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int tamanhoVia { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string viaUnicaDoComprovante { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string mensagemOperador { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string nomeDoCartao { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public int indiceEstabelecimento { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int capacidadeAutomacao { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string valorOriginal { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string valorTroco { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string valorDesconto { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public int tamanhoCupom { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string cupomReduzido { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int tamanhoViaCliente { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string viaCliente { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int tamanhoViaEstabelecimento { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string viaEstabelecimento { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string empresaAutomacao { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public double dataHoraFiscal { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string numeroLogicoTerminal { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string codigoEstabelecimento { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string dadosAdd1 { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string dadosAdd2 { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string dadosAdd3 { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string dadosAdd4 { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string idiomaCliente { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string taxaServico { get; set; }

        /// <summary>
        /// ATV 
        /// </summary>
        public string taxaEmbarque { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int statusConfirmacao { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int operacao { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public int tipoCartao { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public int tipoFinanciamento { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int versaoInterface { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public double grupoTransac { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string nomeAutomacao { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string versaoAutomacao { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public int viasComprovantes { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string registroCerticacao { get; set; }

        /// <summary>
        /// TodoS OS
        /// </summary>
        public string indiceRedeAdq { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string numeroCartao { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string nomeCliente { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string nomeProduto { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string valorDevido { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string valorReajustado { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string dataVencimento { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string nomeDoCartaoPradronizado { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public int formaDePagamento { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public int identificacaoPortadorCarteiraDig { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public int quantidadeSplitPag { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string[] valoresSplitPag { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string CPFCNPJEntidadePagadora { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string NomeEntidadePagadora { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string referenciaLocalTrn { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string referencialZenririaTrn { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string idEstabelecimento { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public double modoConfirma { get; set; }

        /// <summary>
        /// ATV
        /// </summary>
        public string mensagemTela { get; set; }

        /// <summary>
        /// Installed as Fluxos.CancelarOperacaoFunc at the start of every ExecutaTransac call. It
        /// always returns false.
        /// </summary>
        public bool Cancelar()
        {
            return false;
        }

        /// <summary>
        /// Entry point for one command. The returned code is also left in statusResult, and
        /// FinalizaTransacao later reads it from there. For example, CRT sets operacao and runs a
        /// SALE, and an unknown or null comando returns ERR_INVALID_COMMAND without calling the
        /// library. ATV only adds the common parameters and returns 0.
        /// </summary>
        public int ExecutaTransac()
        {
            var res = true;
            // Reset first because every branch below either assigns statusResult or relies on it
            // staying 0 for success, as ADM does when FluxoPrincipal returns true.
            statusResult = 0;

            // The callback is set and Fluxos is cleared before any ParamsAdd in this call, so the
            // parameters that follow are added to a cleared flow. The developer name is cut to its
            // first 50 characters, so a 60-character name sends only characters 0 to 49. The
            // capability bitmask is converted by Conversao, and docFiscal is sent as its ToString
            // text.
            Fluxos.CancelarOperacaoFunc = Cancelar;
            Fluxos.Clear();

            // Nome da Automacao
            if (string.IsNullOrEmpty(nomeAutomacao))
                Fluxos.ParamsAdd(PWINFO.AUTOMACAO_COMERCIAL_NOME, MSG_NAOINFORMADO);
            else
                Fluxos.ParamsAdd(PWINFO.AUTOMACAO_COMERCIAL_NOME, nomeAutomacao);

            // Versão da Automação
            if (string.IsNullOrEmpty(versaoAutomacao))
                Fluxos.ParamsAdd(PWINFO.AUTOMACAO_COMERCIAL_VERSAO, MSG_NAOINFORMADO);
            else
                Fluxos.ParamsAdd(PWINFO.AUTOMACAO_COMERCIAL_VERSAO, versaoAutomacao);

            // Empresa da Automação
            if (string.IsNullOrEmpty(empresaAutomacao))
                Fluxos.ParamsAdd(PWINFO.AUTOMACAO_COMERCIAL_DESENVOLVEDORA, MSG_NAOINFORMADO);
            else
                Fluxos.ParamsAdd(PWINFO.AUTOMACAO_COMERCIAL_DESENVOLVEDORA,
                    empresaAutomacao.Substring(0, (empresaAutomacao.Length <= 50) ? empresaAutomacao.Length : 50));                

            // Converte a capacidade da Automacao            
            Fluxos.ParamsAdd(PWINFO.AUTOMACAO_COMERCIAL_CAPACIDADES, Conversao.ConverteCapacidadeAut(capacidadeAutomacao));

            // Documento Fiscal                
            Fluxos.ParamsAdd(PWINFO.AUTDOC, docFiscal.ToString());

            // Define o idioma do cliente no arquivo de parametros
            int auxIdioma;
            // The language parameter is added only when idiomaCliente is not null. "en" maps to 1,
            // "es" maps to 2, and "pt" or any other text maps to 0, so an unrecognised code still
            // sends 0.
            if (idiomaCliente != null)
            {
                auxIdioma = 0;
                switch (idiomaCliente)
                {
                    case "pt":
                        break;
                    case "en":
                        auxIdioma = 1;
                        break;
                    case "es":
                        auxIdioma = 2;
                        break;
                }
                Fluxos.ParamsAdd(PWINFO.PWINFO_IDIOMAEMV, auxIdioma.ToString());
            }

            // The log line is written before the switch and the result line after it, so every
            // command, including an invalid one, leaves both entries.
            LogQuadaNexClient.LogTransac("ExecutaTransac", $"Comando = {comando}");
            switch (comando)
            {
                case "ATV":
                    break;
                // CNF and NCN run the same steps and differ only in the confirma flag. GetResult
                // fills the list, ValidaConfirmacao checks the stored parameters, and
                // RecuperaConfirma loads the references without replacing them from the results.
                // ConfirmaTransac then uses AUTOCONF for CNF or AUTOREV for NCN. A nonzero
                // validation code skips the library call and becomes the return value.
                case "CNF":
                    using (ISession sessao = NHibernateHelper.OpenSession())
                    {
                        var resultado = new List<Info>();
                        var parametroDAO = new ParametroDAO(sessao);

                        GetResult(resultado);

                        statusResult = ValidaConfirmacao(parametroDAO);
                        if (statusResult != 0)
                            break;
                        RecuperaConfirma(this, parametroDAO, resultado, false);
                        ConfirmaTransac(this, true,false);

                        break;
                    }
                // Same path as CNF, except that ConfirmaTransac is told not to confirm, so the
                // AUTOREV flag is sent.
                case "NCN":
                    using (ISession sessao = NHibernateHelper.OpenSession())
                    {
                        var resultado = new List<Info>(); //cria lista para receber info das operaçoes
                        var parametroDAO = new ParametroDAO(sessao);

                        GetResult(resultado);

                        statusResult = ValidaConfirmacao(parametroDAO);
                        if (statusResult != 0)
                            break;
                        RecuperaConfirma(this, parametroDAO, resultado, false);
                        ConfirmaTransac(this, false, false);
                        break;

                    }
                // Captures a CPF or CNPJ on the pinpad. No Fluxos flow runs, so the common
                // parameters added above are not sent for this command.
                case "CDP":
                    statusResult = CapturaDeDados();
                    break;
                // CheckVoidType receives redeAdq by reference and may rewrite it; the rewritten
                // name is stored back before Transacao reads redeAdq to send CARDLABEL. When it
                // returns no operation, the cancellation runs as PWOPER.REVERSE.
                case "CNC":
                    var strRedeAdq = redeAdq;
                    var redePWOper = Common.Util.PWHelper.CheckVoidType(ref strRedeAdq);
                    redeAdq = strRedeAdq;
                    if (redePWOper != null)
                    {                        
                        statusResult = Transacao(redePWOper.Value);
                    }
                    else
                    {
                        statusResult = Transacao(PWOPER.REVERSE);
                    }                    
                    break;
                // The numeric operacao picks the administrative operation. statusResult takes
                // Fluxos.Ret only when the flow reports failure and otherwise stays 0.
                case "ADM":
                    res = Fluxos.FluxoPrincipal(SelecionaPWOperADM(operacao));
                    if (!res)
                        statusResult = Fluxos.Ret;
                    break;
                case "CRT":                    
                    operacao = (int)OperacaoEx.TransacaoBasica;
                    statusResult = Transacao(PWOPER.SALE);
                    break;
                default:
                    statusResult = (int)ErrPGClient.ERR_INVALID_COMMAND;
                    break;
            }
            LogQuadaNexClient.LogTransac("ExecutaTransac", $"StatusResult = {statusResult}");
            return statusResult;            
        }

        /// <summary>
        /// Calls PW_iPPAbort with false. The return code is only logged and does not change
        /// statusResult.
        /// </summary>
        public void FinalizaTransacPP()
        {
            var retorno = 0;
            retorno = PGWebLib.PW_iPPAbort(false);            
            LogQuadaNexClient.LogTransac("FinalizaTransacPP", $"StatusResult = {retorno}");
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so calling this twice with one list
        /// duplicates entries. ProcuraItemNaListaPWInfo would then return the first copy of each.
        /// Each SESSAO_ID item overwrites Aplicacao.SessionId, so the last one seen wins. After the
        /// loop the idle processing time is refreshed the same way GetIdleProcTime does it.
        /// </summary>
        public void GetResult(List<Info> resultado)
        {
            Fluxos.FluxoGetResultPwInfos();
            foreach (Info info in Fluxos.ResultsEnviadosComSucesso)
            {
                if (info.PwInfo.Equals(PWINFO.SESSAO_ID))
                    Aplicacao.SessionId = info.Value;
                LogQuadaNexClient.LogTransac("GetResult", string.Format("info -> {0} = {1}", info.PwInfo, info.Value));
                resultado.Add(info);
            }
            Fluxos.FluxoIdleProcTime();
            Aplicacao.IdleProcTime = Fluxos.IdleProcTime;
        }

        /// <summary>
        /// Asks Fluxos to refresh its idle processing time and copies the value into
        /// Aplicacao.IdleProcTime.
        /// </summary>
        public void GetIdleProcTime()
        {
            Fluxos.FluxoIdleProcTime();
            Aplicacao.IdleProcTime = Fluxos.IdleProcTime;
        }

        /// <summary>
        /// Builds the operator message and the output fields from the result list. ret is the
        /// library return code and only picks the layout of mensagemTela. An empty list returns
        /// MSG_CANCEL, except for CDP, NCN and CNF. A statusResult from 1 to 999 returns its
        /// ErrPGClient description. CDP returns this.mensagemOperador. All other paths open a
        /// session, fill transacaoFin, persist values through GravaDados and return mensagemTela.
        /// </summary>
        public string FinalizaTransacao(short ret, PGTransacao transacaoFin, List<Info> resultado)
        {
            string pwCNF, pwRET;
            GravaDados gravaDados = new GravaDados();

            if (resultado.Count == 0 && !(transacaoFin.comando.Equals("CDP") || transacaoFin.comando.Equals("NCN") || transacaoFin.comando.Equals("CNF")))
            {
                LogQuadaNexClient.LogTransac("FinalizaTransacao", MSG_CANCEL);
                transacaoFin.mensagemOperador = MSG_CANCEL;
                return MSG_CANCEL;
            }
            // Uses this instance's statusResult. Values of 0 or less, or 1000 and above, give null
            // from VerificaErroClient, so negative library codes fall through to the full result
            // mapping below.
            if (statusResult != 0)
            {
                var retErro  = VerificaErroClient(statusResult);
                if (retErro != null)
                {
                    transacaoFin.mensagemOperador = retErro;                    
                    return retErro;
                }                
            }
            if (transacaoFin.comando.Equals("CDP"))
            {
                transacaoFin.mensagemOperador = mensagemOperador;
                return mensagemOperador;
            }

            using (ISession sessao = NHibernateHelper.OpenSession())
            {
                var parametroDAO = new ParametroDAO(sessao);

                pwCNF = ProcuraItemNaListaPWInfo(PWINFO.CNFREQ, resultado);
                pwRET = ProcuraItemNaListaPWInfo(PWINFO.RESULTMSG, resultado);

                // A mensagemTela already set by the caller is kept. Otherwise ret -2497, -2493 and
                // 0 show RESULTMSG alone, -2596 appends the CNFREQ value in brackets, and any
                // other code appends ret itself. For example, RESULTMSG "X" with ret -5 gives "X",
                // a line break and then "[-5]" after padding.
                if (string.IsNullOrEmpty(transacaoFin.mensagemTela))
                {
                    if ((ret == -2497) || (ret == -2493) || (ret == 0))
                        transacaoFin.mensagemTela = ProcuraItemNaListaPWInfo(PWINFO.RESULTMSG, resultado);                        
                    else if (ret == -2596)
                    {
                        transacaoFin.mensagemTela = $"{pwRET}\r\n        [{pwCNF}]";
                    }
                    else transacaoFin.mensagemTela = $"{pwRET}\r\n      [{ret}]";
                }

                // On success the displayed code comes from DSPCODE. Convert.ToInt32 turns a
                // missing (null) DSPCODE into 0. A nonzero statusResult is copied through
                // unchanged.
                transacaoFin.statusResult = statusResult == 0
                    ? Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.DSPCODE, resultado))
                    : statusResult;

                transacaoFin.nsu = ProcuraItemNaListaPWInfo(PWINFO.AUTHSYSLOC, resultado);
                transacaoFin.mensagemOperador = transacaoFin.mensagemTela;
                // The CARDLABEL text is passed through Util.Truncate with length 8 before the name
                // conversion. The one special label is replaced by "GERAL", and a null conversion
                // becomes "?", so redeAdq is never null when GravaRede and the index conversion
                // run.
                transacaoFin.redeAdq =
                    Conversao.ConverteNomeRedeAdq(Util.Truncate(ProcuraItemNaListaPWInfo(PWINFO.CARDLABEL, resultado), 8),
                        false);
                if (transacaoFin.redeAdq != null)
                {
                    if (transacaoFin.redeAdq.Equals("QUADANEX&NET")) //Trata geral
                        transacaoFin.redeAdq = "GERAL";
                }
                else transacaoFin.redeAdq = "?";
                gravaDados.GravaRede(transacaoFin.redeAdq, parametroDAO); //grava rede ultima transac para confimação
                transacaoFin.indiceRedeAdq = Conversao.CovenverteNomeRede2Indice(transacaoFin.redeAdq);
                // Each optional result field below is copied only when present. Absent items leave
                // whatever transacaoFin already held, and they are never cleared.
                if (ProcuraItemNaListaPWInfo(PWINFO.CARDTYPE, resultado) != null)
                    transacaoFin.tipoCartao = Convert.ToInt32(Conversao.ConverteTipoCartao(
                        Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.CARDTYPE, resultado)),
                        false));
                if (ProcuraItemNaListaPWInfo(PWINFO.FINTYPE, resultado) != null)
                    transacaoFin.tipoFinanciamento =
                        Convert.ToInt32(Conversao.ConverteTipoFinac(
                            Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.FINTYPE, resultado)), false));
                if (ProcuraItemNaListaPWInfo(PWINFO.TROCO, resultado) != null)
                    transacaoFin.valorTroco = ProcuraItemNaListaPWInfo(PWINFO.TROCO, resultado);
                if (ProcuraItemNaListaPWInfo(PWINFO.DESCONTO, resultado) != null)
                    transacaoFin.valorDesconto = ProcuraItemNaListaPWInfo(PWINFO.DESCONTO, resultado);
                if (ProcuraItemNaListaPWInfo(PWINFO.SALDO_DEVEDOR, resultado) != null)
                    transacaoFin.valorDevido = ProcuraItemNaListaPWInfo(PWINFO.SALDO_DEVEDOR, resultado);
                if (ProcuraItemNaListaPWInfo(PWINFO.VALOR_REAJUSTADO, resultado) != null)
                    transacaoFin.valorReajustado = ProcuraItemNaListaPWInfo(PWINFO.VALOR_REAJUSTADO, resultado);
                if (ProcuraItemNaListaPWInfo(PWINFO.INSTALLMENT, resultado) != null)
                    transacaoFin.quantidadeParcelas =
                        Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.INSTALLMENT, resultado));
                // Only a positive financing type sets tipoParcelas here: 1 for ADM_PARCELADO and 0
                // for any other positive type. The switch further down sets the same value again
                // for the two installment types.
                if (transacaoFin.tipoFinanciamento > 0)
                    transacaoFin.tipoParcelas = transacaoFin.tipoFinanciamento == (int)TipoFinanciamento.ADM_PARCELADO ? 1 : 0;
                // Without HOSTDATETIME the local clock is used. Otherwise the substrings read the
                // value as year in characters 0–3, month in 4–5, day in 6–7 and time in 8–13.
                // horaDataHost and horaDataLocal become DDMM plus hhmmss, dataComprovante becomes
                // DDMMYYYY, and horaComprovante becomes hhmmss. A value shorter than 14 characters
                // makes Substring throw.
                if (ProcuraItemNaListaPWInfo(PWINFO.HOSTDATETIME, resultado) == null)
                {
                    GeraDataTransac(transacaoFin);
                }
                else
                {
                    //pegar data e hora caso tenha                    
                    var dataHostDev = ProcuraItemNaListaPWInfo(PWINFO.HOSTDATETIME, resultado);
                    transacaoFin.horaDataHost = dataHostDev.Substring(6, 2) + dataHostDev.Substring(4, 2) +
                                                dataHostDev.Substring(8, 6);
                    transacaoFin.horaDataLocal = dataHostDev.Substring(6, 2) + dataHostDev.Substring(4, 2) +
                                                 dataHostDev.Substring(8, 6);
                    transacaoFin.dataComprovante = dataHostDev.Substring(6, 2) + dataHostDev.Substring(4, 2) +
                                                   dataHostDev.Substring(0, 4);
                    transacaoFin.horaComprovante = dataHostDev.Substring(8, 6);
                }
                switch (transacaoFin.tipoFinanciamento)
                {
                    case (int)TipoFinanciamento.ADM_PARCELADO:
                        transacaoFin.tipoParcelas = 1;
                        break;
                    case (int)TipoFinanciamento.ESTAB_PARCELADO:
                        transacaoFin.tipoParcelas = 0;
                        break;
                    default:
                        break;
                }
                // PREDATE is rebuilt as its first four characters, then "20", then characters 4–5,
                // and parsed as a number. For example, "123456" gives "12342056", stored as
                // 12342056.
                if (ProcuraItemNaListaPWInfo(PWINFO.PREDATE, resultado) != null)
                    transacaoFin.dataPreDatado =
                        Convert.ToDouble(
                            $"{ProcuraItemNaListaPWInfo(PWINFO.PREDATE, resultado).Substring(0, 4)}20{ProcuraItemNaListaPWInfo(PWINFO.PREDATE, resultado).Substring(4, 2)}");
                if (ProcuraItemNaListaPWInfo(PWINFO.PRODUCTLABEL, resultado) != null)
                    transacaoFin.nomeDoCartao = ProcuraItemNaListaPWInfo(PWINFO.PRODUCTLABEL, resultado);
                if (ProcuraItemNaListaPWInfo(PWINFO.CARDHOLDERNUMBER, resultado) != null)
                    transacaoFin.numeroCartao = ProcuraItemNaListaPWInfo(PWINFO.CARDHOLDERNUMBER, resultado);
                if (ProcuraItemNaListaPWInfo(PWINFO.CLIENTNAME, resultado) != null)
                    transacaoFin.nomeCliente = ProcuraItemNaListaPWInfo(PWINFO.CLIENTNAME, resultado);
                if (ProcuraItemNaListaPWInfo(PWINFO.PRODUCTNAME, resultado) != null)
                    transacaoFin.nomeProduto = ProcuraItemNaListaPWInfo(PWINFO.PRODUCTNAME, resultado);
                if (ProcuraItemNaListaPWInfo(PWINFO.DATADUEDATE, resultado) != null)
                    transacaoFin.dataVencimento = ProcuraItemNaListaPWInfo(PWINFO.DATADUEDATE, resultado);
                if (ProcuraItemNaListaPWInfo(PWINFO.STANDARD_PRODUCT_LABEL, resultado) != null)
                    transacaoFin.nomeDoCartaoPradronizado =
                        ProcuraItemNaListaPWInfo(PWINFO.STANDARD_PRODUCT_LABEL, resultado);
                // These values come from this instance, so when transacaoFin is a different object
                // the request values are carried into it. identificacaoCliente is copied only when
                // non-empty.
                transacaoFin.formaDePagamento = formaDePagamento;
                if (!string.IsNullOrEmpty(identificacaoCliente))
                    transacaoFin.identificacaoCliente = identificacaoCliente;
                // A USER_PORTADOR result item takes priority and is parsed as an integer. Without
                // it, the request's nonzero identificacaoPortadorCarteiraDig is kept.
                if ((ProcuraItemNaListaPWInfo(PWINFO.USER_PORTADOR, resultado) != null) ||
                    (identificacaoPortadorCarteiraDig != 0))
                {
                    transacaoFin.identificacaoPortadorCarteiraDig = ProcuraItemNaListaPWInfo(PWINFO.USER_PORTADOR, resultado) == null ? identificacaoPortadorCarteiraDig : Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.USER_PORTADOR, resultado));
                }
                // When the PGO_AUTCAP_EXTNSU bit is set in capacidadeAutomacao, the original NSU
                // is copied whole. Otherwise it is cut to its first 12 characters, so a
                // 15-character NSU keeps characters 0 to 11.
                if (nsuOrigital != null)
                {
                    if (((PGO_AUTCAP) (capacidadeAutomacao & (long)PGO_AUTCAP.PGO_AUTCAP_EXTNSU)).Equals(PGO_AUTCAP.PGO_AUTCAP_EXTNSU)) // capacidade estendida
                        transacaoFin.nsuOrigital = nsuOrigital;
                    else // ATENÇÃO: ESTOU limitando o NSU para 12 digitos ou ele ficara errado na transação do reservada (e talvez dê erro)
                        transacaoFin.nsuOrigital =
                            nsuOrigital.Length > 12 ? nsuOrigital.Substring(0, 12) : nsuOrigital;
                }
                if (entidadeCliente != 0)
                    transacaoFin.entidadeCliente = entidadeCliente;

                if (!string.IsNullOrEmpty(identificacaoCliente))
                    transacaoFin.identificacaoCliente = identificacaoCliente;

                // These two are assigned unconditionally, so they become null when the result list
                // lacks LOGICALNUMBER or MERCHANTCODE.
                transacaoFin.numeroLogicoTerminal = ProcuraItemNaListaPWInfo(PWINFO.LOGICALNUMBER, resultado);
                transacaoFin.codigoEstabelecimento = ProcuraItemNaListaPWInfo(PWINFO.MERCHANTCODE, resultado);

                //Usar so se transação aprovada
                if (transacaoFin.statusResult == 0)
                {
                    // Only when the displayed status is 0, the stored confirmation status is
                    // CONFIRMATION_STATUS plus one, or 1 when that item is absent. For example,
                    // "1" gives 2. ValidaConfirmacao treats a stored 1 as already confirmed, and a
                    // 2 triggers saving the references further down.
                    if (ProcuraItemNaListaPWInfo(PWINFO.CONFIRMATION_STATUS, resultado) != null)
                        transacaoFin.statusConfirmacao =
                            Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.CONFIRMATION_STATUS, resultado)) + 1;
                    else
                        transacaoFin.statusConfirmacao = 1;
                    gravaDados.GravaStatusConfirm(transacaoFin.statusConfirmacao.ToString(), parametroDAO);
                }
                // pwCNF is reused here to hold AUTHTYPE, which is stored as the last operation
                // when present. Type 33 with a non-empty change or discount copies the requested
                // amount into valorOriginal.
                pwCNF = ProcuraItemNaListaPWInfo(PWINFO.AUTHTYPE, resultado); // grava a ultima transação
                if (pwCNF != null)
                    gravaDados.GravaOper(pwCNF, parametroDAO);
                if ((pwCNF != null) && (Convert.ToInt32(pwCNF) == 33)
                                    && ((transacaoFin.valorTroco != null && transacaoFin.valorTroco.Length > 0) ||
                                        (transacaoFin.valorDesconto != null && transacaoFin.valorDesconto.Length > 0)))
                {
                    transacaoFin.valorOriginal =
                        transacaoFin.valTransac;
                }
                // For AUTHTYPE 57 or 34, pwCNF is reused again to hold AUTDATE. dataHoraOriginal
                // becomes its first four characters followed by AUTTIME, parsed as a number:
                // AUTDATE "123456" with AUTTIME "987654" gives 1234987654. Without AUTTIME, this
                // instance's dataHoraOriginal is copied.
                if (((pwCNF != null) && (Convert.ToInt32(pwCNF) == 57)) ||
                    (Convert.ToInt32(pwCNF) == 34)) // Cancelamento || preautorização cancelamento
                {
                    pwCNF = ProcuraItemNaListaPWInfo(PWINFO.AUTDATE, resultado);
                    if (ProcuraItemNaListaPWInfo(PWINFO.AUTTIME, resultado) != null)
                        transacaoFin.dataHoraOriginal =
                            Convert.ToDouble(
                                $"{pwCNF.Substring(0, 4)}{ProcuraItemNaListaPWInfo(PWINFO.AUTTIME, resultado)}");
                    else
                        transacaoFin.dataHoraOriginal =
                            dataHoraOriginal;
                }
                // Both payer fields are assigned unconditionally and become null when the matching
                // items are absent.
                transacaoFin.CPFCNPJEntidadePagadora = ProcuraItemNaListaPWInfo(PWINFO.CPFCNPJENTIDADEPAGADORA, resultado);
                transacaoFin.NomeEntidadePagadora = ProcuraItemNaListaPWInfo(PWINFO.NOMEENTIDADEPAGADORA, resultado);

                //-Dados que serão buscados em caso de desfazimento de transação
                if ((transacaoFin.statusResult == 0) && (transacaoFin.statusConfirmacao == 2))
                {
                    // Runs only for an approved result with confirmation status 2. It stores the
                    // request number, local reference and NSU, which RecuperaConfirma later reads
                    // back as ReqNum, LocRef and ExtRef.
                    gravaDados.GravaReqNum(ProcuraItemNaListaPWInfo(PWINFO.REQNUM, resultado), parametroDAO);
                    gravaDados.GravaLocRef(ProcuraItemNaListaPWInfo(PWINFO.AUTLOCREF, resultado), parametroDAO);
                    gravaDados.GravaExtRef(transacaoFin.nsu, parametroDAO);
                }
                // The authorisation code is filled only when this instance's statusResult is 0. It
                // falls back to digits taken from the NSU when the host sends none.
                if (statusResult == 0) transacaoFin.codAut = VerificaCodAuth(ProcuraItemNaListaPWInfo(PWINFO.AUTHCODE, resultado), transacaoFin.nsu);
                if (ProcuraItemNaListaPWInfo(PWINFO.SELFATTSTRUCT, resultado) != null)
                    Aplicacao.SaveZenririaSelfAtt(parametroDAO, ProcuraItemNaListaPWInfo(PWINFO.SELFATTSTRUCT, resultado));
                // The control code is built from the receipt date, time and NSU set above, so it
                // must stay after the date handling. A later CNF or NCN call must send a matching
                // codControle to pass ValidaConfirmacao.
                transacaoFin.codControle = gravaDados.GeraCodControleGrava(transacaoFin.dataComprovante, transacaoFin.horaComprovante, transacaoFin.nsu, parametroDAO);
            }
            LogQuadaNexClient.LogTransac("FinalizaTransacao", transacaoFin.mensagemTela);
            return transacaoFin.mensagemTela;
        }

        /// <summary>
        /// Loads the previous transaction's stored values (StatusConfirm, Rede, CodControle,
        /// LocRef, ReqNum, ExtRef, IDEstab) into transacaoFin. It also reads the matching items
        /// from the current results. A mismatch between the two is only logged. When
        /// RecuperaPendencia is true, the result values replace the stored network, references, NSU
        /// and establishment id. ExecutaTransac always passes false.
        /// </summary>
        public void RecuperaConfirma(PGTransacao transacaoFin, IParametroDAO parametroDAO, List<Info> resultado, bool RecuperaPendencia)
        {            
            var confRede = ProcuraItemNaListaPWInfo(PWINFO.CARDLABEL, resultado);
            var confReferenceZenriria = ProcuraItemNaListaPWInfo(PWINFO.PDLOCALREF, resultado);
            var confReferenceHost = ProcuraItemNaListaPWInfo(PWINFO.HOSTREF, resultado);
            var confExtReference = ProcuraItemNaListaPWInfo(PWINFO.PWTRNEXTREF, resultado);
            var confIDEstab = ProcuraItemNaListaPWInfo(PWINFO.USRESTABID, resultado);
            transacaoFin.statusConfirmacao = Convert.ToInt32(Parametro.GetParametro(parametroDAO, "StatusConfirm"));
            transacaoFin.redeAdq = Parametro.GetParametro(parametroDAO, "Rede");
            transacaoFin.codControle = Parametro.GetParametro(parametroDAO, "CodControle");
            transacaoFin.referencialZenririaTrn = Parametro.GetParametro(parametroDAO, "LocRef");
            transacaoFin.referenciaLocalTrn = Parametro.GetParametro(parametroDAO, "ReqNum");
            transacaoFin.nsu = Parametro.GetParametro(parametroDAO, "ExtRef");
            transacaoFin.idEstabelecimento = Parametro.GetParametro(parametroDAO, "IDEstab");

            try
            {
                // A missing result item makes Equals throw on null. The empty catch swallows that
                // and any other exception, so this comparison can only log and never stops the
                // confirmation.
                if (!(confRede.Equals(transacaoFin.redeAdq) && confReferenceZenriria.Equals(transacaoFin.referenciaLocalTrn) && confExtReference.Equals(transacaoFin.nsu)) ||
                    !confReferenceHost.Equals(transacaoFin.referenciaLocalTrn))
                {
                    LogQuadaNexClient.LogTransac("RecuperaConfirma", "Valor da ultima transacao diferente do ZENRIRIA");                    
                }
            }
            catch (Exception e)
            {

            }
            //caso seja necessario recuperar pendencia
            if (RecuperaPendencia)
            {
                transacaoFin.redeAdq = confRede;
                transacaoFin.referencialZenririaTrn = confReferenceZenriria;
                transacaoFin.nsu = confExtReference;
                transacaoFin.idEstabelecimento = confIDEstab;
                transacaoFin.referenciaLocalTrn = confReferenceHost;
            }

        }

        /// <summary>
        /// Linear search that returns the Value of the first item whose PwInfo matches. It returns
        /// null when nothing matches or the list is empty, and callers test for that null before
        /// parsing.
        /// </summary>
        public static string ProcuraItemNaListaPWInfo(PWINFO pwInfo, List<Info> resultado)
        {
            foreach (Info valor in resultado)
            {
                if (valor.PwInfo == pwInfo)
                    return valor.Value;
            }
            return null;
        }

        /// <summary>
        /// Picks one of four PWCNF flags: MANUALCONF or MANUALREV when manual is true, and AUTOCONF
        /// or AUTOREV otherwise, by the confirma flag. The return code of PW_iConfirmation is only
        /// logged, so a failed confirmation does not change statusResult.
        /// </summary>
        public void ConfirmaTransac(PGTransacao transacaoFin,bool confirma, bool manual)
        {
            uint PwCNFFlag;
            if (manual)
                PwCNFFlag = confirma ? (uint)PWCNF.MANUALCONF : (uint)PWCNF.MANUALREV;
            else
                PwCNFFlag = confirma ? (uint)PWCNF.AUTOCONF : (uint)PWCNF.AUTOREV;
            var confirmaRetorno = PGWebLib.PW_iConfirmation(PwCNFFlag, transacaoFin.referenciaLocalTrn,
                transacaoFin.referencialZenririaTrn, transacaoFin.nsu, transacaoFin.idEstabelecimento, transacaoFin.redeAdq);
            LogQuadaNexClient.LogTransac("ForcaConfirma", $"PW_iConfirmation = {confirmaRetorno}");
        }

        /// <summary>
        /// Reads a document number from the pinpad by entidadeCliente. 'F' asks for a CPF, 'J' asks
        /// for a CNPJ, and any other non-zero character asks for either without local validation. A
        /// '\0' entity skips the pinpad, leaves ret at 0, and so stores an empty
        /// identificacaoCliente with the success message.
        /// </summary>
        public int CapturaDeDados()
        {
            var ret = 0;
            var entradaTeclado = new StringBuilder();            

            if (!entidadeCliente.Equals('\0'))
            {
                if (entidadeCliente.Equals('F'))
                {
                    // On a zero return, the entry goes through the CPF check, and a failure is
                    // reported as -2559 with the invalid-CPF message.
                    ret = PGWebLib.PW_iPPGetUserData((short) PWDAT.CPFNUM, (short) PWGUD.DSP_MSG, (short) PWGUD.ENTRY_MSG,
                        (short) PWGUD.MAX_BUFF, entradaTeclado);
                    if (ret == 0)
                    {
                        if (!Validacao.isCpf(entradaTeclado.ToString()))
                        {
                            mensagemOperador = MSG_CPFINVALIDO;
                            ret = -2559;
                        }
                    }
                }
                else if (entidadeCliente.Equals('J'))
                {
                    // Unlike the CPF call, this one passes the literal values 12 and 14 in the two
                    // message arguments. A failed CNPJ check is also reported as -2559.
                    ret = PGWebLib.PW_iPPGetUserData((short) PWDAT.CNPJNUM, (short) 12, (short) 14,
                        (short) PWGUD.MAX_BUFF, entradaTeclado);
                    if (ret == 0)
                    {
                        if (!Validacao.isCNPJ(entradaTeclado.ToString()))
                        {
                            mensagemOperador = MSG_CNPJINVALIDO;
                            ret = -2559;
                        }
                    }
                }

                else
                {
                    ret = PGWebLib.PW_iPPGetUserData((short) PWDAT.CPFCNPJNUM, (short) PWGUD.DSP_MSG,
                        (short) PWGUD.ENTRY_MSG, (short) PWGUD.MAX_BUFF, entradaTeclado);
                }                
            }

            // -2559 and -2499 are kept as they are. Any other nonzero pinpad return is turned into
            // PWRET.CANCEL with the cancel message, so the caller sees a single cancellation code.
            if (ret == 0)
            {
                try
                {
                    mensagemOperador = MSG_CAPTURA_REAL;
                    identificacaoCliente = entradaTeclado.ToString();
                }
                catch
                {
                    // If storing the captured text throws, the invalid-CPF message is shown with
                    // -2499, whatever entity was requested.
                    mensagemOperador = MSG_CPFINVALIDO;
                    ret = -2499;
                }
            }
            else if ((ret != -2559) && (ret!=-2499)) //cancelada                                            
            {
                ret = (int)PWRET.CANCEL;
                mensagemOperador = MSG_CANCEL;
            }
            LogQuadaNexClient.LogTransac("CapturaDeDados", $"{(mensagemOperador == null ? "NULL" : mensagemOperador)} - {ret}");
            return ret;
        }

        /// <summary>
        /// Checks that a confirmation or undo matches the last stored transaction. With no stored
        /// CodControle it returns ERR_UNEXPECTED_COMMAND. With a stored StatusConfirm of 1 it
        /// returns 0 at once and skips the remaining checks. It then compares the network name and
        /// the control code.
        /// </summary>
        private int ValidaConfirmacao(IParametroDAO parametroDAO)
        {
            var result = 0;
            var lastRede = Parametro.GetParametro(parametroDAO, "Rede");
            var lastCodControle = Parametro.GetParametro(parametroDAO, "CodControle");
            var lastStatusConf = Parametro.GetParametro(parametroDAO, "StatusConfirm");
            if (string.IsNullOrEmpty(lastCodControle)) //Erro de confirmação (Não houve nenhuma transação previa)
            {
                LogQuadaNexClient.LogTransac("ValidaConfirmacao", "Unexpected confirmation!");
                return (int)ErrPGClient.ERR_UNEXPECTED_COMMAND;
            }
            if (Convert.ToInt32(lastStatusConf) == 1)
                return 0; // já foi confirmada
            // The network names are compared only when at least one of them is null or empty. Any
            // difference, including null against an empty string, returns ERR_INPUTFILE_NETWORK.
            // When both are non-empty the names are not compared.
            if (string.IsNullOrEmpty(redeAdq) || string.IsNullOrEmpty(lastRede))
            {
                //Caso onde não tem o nome da rede
                // Verificar a ultima rede com a enviada                            
                if (!string.Equals(redeAdq, lastRede))
                {
                    LogQuadaNexClient.LogTransac("ValidaConfirmacao", "Arquivo de confirmação inválido (NOME DA REDE)!");
                    return (int)ErrPGClient.ERR_INPUTFILE_NETWORK;
                }
            }
            // codControle is the value sent by the caller and must equal the stored one exactly;
            // otherwise ERR_INPUTFILE_FISCALNO is returned.
            if (!codControle.Equals(lastCodControle))
            {
                LogQuadaNexClient.LogTransac("ValidaConfirmacao", "Arquivo de confirmação inválido (FINALIZAÇÃO)!");
                return (int)ErrPGClient.ERR_INPUTFILE_FISCALNO; //"Erro 104:Arquivo de confirmação inválido (FINALIZAÇÃO)!"                                        
            }
            return result;
        }

        /// <summary>
        /// Adds the operation-specific parameters to Fluxos and runs FluxoPrincipal with the given
        /// operation. It returns Fluxos.Ret on failure and 0 on success, and relies on
        /// ExecutaTransac having cleared Fluxos and added the common parameters first.
        /// </summary>
        private int Transacao(PWOPER oper)
        {
            var result = 0;
            string valorconvertido;            
            // FINTYPE and its extras are sent only when the conversion returns a value. Types 2
            // and 3 send quantidadeParcelas as the installment count, and types 4 and 5 send
            // dataPreDatado (DDMMYYYY) as PREDATE in DDMMYY.
            if (oper == PWOPER.SALE)
            {
                valorconvertido = Conversao.ConverteTipoFinac(tipoFinanciamento, true);
                if (valorconvertido != null)
                {
                    Fluxos.ParamsAdd(PWINFO.FINTYPE, valorconvertido);
                    switch (tipoFinanciamento)
                    {
                        case 0:
                            break;
                        case (int)TipoFinanciamento.ADM_PARCELADO:
                        case (int)TipoFinanciamento.ESTAB_PARCELADO:
                            Fluxos.ParamsAdd(PWINFO.INSTALLMENT, quantidadeParcelas.ToString());
                            break;
                        case (int)TipoFinanciamento.ADM_PRE_PARCELADO:
                        case (int)TipoFinanciamento.ESTABELECIMENTO_PRE_PARCELADO:
                            // dataPreDatado is formatted to eight digits, and the two characters
                            // at index 4 are removed. For example, 12345678 becomes "123478",
                            // which keeps DD, MM and the last two year digits.
                            Fluxos.ParamsAdd(PWINFO.PREDATE, dataPreDatado.ToString("00000000").Remove(4, 2));
                            break;
                    }
                }
            }
            // Cancellations send the original NSU twice, under NSUHOST and NSUSITEF, together with
            // the original authorisation code and amount. AUTDATE is dataComprovante's first four
            // characters plus characters 6–7, so "12345678" becomes "123478"; dataComprovante
            // needs at least eight characters here.
            if (oper == PWOPER.REVERSE || oper == PWOPER.VOID_PREAUTHORIZATION) //Cancelamentos
            {
                Fluxos.ParamsAdd(PWINFO.NSUHOST, nsu.ToString());
                Fluxos.ParamsAdd(PWINFO.NSUSITEF, nsu.ToString());
                Fluxos.ParamsAdd(PWINFO.TRNORIGAUTH, codAut);
                Fluxos.ParamsAdd(PWINFO.TRNORIGAMNT, valTransac);
                valorconvertido = $"{dataComprovante.Substring(0, 4)}{dataComprovante.Substring(6, 2)}";
                Fluxos.ParamsAdd(PWINFO.AUTDATE, valorconvertido);
                Fluxos.ParamsAdd(PWINFO.AUTTIME, horaComprovante);                
            }
            // One SPLIT_PAY_AMOUNT parameter is added per split, in order. valoresSplitPag must
            // hold at least quantidadeSplitPag entries, or the index goes past the end of the
            // array.
            if (quantidadeSplitPag > 0)
            {
                for (var i = 0; i < quantidadeSplitPag; i++)
                    Fluxos.ParamsAdd(PWINFO.SPLIT_PAY_AMOUNT, valoresSplitPag[i]);
            }
            if (taxaServico != null && taxaServico.Length > 0)
                Fluxos.ParamsAdd(PWINFO.TAXASERVICO, taxaServico);
            if (taxaEmbarque != null && taxaEmbarque.Length > 0)
                Fluxos.ParamsAdd(PWINFO.TAXAEMBARQUE, taxaEmbarque);
            if (dadosAdd1 != null)
                Fluxos.ParamsAdd(PWINFO.USEROPERATION0001, dadosAdd1);
            if (dadosAdd2 != null)
                Fluxos.ParamsAdd(PWINFO.USEROPERATION0002, dadosAdd2);
            if (dadosAdd3 != null)
                Fluxos.ParamsAdd(PWINFO.USEROPERATION0003, dadosAdd3);
            if (dadosAdd4 != null)
                Fluxos.ParamsAdd(PWINFO.USEROPERATION0004, dadosAdd4);
            if (tipoCartao > 0)
                Fluxos.ParamsAdd(PWINFO.CARDTYPE, Conversao.ConverteTipoCartao(tipoCartao, true));
            if (formaDePagamento > 0)
                Fluxos.ParamsAdd(PWINFO.FORMAPAGTO, formaDePagamento.ToString());
            // The amount is sent for every operation, including a null valTransac. The currency,
            // wallet holder and card type are sent only when their values are positive.
            Fluxos.ParamsAdd(PWINFO.TRNAMOUNT, valTransac);
            if (moeda > 0)
                Fluxos.ParamsAdd(PWINFO.CURRENCY, Conversao.ConverteMoeda2Lib(moeda));
            if (identificacaoPortadorCarteiraDig > 0)
                Fluxos.ParamsAdd(PWINFO.USER_PORTADOR, identificacaoPortadorCarteiraDig.ToString());
            // The network is sent by name when redeAdq is set, otherwise by indiceRedeAdq. With
            // neither set, no CARDLABEL is sent.
            if (redeAdq != null)
                Fluxos.ParamsAdd(PWINFO.CARDLABEL, Conversao.ConverteNomeRedeAdq(redeAdq, true));
            else if (indiceRedeAdq != null)
            {
                Fluxos.ParamsAdd(PWINFO.CARDLABEL, Conversao.ConverteIndiceRedeAdq(indiceRedeAdq));
            }                        
            if (!Fluxos.FluxoPrincipal(oper))
                return Fluxos.Ret;
            return result;
        }

        /// <summary>
        /// Maps the numeric administrative code to a library operation. Both 12 and 13 give
        /// PENDING, both 50 and 51 give REVERSE, and any unlisted code, such as 5, gives OTHERS
        /// instead of an error.
        /// </summary>
        private static PWOPER SelecionaPWOperADM(int operacao)
        {
            LogQuadaNexClient.LogTransac("SelecionaPWOperADM", $"Operacao - {operacao}");
            switch (operacao)
            {
                case 2:
                    return PWOPER.PRINT_LAST_SALE;
                case 3:
                    return PWOPER.CONFIGURATION;
                case 4:
                    return PWOPER.SELF_TEST;
                case 6:
                    return PWOPER.OPEN_CLOSE;
                case 10:
                    return PWOPER.GETPINPAD;
                case 12:
                case 13:
                    return PWOPER.PENDING;
                case 60:
                    return PWOPER.TELECARGA;
                case 48:
                    return PWOPER.PRINT_LAST;
                case 50:
                case 51:
                    return PWOPER.REVERSE;
                case 52:
                    return PWOPER.CHANGE_CONFIGURATION;
                default:
                    return PWOPER.OTHERS;
            }
        }

        /// <summary>
        /// Fallback when the host sends no date and time; it uses the local clock. horaDataHost and
        /// horaDataLocal get DDMMhhmmss, 10 characters. A second string DDMMYYYYhhmmss is split
        /// into an 8-character dataComprovante and a 6-character horaComprovante. D2 and D4 pad
        /// with zeros, so day 5 is written "05".
        /// </summary>
        private static void GeraDataTransac(PGTransacao transacaoFin)
        {
            var data = DateTime.Now;
            var converte = $"{data.Day,2:D2}{data.Month,2:D2}{data.Hour,2:D2}{data.Minute,2:D2}{data.Second,2:D2}";
            transacaoFin.horaDataHost = converte;
            transacaoFin.horaDataLocal = converte;
            converte = $"{data.Day,2:D2}{data.Month,2:D2}{data.Year,2:D4}{data.Hour,2:D2}{data.Minute,2:D2}{data.Second, 2:D2}";
            transacaoFin.dataComprovante = converte.Substring(0, 8);
            transacaoFin.horaComprovante = converte.Substring(8, 6);
        }

        /// <summary>
        /// Returns the host authorisation code when present. Otherwise it builds one from the NSU:
        /// the last six characters of a longer NSU ("123456789" gives "456789"), or a shorter NSU
        /// left-padded with zeros ("42" gives "000042"). A null NSU returns null.
        /// </summary>
        private static string VerificaCodAuth(string codAutHost, string nsu)
        {
            if (nsu == null)
                return nsu;
            string converte;
            if (codAutHost == null)
            {
                if (nsu.Length > 6)
                {
                    converte = nsu.Substring(nsu.Length - 6, 6);
                }
                else
                {                    
                    converte = nsu.PadLeft(6, '0');                    
                }
            }
            else
                converte = codAutHost;
            return converte;
        }

        /// <summary>
        /// Only codes from 1 to 999 are treated as client errors and turned into their ErrPGClient
        /// description text. Zero, negative codes and codes of 1000 or more return null, so
        /// FinalizaTransacao goes on with normal result processing.
        /// </summary>
        private static string VerificaErroClient(int statusResul)
        {

            if ((statusResul > 0) && (statusResul < 1000))
                return ((ErrPGClient)statusResul).GetDescription();
            else
                return null;
        }
    }
}
