/*
 * Drives a payment transaction through the Fluxos payment flow and maps its results back onto a
 * PGTransacao record. ExecutaTransac first loads the automation's identity, capabilities, fiscal
 * reference and language into Fluxos, then dispatches on comando. Sales and individual operations
 * go through CheckOperation, which adds the transaction's own fields as parameters before running
 * the main flow. The pending-confirmation commands instead open an NHibernate session, check
 * stored parameters with CheckStatus and send a confirmation through PGWebLib. After a flow,
 * GetResult copies the results into an Info list, and FinalizaTransacao reads that list by PWINFO
 * key to fill a PGTransacao and persist acquirer, confirmation status, references and control code
 * through TransactionRecorder.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using Common.Util;
using DAO.GartaFen;
using DAO.Helpers;
using Zenriria.Lib;
using Zenriria.Lib.Entities;
using Zenriria.Lib.ValueObjects.Enums;
using Zenriria.Lib.Services;
using NHibernate;
using GALMEZA.Cliente.ValueObjects;
using System;
using System.Collections.Generic;
using System.Text;
namespace GALMEZA.Cliente.Arquivos
{
	/// <summary>
	/// Its properties serve both as the request, read by ExecutaTransac and CheckOperation, and as
	/// the result, written by FinalizaTransacao.
	/// </summary>
	public class PGTransacao
	{
		public PGTransacao()
		{
		}
		public string comando { get; set; }
		public string identificacao { get; set; }
		/// <summary>
		/// Sent as PWINFO_FISCALREF through double.ToString, so its text follows the current
		/// culture's number format.
		/// </summary>
		public double docFiscal { get; set; }
		public string valTransac { get; set; }
		public int moeda { get; set; }
		/// <summary>
		/// The NUL character means no entity was given. CapturaDeDados uses one prompt for 'F' and
		/// another for any other value, and FinalizaTransacao copies this field only when it is not
		/// NUL.
		/// </summary>
		public char entidadeCliente { get; set; }
		public string identificacaoCliente { get; set; }
		/// <summary>
		/// Zero means success in every method here. Non-zero values come from Fluxos.Ret, PGWebLib,
		/// ErrPGClient or the host's PWINFO_RET result.
		/// </summary>
		public int statusResult { get; set; }
		public string redeAdq { get; set; }
		public int tipoTransac { get; set; }
		public string nsu { get; set; }
		public string codAut { get; set; }
		public string horaDataHost { get; set; }
		public string horaDataLocal { get; set; }
		/// <summary>
		/// Set by FinalizaTransacao from tipoFinanciamento: 1 when that is 2, and 0 for any other
		/// positive value. Zero or a negative value leaves this field unchanged.
		/// </summary>
		public int tipoParcelas { get; set; }
		public int quantidadeParcelas { get; set; }
		/// <summary>
		/// Holds day, month and four-digit year as DDMMYYYY, as written by FinalizaTransacao and
		/// PreencheDatHorComprovante. CheckOperation reads characters 0–3 and 6–7 of it for a void.
		/// </summary>
		public string dataComprovante { get; set; }
		public string horaComprovante { get; set; }
		public double dataPreDatado { get; set; }
		public string nsuOrigital { get; set; }
		public double dataHoraOriginal { get; set; }
		public string codControle { get; set; }
		public int tamanhoVia { get; set; }
		public string viaUnicaDoComprovante { get; set; }
		public string mensagemOperador { get; set; }
		public string nomeDoCartao { get; set; }
		public int indiceEstabelecimento { get; set; }
		/// <summary>
		/// Holds bit flags. It is sent as PWINFO_AUTCAP through PaymentCodeMapper.BuildFlagsString
		/// and is tested for PGO_AUTCAP_EXTNSU when nsuOrigital is copied.
		/// </summary>
		public int capacidadeAutomacao { get; set; }
		public string valorOriginal { get; set; }
		public string valorTroco { get; set; }
		public string valorDesconto { get; set; }
		public int tamanhoCupom { get; set; }
		public string cupomReduzido { get; set; }
		public int tamanhoViaCliente { get; set; }
		public string viaCliente { get; set; }
		public int tamanhoViaEstabelecimento { get; set; }
		public string viaEstabelecimento { get; set; }
		public string empresaAutomacao { get; set; }
		public double dataHoraFiscal { get; set; }
		public string numeroLogicoTerminal { get; set; }
		public string codigoEstabelecimento { get; set; }
		public string dadosAdd1 { get; set; }
		public string dadosAdd2 { get; set; }
		public string dadosAdd3 { get; set; }
		public string dadosAdd4 { get; set; }
		/// <summary>
		/// ExecutaTransac recognises only "PT", "IN" and "ES". Any other non-null value is sent as
		/// language 0, the same as "PT".
		/// </summary>
		public string idiomaCliente { get; set; }
		public string taxaServico { get; set; }
		public string taxaEmbarque { get; set; }
		public int statusConfirmacao { get; set; }
		public int operacao { get; set; }
		public int tipoCartao { get; set; }
		public int tipoFinanciamento { get; set; }
		public int versaoInterface { get; set; }
		public double grupoTransac { get; set; }
		public string nomeAutomacao { get; set; }
		public string versaoAutomacao { get; set; }
		public int viasComprovantes { get; set; }
		public string registroCerticacao { get; set; }
		public string indiceRedeAdq { get; set; }
		public string numeroCartao { get; set; }
		public string nomeCliente { get; set; }
		public string nomeProduto { get; set; }
		public string valorDevido { get; set; }
		public string valorReajustado { get; set; }
		public string dataVencimento { get; set; }
		public string nomeDoCartaoPradronizado { get; set; }
		public int formaDePagamento { get; set; }
		public int identificacaoPortadorCarteiraDig { get; set; }
		public int quantidadeSplitPag { get; set; }
		/// <summary>
		/// CheckOperation sends entries 0 to quantidadeSplitPag − 1, so whenever the count is
		/// positive the array must hold at least that many items.
		/// </summary>
		public string[] valoresSplitPag { get; set; }
		public string referenciaLocalTrn { get; set; }
		public string referencialZenririaTrn { get; set; }
		public string idEstabelecimento { get; set; }
		public double modoConfirma { get; set; }
		public string mensagemTela { get; set; }
		/// <summary>
		/// Installed by ExecutaTransac as Fluxos.CancelarOperacaoFunc; it returns false on every
		/// call.
		/// </summary>
		public bool Cancelar()
		{
			return false;
		}
		/// <summary>
		/// Runs the command named by comando and returns the resulting statusResult, which also
		/// stays on the instance.
		/// </summary>
		public int ExecutaTransac()
		{
			// sucesso changes only in the OPERACAO_INDIVIDUAL branch.
			bool sucesso = true;
			// Reset so that branches which never set a status, such as MODO_CONFIRMACAO, return 0
			// rather than a value left from an earlier call.
			statusResult = 0;
			Fluxos.CancelarOperacaoFunc = new Func<bool>(Cancelar);
			Fluxos.Clear();
			// Name, version and developer default to "0" when empty.
			if (string.IsNullOrEmpty(this.nomeAutomacao))
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_AUTNAME, "0");
			}
			else
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_AUTNAME, this.nomeAutomacao);
			}
			if (string.IsNullOrEmpty(this.versaoAutomacao))
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_AUTVER, "0");
			}
			else
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_AUTVER, this.versaoAutomacao);
			}
			if (string.IsNullOrEmpty(this.empresaAutomacao))
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_AUTDEV, "0");
			}
			else
			{
				// Cut to at most 50 characters, so a 60-character name sends only its first 50.
				Fluxos.ParamsAdd(PWINFO.PWINFO_AUTDEV, this.empresaAutomacao.Substring(0, (this.empresaAutomacao.Length <= 50 ? this.empresaAutomacao.Length : 50)));
			}
			Fluxos.ParamsAdd(PWINFO.PWINFO_AUTCAP, PaymentCodeMapper.BuildFlagsString(this.capacidadeAutomacao));
			Fluxos.ParamsAdd(PWINFO.PWINFO_FISCALREF, this.docFiscal.ToString());
			if (this.idiomaCliente != null)
			{
				// PT and any unrecognised code give 0, IN gives 1 and ES gives 2. When
				// idiomaCliente is null, no language parameter is sent at all.
				int num_Lang = 0;
				string idioma = this.idiomaCliente;
				if (idioma != "PT")
				{
					if (idioma != "IN")
					{
						if (idioma == "ES")
						{
							num_Lang = 2;
						}
					}
					else
					{
						num_Lang = 1;
					}
				}
				Fluxos.ParamsAdd(PWINFO.PWINFO_LANGUAGE, num_Lang.ToString());
			}
			LogQuadaNexClient.LogTransac("ExecutaTransac()", string.Format("comando = [{0}]", this.comando));
			switch (this.comando)
			{
			// Only the automation parameters above are added, and the method returns 0.
			case "MODO_CONFIRMACAO":
				break;
			case "PP_GETUSERDATA":
				// Pending-confirmation path. Results are read from the last flow and the stored
				// pending transaction is checked by CheckStatus. Only when that returns 0 are the
				// stored references loaded and a confirmation sent with confirma true.
				using (ISession session = NHibernateHelper.OpenSession())
				{
					List<Info> resultado = new List<Info>();
					IParametroDAO parametroDAO = new ParametroDAO(session);
					this.GetResult(resultado);
					this.statusResult = this.CheckStatus(parametroDAO);
					if (this.statusResult == 0)
					{
						this.RecuperaConfirma(this, parametroDAO, resultado, false);
						this.ConfirmaTransac(this, true, false);
					}
				}
				break;
			// Same steps as PP_GETUSERDATA, except that ConfirmaTransac receives confirma false,
			// so a different flag value is sent.
			case "ENV_CONF_MANUAL":
				using (ISession session = NHibernateHelper.OpenSession())
				{
					List<Info> resultado = new List<Info>();
					IParametroDAO parametroDAO = new ParametroDAO(session);
					this.GetResult(resultado);
					this.statusResult = this.CheckStatus(parametroDAO);
					if (this.statusResult == 0)
					{
						this.RecuperaConfirma(this, parametroDAO, resultado, false);
						this.ConfirmaTransac(this, false, false);
					}
				}
				break;
			case "PP_APPUSERDATA":
				// Reads the customer's identification from the PIN pad instead of running a
				// payment flow.
				this.statusResult = this.CapturaDeDados();
				break;
			case "VENDA":
				// CheckVoidType takes the network by ref and may rewrite it, so the updated text
				// is stored back before CheckOperation reads redeAdq. When it returns no
				// operation, PWOPER_VOID is used.
				string rede = this.redeAdq;
				PWOPER? tipoEstorno = PWHelper.CheckVoidType(ref rede);
				this.redeAdq = rede;
				if (tipoEstorno.HasValue)
				{
					this.statusResult = this.CheckOperation(tipoEstorno.Value);
				}
				else
				{
					this.statusResult = this.CheckOperation(PWOPER.PWOPER_VOID);
				}
				break;
			case "OPERACAO_INDIVIDUAL":
				// CheckOperation(int) maps every unlisted code to PWOPER_ADMIN, so those codes
				// open the admin operation list instead of a direct flow. For example, operacao 2
				// runs FluxoPrincipal with PWOPER_PREAUTH.
				if (CheckOperation(this.operacao) == PWOPER.PWOPER_ADMIN)
				{
					sucesso = Fluxos.FluxoGetOperations(PWOPTYPE.PWOPTYPE_ADMIN);
				}
				else
				{
					sucesso = Fluxos.FluxoPrincipal(CheckOperation(this.operacao));
				}
				// When the flow fails, Fluxos.Ret becomes the status; on success statusResult
				// stays 0.
				if (!sucesso)
				{
					this.statusResult = Fluxos.Ret;
				}
				break;
			case "OBTEM_OPERACOES":
				// Sets operacao to 1 and runs a sale flow with the instance's current fields.
				this.operacao = 1;
				this.statusResult = this.CheckOperation(PWOPER.PWOPER_SALE);
				break;
			default:
				// Any other command, including a null comando, ends with ERR_INVALID_COMMAND.
				this.statusResult = (int)ErrPGClient.ERR_INVALID_COMMAND;
				break;
			}
			LogQuadaNexClient.LogTransac("ExecutaTransac()", string.Format("RET = {0} ", this.statusResult));
			return this.statusResult;
		}
		/// <summary>
		/// Aborts the current PIN pad interaction. The return code is only logged, not returned.
		/// </summary>
		public void FinalizaTransacPP()
		{
			int ccr = 0;
			ccr = PGWebLib.PW_iPPAbort(false);
			LogQuadaNexClient.LogTransac("FinalizaTransacPP", string.Format("RET = {0} ", ccr));
		}
		/// <summary>
		/// Appends every successfully returned Info from the last flow to resultado, in order. It
		/// keeps the session id in Aplicacao.SessionId when one arrives, then refreshes
		/// Aplicacao.IdleProcTime. Callers read resultado through ProcuraItemNaListaPWInfo.
		/// </summary>
		public void GetResult(List<Info> resultado)
		{
			Fluxos.FluxoGetResultPwInfos();
			foreach (Info item in Fluxos.ResultsEnviadosComSucesso)
			{
				if (item.PwInfo.Equals(PWINFO.PWINFO_SESSIONID))
				{
					Aplicacao.SessionId = item.Value;
				}
				LogQuadaNexClient.LogTransac("GetResult()", string.Format("[PWINFO/VALUE] = [{0}/{1}]", item.PwInfo, item.Value));
				resultado.Add(item);
			}
			Fluxos.FluxoIdleProcTime();
			Aplicacao.IdleProcTime = Fluxos.IdleProcTime;
		}
		/// <summary>
		/// Fills transacaoFin from the result list and ret, persists selected values and returns
		/// the screen message. It reads statusResult, formaDePagamento, identificacaoCliente,
		/// nsuOrigital, entidadeCliente and dataHoraOriginal from this instance and writes them
		/// onto transacaoFin. When transacaoFin is this same instance, those copies leave the
		/// values as they were.
		/// </summary>
		public string FinalizaTransacao(short ret, PGTransacao transacaoFin, List<Info> resultado)
		{
			string valor;
			ParametroDAO parametroDAO;
			TransactionRecorder recorder = new TransactionRecorder();
			// An empty list is an error, except for the three commands whose path produces no
			// payment flow result.
			if (resultado.Count == 0 && !transacaoFin.comando.Equals("PP_APPUSERDATA") && !transacaoFin.comando.Equals("ENV_CONF_MANUAL") && !transacaoFin.comando.Equals("PP_GETUSERDATA"))
			{
				LogQuadaNexClient.LogTransac("FinalizaTransacao", "ERRO AO CAPTURAR DADOS");
				transacaoFin.mensagemOperador = "ERRO AO CAPTURAR DADOS";
				return "ERRO AO CAPTURAR DADOS";
			}
			// Returns here only for statuses 1 to 999 that have a description. A negative or
			// larger status carries on to build the normal message.
			if (statusResult != 0)
			{
				valor = GetStatusDescription(statusResult);
				if (valor != null)
				{
					return transacaoFin.mensagemOperador = valor;
				}
			}
			// Data capture has no payment results, so the message set by CapturaDeDados is
			// returned as it stands.
			if (transacaoFin.comando.Equals("PP_APPUSERDATA"))
			{
				return transacaoFin.mensagemOperador = mensagemOperador;
			}
			using (ISession session = NHibernateHelper.OpenSession())
			{
				parametroDAO = new ParametroDAO(session);
				int numero;
				string mensagemPendente = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_PNDRESULTMSG, resultado);
				string mensagemResultado = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_RESULTMSG, resultado);
				// An existing mensagemTela is kept. Otherwise ret 0, -2497 and -2493 show the
				// result message alone, and -2596 appends the pending message. Any other ret
				// appends the code in parentheses: result "X" with ret -5 gives "X (-5)".
				if (string.IsNullOrEmpty(transacaoFin.mensagemTela))
				{
					if (ret == -2497 || ret == -2493 || ret == 0)
					{
						transacaoFin.mensagemTela = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_RESULTMSG, resultado);
					}
					else if (ret == -2596)
					{
						transacaoFin.mensagemTela = string.Format("{0} {1}", mensagemResultado, mensagemPendente);
					}
					else
					{
						transacaoFin.mensagemTela = string.Format("{0} ({1})", mensagemResultado, ret);
					}
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_RET, resultado) != null)
				{
					// The host's PWINFO_RET replaces the status only when this instance's
					// statusResult is 0, so an earlier non-zero status wins.
					transacaoFin.statusResult = statusResult == 0 ? Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_RET, resultado)) : statusResult;
				}
				else
				{
					transacaoFin.statusResult = statusResult;
				}
				transacaoFin.nsu = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_AUTEXTREF, resultado);
				transacaoFin.mensagemOperador = transacaoFin.mensagemTela;
				// The acquirer name is cut to 8 characters before mapping. "REDECARD" is stored as
				// "REDE", and a missing name becomes "NENHUMA". The result is saved and also
				// translated into indiceRedeAdq.
				transacaoFin.redeAdq = PaymentCodeMapper.MapDisplayText(Util.Truncate(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_AUTHSYST, resultado), 8), false);
				if (transacaoFin.redeAdq != null)
				{
					if (transacaoFin.redeAdq.Equals("REDECARD"))
					{
						transacaoFin.redeAdq = "REDE";
					}
				}
				else
				{
					transacaoFin.redeAdq = "NENHUMA";
				}
				recorder.SaveAcquirer(transacaoFin.redeAdq, parametroDAO);
				transacaoFin.indiceRedeAdq = PaymentCodeMapper.TranslateResultCode(transacaoFin.redeAdq);
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDTYPE, resultado) != null)
				{
					// Host card type and financing type are converted through PaymentCodeMapper
					// with false. CheckOperation uses true when sending these same fields.
					transacaoFin.tipoCartao = Convert.ToInt32(PaymentCodeMapper.FormatInstallmentCount(Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDTYPE, resultado)), false));
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_FINTYPE, resultado) != null)
				{
					transacaoFin.tipoFinanciamento = Convert.ToInt32(PaymentCodeMapper.FormatPaymentField(Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_FINTYPE, resultado)), false));
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CASHBACKAMT, resultado) != null)
				{
					transacaoFin.valorTroco = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CASHBACKAMT, resultado);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_DISCOUNTAMT, resultado) != null)
				{
					transacaoFin.valorDesconto = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_DISCOUNTAMT, resultado);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_DUEAMNT, resultado) != null)
				{
					transacaoFin.valorDevido = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_DUEAMNT, resultado);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_READJUSTEDAMNT, resultado) != null)
				{
					transacaoFin.valorReajustado = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_READJUSTEDAMNT, resultado);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_INSTALLMENTS, resultado) != null)
				{
					transacaoFin.quantidadeParcelas = Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_INSTALLMENTS, resultado));
				}
				// Financing type 2 gives 1 and any other positive value gives 0. The switch
				// further down gives the same results for 2 and 3.
				if (transacaoFin.tipoFinanciamento > 0)
				{
					transacaoFin.tipoParcelas = transacaoFin.tipoFinanciamento == 2 ? 1 : 0;
				}
				// Without a receipt time from the host, the local clock is used.
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_DATETIMERCPT, resultado) == null)
				{
					PreencheDatHorComprovante(transacaoFin);
				}
				else
				{
					valor = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_DATETIMERCPT, resultado);
					// The value is read as YYYYMMDDhhmmss. Host and local times become DDMMhhmmss,
					// the receipt date becomes DDMMYYYY and the receipt time hhmmss.
					transacaoFin.horaDataHost = valor.Substring(6, 2) + valor.Substring(4, 2) + valor.Substring(8, 6);
					transacaoFin.horaDataLocal = valor.Substring(6, 2) + valor.Substring(4, 2) + valor.Substring(8, 6);
					transacaoFin.dataComprovante = valor.Substring(6, 2) + valor.Substring(4, 2) + valor.Substring(0, 4);
					transacaoFin.horaComprovante = valor.Substring(8, 6);
				}
				numero = transacaoFin.tipoFinanciamento;
				switch (numero)
				{
				case 2:
					transacaoFin.tipoParcelas = 1;
					break;
				case 3:
					transacaoFin.tipoParcelas = 0;
					break;
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_INSTALLMDATE, resultado) != null)
				{
					// Keeps the first six characters as a number: "12345678" gives 123456.
					transacaoFin.dataPreDatado = Convert.ToDouble(string.Format("{0}{1}", ProcuraItemNaListaPWInfo(PWINFO.PWINFO_INSTALLMDATE, resultado).Substring(0, 4), ProcuraItemNaListaPWInfo(PWINFO.PWINFO_INSTALLMDATE, resultado).Substring(4, 2)));
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDNAME, resultado) != null)
				{
					transacaoFin.nomeDoCartao = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDNAME, resultado);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDPARCPAN, resultado) != null)
				{
					transacaoFin.numeroCartao = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDPARCPAN, resultado);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CHOLDERNAME, resultado) != null)
				{
					transacaoFin.nomeCliente = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CHOLDERNAME, resultado);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_PRODNAMEDESC, resultado) != null)
				{
					transacaoFin.nomeProduto = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_PRODNAMEDESC, resultado);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDEXPDATE, resultado) != null)
				{
					transacaoFin.dataVencimento = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDEXPDATE, resultado);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDNAMESTD, resultado) != null)
				{
					transacaoFin.nomeDoCartaoPradronizado = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CARDNAMESTD, resultado);
				}
				transacaoFin.formaDePagamento = formaDePagamento;
				if (!string.IsNullOrEmpty(identificacaoCliente))
				{
					transacaoFin.identificacaoCliente = identificacaoCliente;
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_WALLETUSERIDTYPE, resultado) != null || identificacaoPortadorCarteiraDig != 0)
				{
					// A wallet id type from the host takes precedence; otherwise this instance's
					// non-zero value is kept.
					transacaoFin.identificacaoPortadorCarteiraDig = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_WALLETUSERIDTYPE, resultado) == null ? identificacaoPortadorCarteiraDig : Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_WALLETUSERIDTYPE, resultado));
				}
				// Without the extended NSU capability, nsuOrigital is cut to 12 characters. A shorter
				// value is kept as it is.
				if (nsuOrigital != null)
				{
					if (object.Equals((PGO_AUTCAP)(capacidadeAutomacao & (long)PGO_AUTCAP.PGO_AUTCAP_EXTNSU), PGO_AUTCAP.PGO_AUTCAP_EXTNSU))
					{
						transacaoFin.nsuOrigital = nsuOrigital;
					}
					else
					{
						transacaoFin.nsuOrigital = nsuOrigital.Length > 12 ? nsuOrigital.Substring(0, 12) : nsuOrigital;
					}
				}
				if (entidadeCliente != '\0')
				{
					transacaoFin.entidadeCliente = entidadeCliente;
				}
				if (!string.IsNullOrEmpty(identificacaoCliente))
				{
					transacaoFin.identificacaoCliente = identificacaoCliente;
				}
				// These two fields are assigned even when the key is absent, in which case they
				// become null.
				transacaoFin.numeroLogicoTerminal = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_POSID, resultado);
				transacaoFin.codigoEstabelecimento = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_AUTMERCHID, resultado);
				if (transacaoFin.statusResult == 0)
				{
					if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CNFREQ, resultado) != null)
					{
						// The confirmation status is the host's PWINFO_CNFREQ plus one, or 1 when
						// that key is absent. For example, CNFREQ "1" gives 2, the value that
						// triggers saving references further down. The status is persisted only on
						// success.
						transacaoFin.statusConfirmacao = Convert.ToInt32(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CNFREQ, resultado)) + 1;
					}
					else
					{
						transacaoFin.statusConfirmacao = 1;
					}
					numero = transacaoFin.statusConfirmacao;
					recorder.SaveConfirmationStatus(numero.ToString(), parametroDAO);
				}
				valor = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_OPERATION, resultado);
				if (valor != null)
				{
					recorder.SaveOperation(valor, parametroDAO);
				}
				// Operation code 33 with a change or discount amount records the requested amount
				// as valorOriginal.
				if (valor != null && Convert.ToInt32(valor) == 33)
				{
					if (transacaoFin.valorTroco != null && transacaoFin.valorTroco.Length > 0 || transacaoFin.valorDesconto != null && transacaoFin.valorDesconto.Length > 0)
					{
						transacaoFin.valorOriginal = transacaoFin.valTransac;
					}
				}
				// For operation codes 57 and 34, the original date-time is the first four
				// characters of PWINFO_TRNORIGDATE followed by PWINFO_TRNORIGTIME. Without the
				// time, this instance's dataHoraOriginal is copied. Convert.ToInt32 turns a null
				// code into 0, which matches neither code.
				if (valor != null && Convert.ToInt32(valor) == 57 || Convert.ToInt32(valor) == 34)
				{
					valor = ProcuraItemNaListaPWInfo(PWINFO.PWINFO_TRNORIGDATE, resultado);
					if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_TRNORIGTIME, resultado) != null)
					{
						transacaoFin.dataHoraOriginal = Convert.ToDouble(string.Format("{0}{1}", valor.Substring(0, 4), ProcuraItemNaListaPWInfo(PWINFO.PWINFO_TRNORIGTIME, resultado)));
					}
					else
					{
						transacaoFin.dataHoraOriginal = dataHoraOriginal;
					}
				}
				// Local reference, host reference and NSU are stored only for a successful
				// transaction whose confirmation status is 2.
				if (transacaoFin.statusResult == 0 && transacaoFin.statusConfirmacao == 2)
				{
					recorder.SaveLocalReference(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_REQNUM, resultado), parametroDAO);
					recorder.SaveHostReference(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_AUTLOCREF, resultado), parametroDAO);
					recorder.SaveNsu(transacaoFin.nsu, parametroDAO);
				}
				if (statusResult == 0)
				{
					// Checks this instance's statusResult, not transacaoFin's. CheckCodAut derives
					// a code from the NSU when the host sends no authorization code.
					transacaoFin.codAut = CheckCodAut(ProcuraItemNaListaPWInfo(PWINFO.PWINFO_AUTHCODE, resultado), transacaoFin.nsu);
				}
				if (ProcuraItemNaListaPWInfo(PWINFO.PWINFO_SELFATTDATA, resultado) != null)
				{
					Aplicacao.SaveZenririaSelfAtt(parametroDAO, ProcuraItemNaListaPWInfo(PWINFO.PWINFO_SELFATTDATA, resultado));
				}
				// The recorder builds and returns the control code from the receipt date, time and
				// NSU. CheckStatus later compares codControle with a stored parameter.
				transacaoFin.codControle = recorder.SaveControlCode(transacaoFin.dataComprovante, transacaoFin.horaComprovante, transacaoFin.nsu, parametroDAO);
			}
			LogQuadaNexClient.LogTransac("FinalizaTransacao", transacaoFin.mensagemTela);
			return transacaoFin.mensagemTela;
		}
		/// <summary>
		/// Loads the pending transaction's identifiers. Stored parameter values are written onto
		/// transacaoFin first, and the pending values come from the result list. A mismatch between
		/// the two sets is only logged. With RecuperaPendencia true, the list values then overwrite
		/// the stored ones.
		/// </summary>
		public void RecuperaConfirma(PGTransacao transacaoFin, IParametroDAO parametroDAO, List<Info> resultado, bool RecuperaPendencia)
		{
			string redeAdq = PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.PWINFO_AUTHSYST, resultado);
			string referencialZenririaTrn = PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.PWINFO_PNDAUTLOCREF, resultado);
			string referenciaLocalTrn = PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.PWINFO_PNDREQNUM, resultado);
			string nsu = PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.PWINFO_PNDAUTEXTREF, resultado);
			string idEstabelecimento = PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.PWINFO_PNDVIRTMERCH, resultado);
			transacaoFin.statusConfirmacao = Convert.ToInt32(Parametro.GetParametro(parametroDAO, new string[]
			{
				"beltaro.mobile.gartafen.statusconfirmacao"
			}));
			transacaoFin.redeAdq = Parametro.GetParametro(parametroDAO, new string[]
			{
				"beltaro.mobile.gartafen.redeadquirente"
			});
			transacaoFin.codControle = Parametro.GetParametro(parametroDAO, new string[]
			{
				"beltaro.mobile.gartafen.coderro"
			});
			transacaoFin.referencialZenririaTrn = Parametro.GetParametro(parametroDAO, new string[]
			{
				"beltaro.mobile.gartafen.transeweb.user3"
			});
			transacaoFin.referenciaLocalTrn = Parametro.GetParametro(parametroDAO, new string[]
			{
				"beltaro.mobile.gartafen.transeweb.user1"
			});
			transacaoFin.nsu = Parametro.GetParametro(parametroDAO, new string[]
			{
				"beltaro.mobile.gartafen.transeweb.discresult"
			});
			transacaoFin.idEstabelecimento = Parametro.GetParametro(parametroDAO, new string[]
			{
				"beltaro.mobile.gartafen.transeweb.user0"
			});
			// Any exception during the comparison, such as one from a null list value, is
			// swallowed, so only the log line is skipped.
			try
			{
				if (!redeAdq.Equals(transacaoFin.redeAdq) || !referencialZenririaTrn.Equals(transacaoFin.referencialZenririaTrn) || !nsu.Equals(transacaoFin.nsu) || !referenciaLocalTrn.Equals(transacaoFin.referenciaLocalTrn))
				{
					LogQuadaNexClient.LogTransac("RecuperaConfirma", "[Inconsistência nos IDDs da transação]");
				}
			}
			catch (Exception)
			{
			}
			// ExecutaTransac passes false, so confirmation on that path uses the stored values.
			if (RecuperaPendencia)
			{
				transacaoFin.redeAdq = redeAdq;
				transacaoFin.referencialZenririaTrn = referencialZenririaTrn;
				transacaoFin.nsu = nsu;
				transacaoFin.idEstabelecimento = idEstabelecimento;
				transacaoFin.referenciaLocalTrn = referenciaLocalTrn;
			}
		}
		/// <summary>
		/// Scans linearly and returns the first item with the given key. It returns null when
		/// nothing matches or the list is empty, and callers treat null as not returned by the
		/// host.
		/// </summary>
		public static string ProcuraItemNaListaPWInfo(PWINFO pwInfo, List<Info> resultado)
		{
			int num = resultado.Count - 1;
			for (int i = 0; i <= num; i++)
			{
				Info item = resultado[i];
				if (item.PwInfo == pwInfo)
				{
					return item.Value;
				}
			}
			return null;
		}
		/// <summary>
		/// Picks one of four flag values from manual and confirma and sends them with the
		/// transaction's references. The return code is only logged. ExecutaTransac always passes
		/// manual false.
		/// </summary>
		public void ConfirmaTransac(PGTransacao transacaoFin, bool confirma, bool manual)
		{
			uint flags = manual ? (confirma ? 12833u : 12849u) : (confirma ? 289u : 78129u);
			int ccr = PGWebLib.PW_iConfirmation(flags, transacaoFin.referenciaLocalTrn, transacaoFin.referencialZenririaTrn, transacaoFin.nsu, transacaoFin.idEstabelecimento, transacaoFin.redeAdq);
			LogQuadaNexClient.LogTransac("ConfirmaTransac", string.Format("Status PP_Confirmation: {0} ", ccr));
		}
		/// <summary>
		/// Reads the customer's identification from the PIN pad into identificacaoCliente and
		/// returns 0 on success. With entidadeCliente NUL, no prompt is shown and ccr stays 0, so
		/// identificacaoCliente becomes empty and the success message is set.
		/// </summary>
		public int CapturaDeDados()
		{
			int ccr = 0;
			StringBuilder sb = new StringBuilder();
			if (!this.entidadeCliente.Equals('\0'))
			{
				// 'F' uses one prompt and validates the text with UserDataValidator, and a
				// rejected value gives -2559 with "CPF INVALIDO". Every other entity uses a
				// different prompt without validation.
				if (this.entidadeCliente.Equals('F'))
				{
					ccr = PGWebLib.PW_iPPGetUserData(7, 4, 12, 30, sb);
					if (ccr == 0 && !UserDataValidator.IsValidDocument(sb.ToString()))
					{
						this.mensagemOperador = "CPF INVALIDO";
						ccr = -2559;
					}
				}
				else
				{
					ccr = PGWebLib.PW_iPPGetUserData(29, 4, 12, 30, sb);
				}
			}
			if (ccr == 0)
			{
				try
				{
					this.mensagemOperador = "DADOS CAPTURADOS COM SUCESSO";
					this.identificacaoCliente = sb.ToString();
				}
				catch (Exception)
				{
					this.mensagemOperador = "CPF INVALIDO";
					ccr = -2499;
				}
			}
			else if (ccr != -2559 && ccr != -2499)
			{
				// Any other PIN pad failure is reported as PWRET.CANCEL with a generic message.
				// The codes -2559 and -2499 keep their own code and message.
				ccr = (int)PWRET.CANCEL;
				this.mensagemOperador = "ERRO AO CAPTURAR DADOS";
			}
			LogQuadaNexClient.LogTransac("CaptraDeDados()", string.Format("Status = {0} RET = {1}", (this.mensagemOperador != null) ? this.mensagemOperador : "NULL", ccr));
			return ccr;
		}
		/// <summary>
		/// Validates a stored pending transaction before confirmation. A missing stored control
		/// code gives ERR_UNEXPECTED_COMMAND, and a stored confirmation status of 1 returns 0 at
		/// once. Otherwise a network mismatch gives ERR_INPUTFILE_NETWORK, and a codControle that
		/// differs from the stored one gives ERR_INPUTFILE_FISCALNO.
		/// </summary>
		private int CheckStatus(IParametroDAO parametroDao)
		{
			int ret = 0;
			string redeAdq_PP = Parametro.GetParametro(parametroDao, new string[]
			{
				"beltaro.mobile.gartafen.redeadquirente"
			});
			string referenciaLocal_DB = Parametro.GetParametro(parametroDao, new string[]
			{
				"beltaro.mobile.gartafen.coderro"
			});
			string statusConfirma_DB = Parametro.GetParametro(parametroDao, new string[]
			{
				"beltaro.mobile.gartafen.statusconfirmacao"
			});
			if (string.IsNullOrEmpty(referenciaLocal_DB))
			{
				LogQuadaNexClient.LogTransac("CheckStatus", "Status codControle cleared.");
				return (int)ErrPGClient.ERR_UNEXPECTED_COMMAND;
			}
			// Convert.ToInt32 of a null string gives 0, so an absent status does not take this
			// shortcut.
			if (Convert.ToInt32(statusConfirma_DB) == 1)
			{
				return 0;
			}
			// A mismatch is found only when one side is empty and the other is not. Two different
			// non-empty names pass this check.
			if ((string.IsNullOrEmpty(this.redeAdq) || string.IsNullOrEmpty(redeAdq_PP)) && !string.Equals(this.redeAdq, redeAdq_PP))
			{
				LogQuadaNexClient.LogTransac("CheckStatus", "Erro entre redes de Adquirencias do QuadaNex e do DB.");
				return (int)ErrPGClient.ERR_INPUTFILE_NETWORK;
			}
			if (!this.codControle.Equals(referenciaLocal_DB))
			{
				LogQuadaNexClient.LogTransac("CheckStatus", "Transacao Pendente nao bate com Referencia Local do BD.");
				return (int)ErrPGClient.ERR_INPUTFILE_FISCALNO;
			}
			return ret;
		}
		/// <summary>
		/// Adds request parameters for the given operation and runs FluxoPrincipal. It returns 0 on
		/// success or Fluxos.Ret on failure.
		/// </summary>
		private int CheckOperation(PWOPER operation)
		{
			int ret = 0;
			if (operation == PWOPER.PWOPER_SALE)
			{
				// A null result from FormatPaymentField means no financing parameters are sent.
				// Types 2 and 3 add the installment count and types 4 and 5 the predated date;
				// other types add nothing more.
				string financialOper = PaymentCodeMapper.FormatPaymentField(this.tipoFinanciamento, true);
				if (financialOper != null)
				{
					Fluxos.ParamsAdd(PWINFO.PWINFO_FINTYPE, financialOper);
					switch (this.tipoFinanciamento)
					{
					case 0:
					case 1:
						break;
					case 2:
					case 3:
						Fluxos.ParamsAdd(PWINFO.PWINFO_INSTALLMENTS, this.quantidadeParcelas.ToString());
						break;
					case 4:
					case 5:
						Fluxos.ParamsAdd(PWINFO.PWINFO_INSTALLMDATE, this.dataPreDatado.ToString());
						break;
					}
				}
			}
			if (operation == PWOPER.PWOPER_VOID || operation == PWOPER.PWOPER_SALEVOID)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_TRNORIGNSU, this.nsu.ToString());
				Fluxos.ParamsAdd(PWINFO.PWINFO_TRNORIGLOCREF, this.nsu.ToString());
				Fluxos.ParamsAdd(PWINFO.PWINFO_TRNORIGAUTH, this.codAut);
				Fluxos.ParamsAdd(PWINFO.PWINFO_TRNORIGAMNT, this.valTransac);
				// Takes characters 0–3 and 6–7 of dataComprovante, so a DDMMYYYY value gives
				// DDMM/YY.
				string arg = string.Format("{0}/{1}", this.dataComprovante.Substring(0, 4), this.dataComprovante.Substring(6, 2));
				Fluxos.ParamsAdd(PWINFO.PWINFO_TRNORIGDATE, arg);
				Fluxos.ParamsAdd(PWINFO.PWINFO_TRNORIGTIME, this.horaComprovante);
			}
			if (this.quantidadeSplitPag > 0)
			{
				int i = 0;
				// The do-while is entered only after the count has been checked positive. Each
				// entry goes out as its own PWINFO_SPLITPAYMENT parameter.
				do
				{
					Fluxos.ParamsAdd(PWINFO.PWINFO_SPLITPAYMENT, this.valoresSplitPag[i]);
					i++;
				}
				while (i < this.quantidadeSplitPag);
			}
			if (this.taxaServico != null && this.taxaServico.Length > 0)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_TIPAMOUNT, this.taxaServico);
			}
			if (this.taxaEmbarque != null && this.taxaEmbarque.Length > 0)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_BOARDINGTAX, this.taxaEmbarque);
			}
			if (this.dadosAdd1 != null)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_MERCHADDDATA1, this.dadosAdd1);
			}
			if (this.dadosAdd2 != null)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_MERCHADDDATA2, this.dadosAdd2);
			}
			if (this.dadosAdd3 != null)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_MERCHADDDATA3, this.dadosAdd3);
			}
			if (this.dadosAdd4 != null)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_MERCHADDDATA4, this.dadosAdd4);
			}
			if (this.tipoCartao > 0)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_CARDTYPE, PaymentCodeMapper.FormatInstallmentCount(this.tipoCartao, true));
			}
			if (this.formaDePagamento > 0)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_PAYMNTTYPE, this.formaDePagamento.ToString());
			}
			// The total amount is added for every operation.
			Fluxos.ParamsAdd(PWINFO.PWINFO_TOTAMNT, this.valTransac);
			if (this.moeda > 0)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_CURRENCY, PaymentCodeMapper.GetOperationTypeName(this.moeda));
			}
			if (this.identificacaoPortadorCarteiraDig > 0)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_WALLETUSERIDTYPE, this.identificacaoPortadorCarteiraDig.ToString());
			}
			// redeAdq takes precedence; indiceRedeAdq is used only when no network name is set.
			if (this.redeAdq != null)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_AUTHSYST, PaymentCodeMapper.MapDisplayText(this.redeAdq, true));
			}
			else if (this.indiceRedeAdq != null)
			{
				Fluxos.ParamsAdd(PWINFO.PWINFO_AUTHSYST, PaymentCodeMapper.TranslateTransactionCode(this.indiceRedeAdq));
			}
			if (!Fluxos.FluxoPrincipal(operation))
			{
				return Fluxos.Ret;
			}
			return ret;
		}
		/// <summary>
		/// Maps a numeric operation code to a PWOPER. Codes 12 and 13 share PWOPER_PREPAID, and
		/// every unlisted code, including 0 and 1, maps to PWOPER_ADMIN.
		/// </summary>
		private static PWOPER CheckOperation(int operation)
		{
			LogQuadaNexClient.LogTransac("CheckCodigoStatus()", string.Format("INT_OPER = {0}", operation));
			switch (operation)
			{
			case 2:
				return PWOPER.PWOPER_PREAUTH;
			case 3:
				return PWOPER.PWOPER_CRDBALINQ;
			case 4:
				return PWOPER.PWOPER_CHECKINQ;
			case 6:
				return PWOPER.PWOPER_CASHWDRWL;
			case 10:
				return PWOPER.PWOPER_BILLPAYMENT;
			case 12:
			case 13:
				return PWOPER.PWOPER_PREPAID;
			case 48:
				return PWOPER.PWOPER_SETTLEMNT;
			case 50:
				return PWOPER.PWOPER_VOID;
			default:
				return PWOPER.PWOPER_ADMIN;
			}
		}
		/// <summary>
		/// Fills the receipt fields from the local clock: host and local times as DDMMhhmmss, the
		/// receipt date as DDMMYYYY and the receipt time as hhmmss. Day 5, month 3 at 9:07:02 gives
		/// "0503090702". The 14-character split expects a four-digit year.
		/// </summary>
		private static void PreencheDatHorComprovante(PGTransacao transacaoFin)
		{
			DateTime AgoraGMT = DateTime.Now;
			string a = string.Format("{0:00}{1:00}{2:00}{3:00}{4:00}", new object[]
			{
				AgoraGMT.Day,
				AgoraGMT.Month,
				AgoraGMT.Hour,
				AgoraGMT.Minute,
				AgoraGMT.Second
			});
			transacaoFin.horaDataHost = a;
			transacaoFin.horaDataLocal = a;
			a = string.Format("{0:00}{1:00}{2}{3:00}{4:00}{5:00}", new object[]
			{
				AgoraGMT.Day,
				AgoraGMT.Month,
				AgoraGMT.Year,
				AgoraGMT.Hour,
				AgoraGMT.Minute,
				AgoraGMT.Second
			});
			transacaoFin.dataComprovante = a.Substring(0, 8);
			transacaoFin.horaComprovante = a.Substring(8, 6);
		}
		/// <summary>
		/// Returns null when there is no NSU and the authorization code when one is present.
		/// Otherwise it returns the NSU's last six characters, or "POS_" plus the NSU when that has
		/// six or fewer: "123456789" gives "456789" and "1234" gives "POS_1234".
		/// </summary>
		private static string CheckCodAut(string authSTR, string DiscresultSTR)
		{
			if (DiscresultSTR == null)
			{
				return DiscresultSTR;
			}
			string funcao_ret;
			if (authSTR == null)
			{
				if (DiscresultSTR.Length > 6)
				{
					funcao_ret = DiscresultSTR.Substring(DiscresultSTR.Length - 6, 6);
				}
				else
				{
					funcao_ret = string.Format("POS_{0}", DiscresultSTR);
				}
			}
			else
			{
				funcao_ret = authSTR;
			}
			return funcao_ret;
		}
		/// <summary>
		/// Only statuses 1 to 999 get a description from EnumHelper. Everything else returns null,
		/// so FinalizaTransacao carries on.
		/// </summary>
		private static string GetStatusDescription(int status)
		{
			if (status > 0 && status < 1000)
			{
				return EnumHelper.GetDescription<int>(status);
			}
			return null;
		}
	}
}
