/*
 * Exchanges payment requests and responses with a point-of-sale program through files under two
 * fixed folders, and writes a keep-alive file on startup. ArquivosInit must run first: it starts
 * the GerPadr layer, stops the legacy client process, installs tef_dial.exe and prepares each
 * folder's Req and Resp subfolders. VerificaArquivo then polls both folders for a request file and
 * remembers the folder it found in the shared static CaminhoUtilizado. VerificaTransac reads that
 * request into a PGTransacao, checking the fields each command needs. After processing, one of the
 * GeraArquivoResp overloads writes the response into the same remembered folder, so it must follow
 * a successful VerificaArquivo.
 */
using BO.GartaFen;
using Common.Log;
using DAO.GartaFen;
using System;
using System.Collections.Generic;
using System.IO;
using Zenriria.Lib.Entities;
using Zenriria.Lib.Helpers;
using Zenriria.Lib.Services;
using Zenriria.Lib.ValueObjects.Enums;
using GALMEZA.Cliente.ValueObjects;
using System.Text.RegularExpressions;

namespace GALMEZA.Cliente.Arquivos
{
	/// <summary>
	/// Every member except the response writers and AbortATV is static, so all instances share
	/// CaminhoUtilizado and whatever state GerPadr keeps between calls.
	/// </summary>
	public class ArquivoIntPos
    {
		/// <summary>
		/// Command codes compared against the request's GPID_HEADER field; they choose which fields
		/// are mandatory on read and which are written on response.
		/// </summary>
		public const string TransATV = "ATV";
		public const string TransCRT = "CRT";
		public const string TransADM = "ADM";
		public const string TransCNC = "CNC";
		public const string TransCNF = "CNF";
		public const string TransNCN = "NCN";
		public const string TransCDP = "CDP";
		
		/// <summary>
		/// Each name starts with a backslash so it can be appended straight onto a base folder,
		/// e.g. "C:\\QUADANEX" + "\\Resp" + "\\IntPos.001" gives C:\QUADANEX\Resp\IntPos.001. The
		/// literal "\\Resp" used elsewhere has the same value as PastaResp.
		/// </summary>
		private const string PastaResp = "\\Resp";
		private const string PastaReq = "\\Req";
		private const string IntPos = "\\IntPos.001";
		private const string IntPosSts = "\\IntPos.Sts";
		private const string Alive = "\\Ativo.001";

		/// <summary>
		/// The two base folders polled for requests, in this order; the first one holding a request
		/// wins.
		/// </summary>
		private const string PastaQuadaNex = "C:\\QUADANEX";
		private const string PastaTefDial = "C:\\TEF_Dial";
		/// <summary>
		/// Set by VerificaArquivo and read by both GeraArquivoResp overloads; it is null until a
		/// request has been found.
		/// </summary>
		private static string CaminhoUtilizado { get; set; }

		/// <summary>
		/// Returns 0 on success and 1 when the legacy process could not be stopped or any step
		/// threw. The order matters: GerPadr is initialised before it is used, tef_dial.exe is
		/// installed before the folders are swept, and stale response files are removed before the
		/// fresh keep-alive file is written.
		/// </summary>
		static public int ArquivosInit()
		{
			int Status = 0;
			string kAlive = "TEF";
            string tefDialExeResPath;
            string tefDialExe;
            string timestamp = "";
			var now = DateTime.Now;

			var caminhos = new List<string>();
			try
            {
                // The debug callback is attached before GP_Init, so output from initialisation
                // itself can already reach the client log.
                GerPadr.DebugCallback = LogQuadaNexClient.LogGerPadr;
				GerPadr.GP_Init();
				
				// Returns 1 at once, leaving the folders and tef_dial.exe untouched, when stopping
				// the legacy PGCliW32 process throws.
				if (verificaQuadaNexConvAtivo())
					return 1;

				caminhos.Add(PastaQuadaNex);
				caminhos.Add(PastaTefDial);

				tefDialExeResPath = GerPadr.TefDialAddress;
                // Picks the embedded resource name matching the process bitness; the path read
                // from GerPadr.TefDialAddress on the previous line is replaced by the fixed
                // Program Files (x86) path on the next.
                tefDialExe = VerificaTipoTefDial();
                tefDialExeResPath = string.Format("{0}\\tef_dial\\tef_dial.exe", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "QuadaNex"));
					
                // Extracts the chosen resource to the Program Files (x86) path, overwriting any
                // earlier copy there.
                ResourceHelper.SaveResourceToFile(tefDialExe, tefDialExeResPath);

                try
                {
                    // VerifyFile throws on a bad signature, which skips the copy below, so only a
                    // file that passed the check reaches C:\TEF_Dial.
                    AuthenticodeSignature.VerifyFile(tefDialExeResPath);

                    if (File.Exists(tefDialExeResPath))
                    {
                        LogQuadaNexClient.LogArquivoIntPos("ArquivosInit", "tef_dial.exe Copiado");
                        // Req and Resp are only created here when C:\TEF_Dial itself is missing;
                        // the folder loop below creates them later when only they are missing.
                        if (!Directory.Exists(PastaTefDial))
                        {
                            Directory.CreateDirectory(PastaTefDial);
                            Directory.CreateDirectory("C:\\TEF_Dial\\Resp");
                            Directory.CreateDirectory("C:\\TEF_Dial\\Req");
                        }
                        // The last argument overwrites an existing tef_dial.exe in C:\TEF_Dial.
                        File.Copy(tefDialExeResPath, Path.Combine(PastaTefDial, "tef_dial.exe"), true);
                    }
					
				}
				catch (BadImageFormatException e)
				{
					// The extracted file is removed and the exception rethrown, so the outer catch
					// sets the result to 1.
					File.Delete(tefDialExeResPath);
					throw e;
				}
				catch (Zenriria.Lib.Exceptions.SignatureExceptions e)
				{
					// A signature failure is only logged after the extracted file is removed;
					// startup goes on with the folders and keep-alive files, so the result can
					// still be 0.
					File.Delete(tefDialExeResPath);
					LogQuadaNexClient.LogArquivoErr("ArquivosInit", e);
				}

				// Builds day, month, hour, minute and second as two digits each; 5 March at
				// 09:07:02 becomes "0503090702". Year is not included.
				timestamp = string.Format("{0,2:D2}{1,2:D2}{2,2:D2}{3,2:D2}{4,2:D2}",
					now.Day, now.Month,
					now.Hour, now.Minute, now.Second);

				// Runs for C:\QUADANEX and then C:\TEF_Dial, giving each its own keep-alive file.
				foreach (var caminho in caminhos)
				{
					// When any of the three folders is missing, the missing subfolders are
					// created; when all exist, leftovers from an earlier run are cleared instead.
					if (!Directory.Exists(caminho) || !Directory.Exists(caminho + PastaResp) || !Directory.Exists(caminho + PastaReq))
					{
						LogQuadaNexClient.LogArquivoIntPos("ArquivosInit", string.Format("\tCriando caminho {0}\t{1}", caminho + PastaResp, caminho + PastaReq));

						if (!Directory.Exists(caminho + PastaResp)) Directory.CreateDirectory(caminho + PastaResp);
						if (!Directory.Exists(caminho + PastaReq)) Directory.CreateDirectory(caminho + PastaReq);
					}
					else
					{
						// Stale Ativo.001, IntPos.001 and IntPos.Sts in Resp are removed so the
						// other program does not read an old keep-alive or response; File.Delete
						// does nothing when the file does not exist.
						File.Delete(caminho + "\\Resp" + Alive);
						File.Delete(caminho + "\\Resp" + IntPos);
						File.Delete(caminho + "\\Resp" + IntPosSts);
						GerPadr.GP_iEraseInpFile();
					}

					// Creates, or empties, Ativo.001 and closes it at once, so the file exists and
					// is released before GerPadr starts writing it.
					var writer = new StreamWriter(caminho + "\\Resp" + Alive);
					writer.Dispose();
					// The keep-alive content is a header "TEF" and the local timestamp built
					// above, written between start and finish as every output file in this class
					// is.
					GerPadr.GP_iStartOutFile(caminho + "\\Resp" + Alive);
					GerPadr.GP_iPutField((uint)CAMPOS.GPID_HEADER, 0, (int)PGO_GPType.GPBA_SZ, kAlive);
					GerPadr.GP_iPutField((uint)CAMPOS.GPID_TIMELOCAL, 0, (int)PGO_GPType.GPBA_SZ, timestamp);
					// Status is still 0 here, since any earlier failure would have jumped to the
					// catch.
					GerPadr.GP_iFinishOutFile(Status, out _);
				}
			}
			catch (Exception e)
			{
				// Any exception, including the rethrown BadImageFormatException, makes
				// ArquivosInit report 1.
				Status = 1;
				LogQuadaNexClient.LogArquivoErr("Falha ao iniciar camada de arquivos [ArquivosInit]", e);
			}

			return (Status);
		}

		/// <summary>
		/// Returns GP_NOFILE when neither folder has a request, GP_INVPAR when reading threw,
		/// otherwise the result of VerificaTransac. The request is decoded into the caller's
		/// Transacao, which is filled field by field.
		/// </summary>
		public int VerificaArquivo(PGTransacao Transacao)
		{
			int Status = 0;
			var caminhos = new List<string>();

			caminhos.Add(PastaQuadaNex);
			caminhos.Add(PastaTefDial);

			foreach (var caminho in caminhos)
			{
				// A zero from GP_iCheckInpFile is taken as the request in that folder being
				// present.
				if (GerPadr.GP_iCheckInpFile(caminho + "\\Req" + IntPos) == 0)
				{
                    // Remembered for the response written later by GeraArquivoResp, so the answer
                    // lands in the Resp folder beside the Req folder that held the request.
                    CaminhoUtilizado = caminho;

                    try
                    {
                        // Conversion errors in VerificaTransac, such as a non-numeric value for a
                        // number field, surface here as exceptions and become GP_INVPAR.
                        Status = VerificaTransac(Transacao, CaminhoUtilizado);
					}
                    catch (Exception e)
					{
						LogQuadaNexClient.LogArquivoErr("VerificaTransac", e);
						Status = (int)ErroGp.GP_INVPAR;
					}
					
					// The input is erased whether reading succeeded or failed, so the same request
					// is not picked up again on the next poll.
					GerPadr.GP_iEraseInpFile();
					// Stops after the first folder with a request; a request waiting in
					// C:\TEF_Dial is only seen once C:\QUADANEX has none.
					break;
				}
				else
				{
					// If the first folder is empty but the second has a request, this value is
					// overwritten when the second is processed.
					Status = (int)ErroGp.GP_NOFILE;
				}
			}

			// Empty polls are not logged, since this is called repeatedly while waiting.
			if (Status != (int)ErroGp.GP_NOFILE)
				LogQuadaNexClient.LogArquivoIntPos("VerificaArquivo", string.Format("Status = {0}", Status));

			return (Status);
		}

		/// <summary>
		/// Writes a short response with only header, identification and status, where Error is
		/// mapped by Conversao.ConverteRetorno. It returns 0 whatever the outcome of the GerPadr
		/// calls.
		/// </summary>
		public int GeraArquivoResp(PGTransacao TransacaoFinalizada, int Error)
		{
            int Status = 0;
			LogQuadaNexClient.LogArquivoIntPos("GeraArquivoResp", string.Format("Error = {0}", Error));
            // Uses the folder remembered by VerificaArquivo; called before any request was found,
            // the path starts with null, which concatenates as an empty string.
            GerPadr.GP_iStartOutFile(CaminhoUtilizado + "\\Resp" + IntPos);

			GerPadr.GP_iPutField((uint)CAMPOS.GPID_HEADER, 0, (int)PGO_GPType.GPBA_SZ, TransacaoFinalizada.comando);
            GerPadr.GP_iPutField((uint)CAMPOS.GPID_IDENT, 0, (int)PGO_GPType.GPBA_SZ, TransacaoFinalizada.identificacao);
            GerPadr.GP_iPutField((uint)CAMPOS.GPID_STATUS, 0, (int)PGO_GPType.GPBA_SZ, Conversao.ConverteRetorno(Error));
			
			string mensagem;
			GerPadr.GP_iFinishOutFile(0, out mensagem);
			return Status;
		}

        /// <summary>
        /// Writes the full response for a finished transaction, taking receipt text from resultado.
        /// Most fields are written only when their value is set (non-zero or non-null), so unset
        /// values are left out rather than written as blanks. It also changes transacaoFinalizada:
        /// tipoTransac is recomputed and viasComprovantes is increased.
        /// </summary>
        public int GeraArquivoResp(List<Info> resultado, PGTransacao transacaoFinalizada)
        {
            int Status = 0;
            string mensagem;
            int numeroLinhas = 0;

            // A failure to start the output file goes through Abort, which logs the code, erases
            // the input and returns 0.
            Status = GerPadr.GP_iStartOutFile(CaminhoUtilizado + "\\Resp" + IntPos);
            if (Status != 0)
                return Abort(Status);

            GerPadr.GP_iPutField((uint)CAMPOS.GPID_HEADER, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.comando);
            GerPadr.GP_iPutField((uint)CAMPOS.GPID_IDENT, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.identificacao);

            // Zero is treated as "no fiscal document"; docFiscal is a double and is written with
            // its default ToString.
            if (transacaoFinalizada.docFiscal != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_DOCFISCAL, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.docFiscal.ToString());
            }

            // Amount and currency are only echoed for sale (CRT) and cancellation (CNC) commands.
            if (transacaoFinalizada.comando.Equals(TransCRT) || transacaoFinalizada.comando.Equals(TransCNC))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_VALTOTAL, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.valTransac);
            }				

            if (transacaoFinalizada.comando.Equals(TransCRT) || transacaoFinalizada.comando.Equals(TransCNC))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_MOEDA, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.moeda.ToString());
            }

            // The person type is always echoed for CDP; the document number only when statusResult
            // is 0, so a failed CDP never returns a document.
            if (transacaoFinalizada.comando.Equals(TransCDP))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_TIPOPESSOA, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.entidadeCliente.ToString());
            }
            if (transacaoFinalizada.statusResult == 0 && transacaoFinalizada.comando.Equals(TransCDP))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_DOCPESSOA, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.identificacaoCliente.ToString());
            }

            GerPadr.GP_iPutField((uint)CAMPOS.GPID_STATUS, 0, (int)PGO_GPType.GPBA_SZ, Conversao.ConverteRetorno(transacaoFinalizada.statusResult));

            // The acquirer network name is written for every command except CDP.
            if (!transacaoFinalizada.comando.Equals(TransCDP))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_NOMEREDE, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.redeAdq);
            }
				
            if (transacaoFinalizada.operacao != 0)
            {
                // tipoTransac is derived from operation, financing type and card type and stored
                // back on the transaction before it is written.
                transacaoFinalizada.tipoTransac = Conversao.ConverteTipoTr(transacaoFinalizada.operacao, transacaoFinalizada.tipoFinanciamento, transacaoFinalizada.tipoCartao);

                GerPadr.GP_iPutField((uint)CAMPOS.GPID_TIPOTR, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.tipoTransac.ToString());
            }

            if (transacaoFinalizada.nsu != null)
            {
                // The transaction number length is 40 when the automation capability has the
                // PGO_AUTCAP_EXTNSU bit set, otherwise 12.
                int tamNsu = (transacaoFinalizada.capacidadeAutomacao & (long)PGO_AUTCAP.PGO_AUTCAP_EXTNSU) == (long)PGO_AUTCAP.PGO_AUTCAP_EXTNSU ? 40 : 12;
                
                // Longer numbers keep only their rightmost characters: with a limit of 12,
                // "123456789012345" (15 chars) gives Substring(3, 12) = "456789012345". Shorter
                // ones are written as they are.
                if (transacaoFinalizada.nsu.Length > tamNsu)
                    GerPadr.GP_iPutField((uint)CAMPOS.GPID_NSUTR, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.nsu.ToString().Substring(transacaoFinalizada.nsu.Length - tamNsu, tamNsu));
                else
                    GerPadr.GP_iPutField((uint)CAMPOS.GPID_NSUTR, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.nsu.ToString());
            }

            // An authorisation code of exactly six spaces counts as absent; the code is written
            // with a type argument of 6 instead of GPBA_SZ.
            if ((transacaoFinalizada.codAut != null) && (!transacaoFinalizada.codAut.Equals("      ")))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_CODAUTTR, 0, 6, transacaoFinalizada.codAut);
            }

            GerPadr.GP_iPutField((uint)CAMPOS.GPID_TIMEHOST, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.horaDataHost);
            GerPadr.GP_iPutField((uint)CAMPOS.GPID_TIMELOCAL, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.horaDataLocal);

            // Instalment type is written only when positive, and also with the type argument 6.
            if (transacaoFinalizada.tipoParcelas > 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_TIPOPARC, 0, 6, transacaoFinalizada.tipoParcelas.ToString());
            }

            if (transacaoFinalizada.quantidadeParcelas != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_QUANTPARC, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.quantidadeParcelas.ToString());
            }

            if (transacaoFinalizada.dataComprovante != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_DATATR, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.dataComprovante);
            }

            if (transacaoFinalizada.horaComprovante != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_HORATR, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.horaComprovante);
            }

            if (transacaoFinalizada.dataPreDatado != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_DATAPRE, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.dataPreDatado.ToString());
            }				

            if (transacaoFinalizada.nsuOrigital != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_NSUCANC, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.nsuOrigital.ToString());
            }

            if (transacaoFinalizada.dataHoraOriginal != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_TIMECANC, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.dataHoraOriginal.ToString());
            }

            if (transacaoFinalizada.codControle != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_FINALIZACAO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.codControle);
            }

            #region DADOS DO COMPROVANTE
            // The descriptive receipt count is written even when it is 0; its lines follow as
            // indexed fields starting at 1.
            numeroLinhas = ContaNumeroLinhas(PWINFO.PW_iSTAT_TIP_DESCRITIVO, resultado);
            GerPadr.GP_iPutField((uint)CAMPOS.GPID_QUANTLIN, 0, (int)PGO_GPType.GPBA_SZ, numeroLinhas.ToString());
            if (numeroLinhas > 0)
            {
                // Each call of RetornaLinhaImpressao looks up and splits the full text again, then
                // returns the requested line wrapped in quotes.
                for (int contaLinha = 0; contaLinha <= numeroLinhas - 1; contaLinha++)
                {
                    GerPadr.GP_iPutField((uint)CAMPOS.GPID_LINCOMPROV_M, (uint)(contaLinha + 1), (int)PGO_GPType.GPBA_SZ, RetornaLinhaImpressao(PWINFO.PW_iSTAT_TIP_DESCRITIVO, contaLinha, resultado));
                }
                numeroLinhas = 0;
            }

            if (transacaoFinalizada.mensagemOperador != null)
            {
                mensagem = Util.UpdateEFT_Message(transacaoFinalizada.mensagemOperador);
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_TEXTOOPER, 0, (int)PGO_GPType.GPBA_SZ, mensagem);
            }

            if (transacaoFinalizada.nomeDoCartaoPradronizado != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_CARDNAMEEX, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.nomeDoCartao);
            }
            if (transacaoFinalizada.valorOriginal != null && transacaoFinalizada.valorOriginal.Length > 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_VALOR_ORIGINAL, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.valorOriginal);
            }
            if (transacaoFinalizada.valorTroco != null && transacaoFinalizada.valorTroco.Length > 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_VALOR_TROCO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.valorTroco);
            }
            if (transacaoFinalizada.valorDesconto != null && transacaoFinalizada.valorDesconto.Length > 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_VALOR_DESCONTO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.valorDesconto);
            }

            // Unlike the descriptive receipt, the reduced-coupon count is only written when there
            // is at least one line.
            numeroLinhas = ContaNumeroLinhas(PWINFO.PW_OPERACAO, resultado);

            if (numeroLinhas > 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_CUPOMREDU_QUANTLIN, 0, (int)PGO_GPType.GPBA_SZ, numeroLinhas.ToString());

                for (int contaLinha = 0; contaLinha <= numeroLinhas - 1; contaLinha++)
                {
                    GerPadr.GP_iPutField((uint)CAMPOS.GPID_CUPOMREDU_LINHA_M, (uint)(contaLinha + 1), (int)PGO_GPType.GPBA_SZ, RetornaLinhaImpressao(PWINFO.PW_OPERACAO, contaLinha, resultado));
                }
                numeroLinhas = 0;
            }

            // A customer reduced receipt adds 1 to viasComprovantes and a store reduced receipt
            // adds 2, so with both present a starting value of 0 becomes 3, which is then written
            // as GPID_VIAS_COMPROV below.
            numeroLinhas = ContaNumeroLinhas(PWINFO.PW_iSTAT_COMP_REDUZIDO_CLI, resultado);
            if (numeroLinhas > 0)
            {

                transacaoFinalizada.viasComprovantes += 1;
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_RECCLIENTE_QUANTLIN, 0, (int)PGO_GPType.GPBA_SZ, numeroLinhas.ToString());

                for (int contaLinha = 0; contaLinha <= numeroLinhas - 1; contaLinha++)
                {
                    GerPadr.GP_iPutField((uint)CAMPOS.GPID_RECCLIENTE_LINHA_M, (uint)(contaLinha + 1), (int)PGO_GPType.GPBA_SZ, RetornaLinhaImpressao(PWINFO.PW_iSTAT_COMP_REDUZIDO_CLI, contaLinha, resultado));
                }
                numeroLinhas = 0;
            }

            numeroLinhas = ContaNumeroLinhas(PWINFO.PW_iSTAT_COMP_REDUZIDO_LOJ, resultado);
            if (numeroLinhas > 0)
            {
                transacaoFinalizada.viasComprovantes += 2;
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_RECESTAB_QUANTLIN, 0, (int)PGO_GPType.GPBA_SZ, numeroLinhas.ToString());

                for (int contaLinha = 0; contaLinha <= numeroLinhas - 1; contaLinha++)
                {
                    GerPadr.GP_iPutField((uint)CAMPOS.GPID_RECESTAB_LINHA_M, (uint)(contaLinha + 1), (int)PGO_GPType.GPBA_SZ, RetornaLinhaImpressao(PWINFO.PW_iSTAT_COMP_REDUZIDO_LOJ, contaLinha, resultado));
                }
                numeroLinhas = 0;
            }
            #endregion

            if (transacaoFinalizada.numeroLogicoTerminal != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_TERMINAL_ID, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.numeroLogicoTerminal);
            }

            if (transacaoFinalizada.codigoEstabelecimento != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_ESTAB_ID, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.codigoEstabelecimento);
            }

            if (transacaoFinalizada.statusConfirmacao != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_STATUS_CONFIRMACAO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.statusConfirmacao.ToString());
            }

            if (transacaoFinalizada.operacao != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_OPERACAO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.operacao.ToString());
            }

            if (transacaoFinalizada.tipoCartao != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_TIPO_CARTAO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.tipoCartao.ToString());
            }

            if (transacaoFinalizada.tipoFinanciamento != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_FINANCIAMENTO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.tipoFinanciamento.ToString());
            }

            // Written only when at least one receipt copy was counted above or the transaction
            // already carried a value.
            if (transacaoFinalizada.viasComprovantes != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_VIAS_COMPROV, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.viasComprovantes.ToString());
            }

            if (transacaoFinalizada.indiceRedeAdq != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_IDREDE, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.indiceRedeAdq);
            }

            if (transacaoFinalizada.numeroCartao != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_CARTAO_PORTADOR, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.numeroCartao);
            }

            if (transacaoFinalizada.nomeCliente != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_NOME_PORTADOR, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.nomeCliente);
            }

            if (transacaoFinalizada.nomeProduto != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_NOME_PRODUTO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.nomeProduto);
            }

            if ((transacaoFinalizada.valorDevido != null) && (transacaoFinalizada.valorDevido.Length > 0))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_VALOR_DEVIDO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.valorDevido);
            }

            if ((transacaoFinalizada.valorReajustado != null) && (transacaoFinalizada.valorReajustado.Length > 0))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_VALOR_REAJUSTADO, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.valorReajustado);
            }

            if (transacaoFinalizada.dataVencimento != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_CARDEXPDATE, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.dataVencimento);
            }

            if (transacaoFinalizada.nomeDoCartaoPradronizado != null)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_NOMEADMIN, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.nomeDoCartaoPradronizado);
            }

            if (transacaoFinalizada.formaDePagamento != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_PAYMNTTYPE, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.formaDePagamento.ToString());
            }

            if (transacaoFinalizada.identificacaoPortadorCarteiraDig != 0)
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_WALLETTYPE, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.identificacaoPortadorCarteiraDig.ToString());
            }

            if (!string.IsNullOrEmpty(transacaoFinalizada.CPFCNPJEntidadePagadora))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_CPFCNPJENTIDADEPAGADORA, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.CPFCNPJEntidadePagadora);
            }

            if (!string.IsNullOrEmpty(transacaoFinalizada.NomeEntidadePagadora))
            {
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_NOMEENTIDADEPAGADORA, 0, (int)PGO_GPType.GPBA_SZ, transacaoFinalizada.NomeEntidadePagadora);
            }

            // The finish message is not used, and the method returns the 0 left from a successful
            // start.
            GerPadr.GP_iFinishOutFile(0, out mensagem);
            return Status;
        }

        /// <summary>
        /// Sets a flag on GerPadr; it affects only GerPadr and not the polling in this class.
        /// </summary>
        public static void AllowLogCheckInpFile()
        {
			GerPadr.LogCheckInpFile = true;
	    }

        /// <summary>
        /// Returns true only when looking up, stopping or waiting for the PGCliW32 process throws,
        /// which makes ArquivosInit give up with 1. No running process, or one stopped without
        /// error, returns false.
        /// </summary>
        static bool verificaQuadaNexConvAtivo()
        {
            var processo = "PGCliW32";

			try
			{
				// GetProcessesByName returns an empty array when nothing matches, so the block
				// below is skipped.
				var ps = System.Diagnostics.Process.GetProcessesByName(processo);

				if (ps.Length > 0)
				{
					// Only the first matching process is stopped, and WaitForExit blocks until it
					// has gone.
					ps[0].Kill();
					ps[0].WaitForExit();
					ps[0].Dispose();
				}
			}
			catch
			{
				// os arquivos do client legacy não estão disponíveis para exclusão
				return true;
			}
			return false;
        }

        /// <summary>
        /// Reads the current input file, opened by GP_iCheckInpFile, into NovaTransac and writes an
        /// IntPos.Sts status file echoing header and identification. Returns 0 on success or when
        /// an unexpected confirmation is ignored, and an error code when a field required for the
        /// command is missing or the amount is too large. Numeric conversions that fail throw to
        /// the caller.
        /// </summary>
        static private int VerificaTransac(PGTransacao NovaTransac, string CaminhoUtilizado)
        {
            string inValue;
            string outValue;
            int Status = 0;

            // Any earlier status file is removed first so only the current request's status is
            // seen.
            if (File.Exists(CaminhoUtilizado + "\\Resp" + IntPosSts))
                File.Delete(CaminhoUtilizado + "\\Resp" + IntPosSts);

            // The status file is started before fields are read because the header and
            // identification are copied into it as they are read.
            Status = GerPadr.GP_iStartOutFile(CaminhoUtilizado + "\\Resp" + IntPosSts);
            if (Status != 0)
                return Abort(Status);

            // The header is required for every command, and its value decides what else is
            // required below.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_HEADER, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.comando = inValue;
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_HEADER, 0, (int)PGO_GPType.GPBA_SZ, inValue);
            }
            else
            {
                LogHelper.Trace(String.Format("[ArquivoInitPos] VerificaTransac - Campo {0} ausente!", CAMPOS.GPID_HEADER));
                return (int)ErroGp.GP_NOFIELD;
            }

            // Confirmations (CNF and NCN) are only processed when a pending confirmation exists;
            // otherwise the method returns early and no later field is read.
            if (NovaTransac.comando.Equals(TransCNF) || NovaTransac.comando.Equals(TransNCN))
            {
                if (!VerificaTransacPendente(NovaTransac))
                {
                    LogHelper.Trace(String.Format("Transação {0} não esperada!", NovaTransac.comando));

                    // Não será considerada uma falha
                    return 0;
                }
            }

            // Lists the operation types whose active acquirer networks may be selected by the
            // request: CRT allows sales, ADM allows administrative operations, and other commands
            // allow both.
            var redesSupportedOperations = new List<PWOPTYPE>();
            switch (NovaTransac.comando)
            {
                case TransCRT:
                    redesSupportedOperations.Add(PWOPTYPE.PWOPER_SALE);
                    break;
                case ArquivoIntPos.TransADM:
                    redesSupportedOperations.Add(PWOPTYPE.PWOPER_ADMIN);
                    break;
                default:
                    redesSupportedOperations.Add(PWOPTYPE.PWOPER_SALE);
                    redesSupportedOperations.Add(PWOPTYPE.PWOPER_ADMIN);
                    break;
            }

            // Identification is mandatory only for CRT; other commands carry on without it.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_IDENT, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.identificacao = inValue;
                GerPadr.GP_iPutField((uint)CAMPOS.GPID_IDENT, 0, (int)PGO_GPType.GPBA_SZ, inValue);
            }
            else if (NovaTransac.comando.Equals(TransCRT))
            {
                LogHelper.Trace(String.Format("[ArquivoInitPos] VerificaTransac - Campo {0} ausente!", CAMPOS.GPID_IDENT));
                return (int)ErroGp.GP_NOFIELD;
            }

            // The status file is finished here, once header and identification have been echoed;
            // the fields after this point only fill NovaTransac.
            GerPadr.GP_iFinishOutFile(0, out outValue);

            // Doc fiscal Opcional
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DOCFISCAL | GerPadr.GP_OPTIONAL, 0, out inValue);
            // A bad fiscal document number is only logged and left unset, unlike most other number
            // fields whose conversion errors are thrown.
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                try
                {
                    NovaTransac.docFiscal = Convert.ToDouble(inValue);
                }
                catch (Exception e)
                {
                    LogQuadaNexClient.LogArquivoErr("GP_iGetField (002-000)", e);
                }
            }

            // The amount is optional in the read call but required below for CRT and CNC, which
            // then return the GerPadr status code itself.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_VALTOTAL | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                // The amount text is kept as a string; only its numeric value is checked against
                // uint.MaxValue (4294967295), so "4294967296" is refused with
                // ERR_INPUTFILE_AMOUNT.
                if (Convert.ToDouble(inValue) > uint.MaxValue)
                {
                    LogHelper.Trace(String.Format("[ArquivoInitPos] VerificaTransac - Campo {0} acima do permitido!", CAMPOS.GPID_VALTOTAL));
                    return (int)ErrPGClient.ERR_INPUTFILE_AMOUNT;
                }
                else
                    NovaTransac.valTransac = inValue;
            }
            else if (NovaTransac.comando.Equals(TransCRT) || NovaTransac.comando.Equals(TransCNC))
            {
                LogHelper.Trace(String.Format("[ArquivoInitPos] VerificaTransac - Campo {0} erro {1}!", CAMPOS.GPID_VALTOTAL, Status));
                return Status;
            }

            // Currency is converted with Convert.ToInt32; a non-numeric value throws to
            // VerificaArquivo.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_MOEDA | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.moeda = Convert.ToInt32(inValue);
            }

            // The person type must be exactly one character for Convert.ToChar; it is mandatory
            // for CDP only.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_TIPOPESSOA | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.entidadeCliente = Convert.ToChar(inValue);
            }
            else if (NovaTransac.comando.Equals(TransCDP))
            {
                LogHelper.Trace(String.Format("[ArquivoInitPos] VerificaTransac - Campo {0} ausente!", CAMPOS.GPID_TIPOPESSOA));
                return (int)ErroGp.GP_NOFIELD;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DOCPESSOA | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && inValue.Length > 0)
            {
                NovaTransac.identificacaoCliente = Convert.ToString(inValue);
            }

            // The network name is uppercased and passed through Util.Truncate with 8, then
            // converted and kept only if it is among the active networks for the allowed
            // operations; otherwise redeAdq is left as it was.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_NOMEREDE | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && inValue.Length > 0)
            {
                var redeAdq = Conversao.ConverteNomeRedeAdq(Util.Truncate(inValue.ToUpper(), 8), true);
                var activeRedes = Fluxos.FluxoGetRedesAdquirentes(redesSupportedOperations);

                if (activeRedes.Count > 0 && activeRedes.Contains(redeAdq))
                    NovaTransac.redeAdq = redeAdq;
            }

            // This and the date and time fields below are read without GP_OPTIONAL and are
            // mandatory for CNC only.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_NSUTR, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.nsu = inValue;
            }
            else if (NovaTransac.comando.Equals(TransCNC))
            {
                LogHelper.Trace(String.Format("[ArquivoInitPos] VerificaTransac - Campo {0} ausente!", CAMPOS.GPID_NSUTR));
                return (int)ErroGp.GP_NOFIELD;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_CODAUTTR | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.codAut = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_QUANTPARC | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.quantidadeParcelas = Convert.ToInt16(inValue);
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DATATR, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.dataComprovante = inValue;
            }
            else if (NovaTransac.comando.Equals(TransCNC))
            {
                LogHelper.Trace(String.Format("[ArquivoInitPos] VerificaTransac - Campo {0} ausente!", CAMPOS.GPID_DATATR));
                return (int)ErroGp.GP_NOFIELD;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_HORATR, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.horaComprovante = inValue;
            }
            else if (NovaTransac.comando.Equals(TransCNC))
            {
                LogHelper.Trace(String.Format("[ArquivoInitPos] VerificaTransac - Campo {0} ausente!", CAMPOS.GPID_HORATR));
                return (int)ErroGp.GP_NOFIELD;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DATAPRE | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.dataPreDatado = Convert.ToDouble(inValue);
            }

            // The control code links a confirmation to its transaction, so it is mandatory for CNF
            // and NCN.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_FINALIZACAO, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.codControle = inValue;
            }
            else if (NovaTransac.comando.Equals(TransCNF) || NovaTransac.comando.Equals(TransNCN))
            {
                LogHelper.Trace(String.Format("[ArquivoInitPos] VerificaTransac - Campo {0} ausente!", CAMPOS.GPID_FINALIZACAO));
                return (int)ErroGp.GP_NOFIELD;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_INDICEESTAB | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.indiceEstabelecimento = Convert.ToInt32(inValue);
            }

            // When absent, the capability mask is reset to 0 for CRT, NCN, ADM and CDP; for other
            // commands any earlier value is kept. The mask later decides the 40 or 12 character
            // transaction number length on response.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_CAPAC_AUTOMACAO | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.capacidadeAutomacao = Convert.ToInt32(inValue);
            }
            else if (NovaTransac.comando.Equals(TransCRT) || NovaTransac.comando.Equals(TransNCN) || NovaTransac.comando.Equals(TransADM) || NovaTransac.comando.Equals(TransCDP))
            {
                NovaTransac.capacidadeAutomacao = 0;
            }

            // Cleared to null when absent so a value from an earlier request does not remain.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_EMPRESA_AUTOMACAO | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.empresaAutomacao = inValue;
            }
            else
                NovaTransac.empresaAutomacao = null;

            // Read without GP_OPTIONAL, but an absent value is simply ignored.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DATAHORAFISCAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.dataHoraFiscal = Convert.ToDouble(inValue);
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DADOS_ADIC1 | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.dadosAdd1 = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DADOS_ADIC2 | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.dadosAdd2 = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DADOS_ADIC3 | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.dadosAdd3 = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DADOS_ADIC4 | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.dadosAdd4 = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_IDIOMA | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.idiomaCliente = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_VALOR_SERVICO, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.taxaServico = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_TAXA_EMBARQUE | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.taxaEmbarque = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_OPERACAO | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.operacao = Convert.ToInt32(inValue);
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_TIPO_CARTAO | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.tipoCartao = Convert.ToInt32(inValue);
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_FINANCIAMENTO | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.tipoFinanciamento = Convert.ToInt32(inValue);
            }

            // Keeps only the digits of the version text: Regex.Split on non-digits and joining
            // turns "2.15a" into "215", giving 215. Text with no digits leaves an empty string,
            // which Convert.ToInt32 rejects with a FormatException. An absent field sets 0.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_VERSAO_IF | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.versaoInterface = Convert.ToInt32(string.Join("", Regex.Split(inValue, @"[^\d]")));
            }
            else
            {
                NovaTransac.versaoInterface = 0;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_NOME_AUTOMACAO | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.nomeAutomacao = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_VERSAO_AUTOMACAO | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.versaoAutomacao = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_REG_CERTIFICACAO | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                NovaTransac.registroCerticacao = inValue;
            }

            // The network index is kept only when its converted form is among the active networks
            // for the allowed operations; the stored value is the raw text, not the converted one.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_IDREDE | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0)
            {
                var indiceAdq = Conversao.ConverteIndiceRedeAdq(inValue);
                var activeRedes = Fluxos.FluxoGetRedesAdquirentes(redesSupportedOperations);

                if (activeRedes.Count > 0 && activeRedes.Contains(indiceAdq))
                    NovaTransac.indiceRedeAdq = inValue;
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_PAYMNTTYPE | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.formaDePagamento = Convert.ToInt32(inValue);
            }

            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_WALLETTYPE | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.identificacaoPortadorCarteiraDig = Convert.ToInt32(inValue);
            }

            // A split count allocates one slot per payment; with no count field quantidadeSplitPag
            // keeps its earlier value and the loop below uses that.
            Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_SPLITPAYMENTQTD | GerPadr.GP_OPTIONAL, 0, out inValue);
            if (Status == 0 && !string.IsNullOrEmpty(inValue))
            {
                NovaTransac.quantidadeSplitPag = Convert.ToInt32(inValue);
                NovaTransac.valoresSplitPag = new string[NovaTransac.quantidadeSplitPag];
            }

            // Split values are read with indices starting at 1 into slots starting at 0, so a
            // count of 2 reads indices 1 and 2 into slots 0 and 1; a missing value leaves its slot
            // null.
            for (int i = 0; i < NovaTransac.quantidadeSplitPag; i++)
            {
                Status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_SPLITPAYMENTVALUE, (uint)(i + 1), out inValue);
                if (Status == 0)
                {
                    NovaTransac.valoresSplitPag[i] = inValue;
                }
            }

            return 0;
        }

        /// <summary>
        /// Counts lines in the text stored for pwInfo as carriage returns plus one; null or empty
        /// text gives 0. "A\rB\rC" gives 3, and a trailing "\r" as in "A\r" gives 2, matching the
        /// number of pieces String.Split produces in RetornaLinhaImpressao.
        /// </summary>
        private static int ContaNumeroLinhas(PWINFO pwInfo, List<Info> Resultado)
        {
            string strCompleta;
            char[] delimiter = { '\r' };
            int numeroLinhas = 0;

            strCompleta = PGTransacao.ProcuraItemNaListaPWInfo(pwInfo, Resultado);
            if (string.IsNullOrEmpty(strCompleta))
            {
                return 0;
            }
            else
            {
                numeroLinhas++; // The Total mumber of split substrings is equal to the Number of Carriage Returns Plus 1
                for (int i = 0; i != strCompleta.Length; i++)
                {
                    if (strCompleta[i] == delimiter[0])
                        numeroLinhas++;
                }
            }
            return numeroLinhas;
        }

        /// <summary>
        /// Public access to Abort for callers outside this class; it returns 0 whatever status is
        /// passed.
        /// </summary>
        public int AbortATV(int status)
        {
            return Abort(status);
        }

        /// <summary>
        /// Logs the given status, erases the input and abandons the output file under way, then
        /// returns 0, so callers returning Abort(Status) report 0 rather than the original code.
        /// </summary>
        private static int Abort(int Status)
        {
            LogQuadaNexClient.LogArquivoIntPos("Return", string.Format("Status = {0}", Status));
            GerPadr.GP_iEraseInpFile();
            GerPadr.GP_iAbortOutFile();
            return 0;
        }

        /// <summary>
        /// Opens a database session only for this check; GetResult and RecuperaConfirma fill the
        /// transaction's confirmation state. Returns true when that state is PGO_CNFREQ_OK or the
        /// stored pending-confirmation text is anything other than CONFIRMNO, including when it is
        /// null.
        /// </summary>
        private static bool VerificaTransacPendente(PGTransacao NovaTransac)
        {
            var Resultado = new List<Info>();
            string StatusConf = null;

            using (NHibernate.ISession session = DAO.Helpers.NHibernateHelper.OpenSession())
            {
                var parametroDAO = new ParametroDAO(session);
                NovaTransac.GetResult(Resultado);
                // Reads the pending-confirmation value from the list filled by GetResult; it is
                // compared with the name of PWOPER.CONFIRMNO below.
                StatusConf = PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.PWINFO_CONFPEND, Resultado);
                NovaTransac.RecuperaConfirma(NovaTransac, parametroDAO, Resultado, false);

                if (NovaTransac.statusConfirmacao == (int)PGO_CNFREQ.PGO_CNFREQ_OK || string.Compare(StatusConf, PWOPER.CONFIRMNO.ToString()) != 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns line NumeroDaLinha of the text for pwInfo, wrapped in double quotes; callers
        /// pass indices below the count from ContaNumeroLinhas, so the index stays within the
        /// split.
        /// </summary>
        private static string RetornaLinhaImpressao(PWINFO pwInfo, int NumeroDaLinha, List<Info> Resultado)
        {
            string strCompleta;
            string vazio = "   ";
            char[] delimiter = { '\r' };
            string[] strTemp;

            strCompleta = PGTransacao.ProcuraItemNaListaPWInfo(pwInfo, Resultado);
            // Splitting on '\r' leaves any following '\n' at the start of the next piece, which
            // the checks below remove.
            strTemp = strCompleta.Split(delimiter);

            if (strTemp[NumeroDaLinha] == null)
                return " ";

            try
            {
                // A line like "\nTOTAL" is returned as "\"TOTAL\"" without its leading line feed.
                if ((strTemp[NumeroDaLinha].Substring(0, 1) == "\n") && (strTemp[NumeroDaLinha].Length > 1))
                    return "\"" + strTemp[NumeroDaLinha].Substring(1, strTemp[NumeroDaLinha].Length - 1) + "\"";
                else
                {
                    // A line that is only "\n" is returned as three spaces in quotes, so the
                    // receipt keeps a blank line.
                    if (strTemp[NumeroDaLinha].Substring(0, 1) == "\n")
                        return "\"" + vazio + "\"";
                }
            }
            catch
            {
                // An empty piece, such as after a trailing '\r', makes Substring(0, 1) throw, and
                // it is returned as two quote characters with nothing between them.
                return "\"" + strTemp[NumeroDaLinha] + "\"";
            }

            return "\"" + strTemp[NumeroDaLinha] + "\"";
        }

        /// <summary>
        /// Gives the name of the embedded tef_dial resource matching whether the current process
        /// runs as 64-bit.
        /// </summary>
        private static string VerificaTipoTefDial()
        {
            return Environment.Is64BitProcess ? "tef_dial_64.exe" : "tef_dial_32.exe";
        }
    }
}
