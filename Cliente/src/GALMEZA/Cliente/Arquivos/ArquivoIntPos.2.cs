/*
 * Carries payment requests and responses between an automation and the GerPadr file library
 * through .Int files. ArquivosInit stops a running process named after the library, extracts the
 * embedded resource that matches the process bitness, checks its signature, copies it into the TEF
 * folder and prepares the int and tmp folders under two base paths. VerificaArquivo polls those
 * paths; the first one with an input file goes into the static _pathCliente, and _ExtraiCampos
 * reads that request into a PGTransacao. GeraArquivoResp later writes the response file under the
 * same _pathCliente, so it relies on VerificaArquivo having found a file first. Errors go through
 * _TrataErro, which drops the input and output files and returns 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using GALMEZA.Cliente.ValueObjects;
using Zenriria.Lib;
using Zenriria.Lib.Enums;
using Zenriria.Lib.Exceptions;
using Zenriria.Lib.Helpers;
using Zenriria.Lib.ValueObjects.Enums;
using Common;
using PWInfos = Zenriria.Lib.Entities.Info;
using Info = Zenriria.Lib.Entities.Info;
using GALMEZA.Cliente.Helpers;
using Zenriria.Lib.Services;
using NHibernate;
using DAO.GartaFen;
using DAO.Helpers;

namespace GALMEZA.Cliente.Arquivos
{
    /// <summary>
    /// Class ArquivoIntPos
    /// </summary>
    public class ArquivoIntPos
    {
        /// <summary>
        /// altera a transacao especificada.
        /// </summary>
        public const string TransATV = "ATV";

        /// <summary>
        /// realiza a transacao especificada.
        /// </summary>
        public const string TransCRT = "CRT";

        /// <summary>
        /// realiza a transacao especificada.
        /// </summary>
        public const string TransADM = "ADM";

        /// <summary>
        /// realiza a transacao especificada.
        /// </summary>
        public const string TransCNC = "CNC";

        /// <summary>
        /// realiza a transacao especificada.
        /// </summary>
        public const string TransCNF = "CNF";

        /// <summary>
        /// realiza a transacao especificada.
        /// </summary>
        public const string TransNCN = "NCN";

        /// <summary>
        /// Operação pré datada
        /// </summary>
        public const string TransCDP = "CDP";

        /// <summary>
        /// Caminho padrão dos arquivos de comunicação.
        /// </summary>
        private static string _pathCliente;
   
        /// <summary>
        /// Define o caminho padrão do arquivo .Int
        /// </summary>
        /// <param name="PathCliente"></param>
        private static void _DefinePathCliente(string PathCliente)
        {
            // This static field is shared by every instance. VerificaArquivo sets it, and both
            // GeraArquivoResp overloads read it back through _PathCliente, so the response file
            // lands in the folder where the request was found.
            _pathCliente = PathCliente;
        }

        /// <summary>
        /// Retorna o caminha padrão do arquivo .Int
        /// </summary>
        /// <returns></returns>
        private static string _PathCliente()
        {
            // Holds null until VerificaArquivo has found an input file. Until then, concatenating
            // it with a constant gives the constant alone.
            return _pathCliente;
        }

        /// <summary>
        /// Inicia arquivo.
        /// </summary>
        /// <returns>retorna se arquivo foi erro ou sucesso.</returns>
        public static int ArquivosInit()
        {
            // _aplDecisor ends up as the destination path of the extracted library file, not a
            // resource name.
            string _aplDecisor;
            List<string> _listPathsCliente;
            int _retorno = 0;
            string _mensagem;

            // The identification text is written as field 0 of each tmp file created below.
            string _versao = Util.GetIdentificacao();
            _mensagem = string.Empty;
            // The time is read once, so both base paths get the same timestamp.
            var _dataHora = DateTime.Now;
            // Both base paths are added below and handled the same way in the loop.
            _listPathsCliente = new List<string>();
            try
            {
                // The callback is assigned before GP_Init, so it is already in place when
                // initialization runs.
                GerPadr.DebugCallback = LogQuadaNexClient.LogGerPadr;

                // Initializes the file library before any GP_i call made further down.
                GerPadr.GP_Init();

                //// Verifica se a aplicação está aberta e fecha.
                if (_Fecha())
                {
                    // _Fecha returns true only when finding or killing the process threw.
                    // Initialization then stops with 1 before any file or folder is touched.
                    return 1;
                }

                //// lista de caminhos do cliente
                _listPathsCliente.Add(ValueObjects.Constants.PGWEB_PATH_ARQUIVO_TEF);
                // Every step in the loop below runs for this path and for the TEF path above.
                _listPathsCliente.Add(ValueObjects.Constants.PGWEB_PATH_INTPOS);

                //// Copia o arquivo do disco para a pasta de destino.
                string _pathOriginal = _ArquivoPGServerCorrespondente();
                // The destination path comes from PGWEB_DLL_NAME formatted with the application
                // name. It is passed as the second argument of _CopyMainFile, and the resource
                // name as the first.
                _aplDecisor = string.Format(Constants.PGWEB_DLL_NAME, Util.GetAppName());
                //// Extrai o recurso embutido para o caminho de destino, caso ainda não exista.
                _CopyMainFile(_pathOriginal, _aplDecisor);

                // This inner try only handles the two exception types below. Any other exception
                // reaches the outer catch, and the method returns 1.
                try
                {
                    // If this throws SignatureExceptions, the catch below only logs it, the copy
                    // into the TEF folder is skipped, and the folder preparation still runs.
                    AuthenticodeSignature.VerifyFile(_aplDecisor);
                    //// Verifica a existencia do arquivo, se existir a dll for válida a mesma será substituída
                    if (File.Exists(_aplDecisor))
                    {
                        // The log records the format constant, not the resolved path.
                        LogQuadaNexClient.LogArquivoIntPos("_ArquivoPGServerCorrespondente", Constants.PGWEB_DLL_NAME);
                        #region Criação de diretorios de TEF

                        // Only the TEF base folder is tested. The expired and TEF subfolders are
                        // created only when that base folder is missing.
                        if (!Directory.Exists(Constants.PGWEB_PATH_ARQUIVO_TEF))
                        {
                            Directory.CreateDirectory(Constants.PGWEB_PATH_ARQUIVO_TEF);
                            Directory.CreateDirectory(Constants.PGWEB_PATH_EXPIRADAS_TEF);
                            Directory.CreateDirectory(Constants.PGWEB_PATH_TEF);
                        }

                        #endregion

                        // The overwrite flag replaces any copy already in the TEF folder with the
                        // file just verified.
                        File.Copy(_aplDecisor, Path.Combine(Constants.PGWEB_PATH_ARQUIVO_TEF, Constants.PGWEB_PATH_MAIN_CLIENTE), true);
                    }
                }
                catch (BadImageFormatException ex)
                {
                    // The extracted file is deleted because _CopyMainFile returns early when the
                    // destination exists. Without the delete, the next ArquivosInit would keep the
                    // unusable file; with it, the resource is extracted again. The rethrow reaches
                    // the outer catch, which returns 1.
                    File.Delete(_aplDecisor);
                    throw ex;
                }
                catch (SignatureExceptions ex)
                {
                    // A signature failure is only logged, so initialization continues with the
                    // file that was left in place.
                    LogQuadaNexClient.LogArquivoErr("_ArquivoPGServerCorrespondente", ex);
                }

                // The timestamp holds day/month/hour/minute/second with no year and no zero
                // padding. For example, the 5th of March at 09:07:02 gives "5/3/9/7/2".
                _mensagem = string.Format("{0}/{1}/{2}/{3}/{4}", _dataHora.Day, _dataHora.Month, _dataHora.Hour, _dataHora.Minute, _dataHora.Second);
                // Each base path ends up with int and tmp subfolders and a fresh tmp file that
                // holds the version and the timestamp.
                foreach (string _path in _listPathsCliente)
                {
                    // When any of the three folders is missing, only the missing int or tmp folder
                    // is created. Directory.CreateDirectory also creates the parent folders, so a
                    // missing base path appears with it.
                    if (!Directory.Exists(_path) ||
                        !Directory.Exists(_path + "\\" + Constants.PATH_INT) ||
                        !Directory.Exists(_path + "\\" + Constants.PATH_TMP))
                    {
                        // Both folder paths are logged before they are created.
                        LogQuadaNexClient.LogArquivoIntPos("_ArquivoPGServerCorrespondente", string.Format("Path_in: {0} Path_tmp: {1}", _path + "\\" + Constants.PATH_INT, _path + "\\" + Constants.PATH_TMP));
                        if (!Directory.Exists(_path + "\\" + Constants.PATH_INT))
                        {
                            Directory.CreateDirectory(_path + "\\" + Constants.PATH_INT);
                        }
                        if (!Directory.Exists(_path + "\\" + Constants.PATH_TMP))
                        {
                            Directory.CreateDirectory(_path + "\\" + Constants.PATH_TMP);
                        }
                    }
                    else
                    {
                        // When all folders already exist, files left by an earlier run are removed
                        // before the new tmp file is written. File.Delete does not fail for a file
                        // that is simply absent.
                        File.Delete(_path + "\\" + Constants.PATH_INT + "\\" + Constants.PATH_TMP + "\\" + Constants.PATH_TMP);
                        File.Delete(_path + "\\" + Constants.PATH_INT + "\\" + Constants.PATH_TMP + "\\" + Constants.PATH_INT);
                        File.Delete(_path + "\\" + Constants.PATH_INT + "\\" + Constants.PATH_TMP + "\\" + "rsp" + Constants.PATH_INT);
                        // Clears the library's pending input, so a request left from an earlier
                        // run is not read by the next poll.
                        GerPadr.GP_iEraseInpFile();
                    }

                    // The StreamWriter creates or empties the tmp file and is disposed right away.
                    // This releases the handle before GP_iStartOutFile opens the same path.
                    var fileTMP = new StreamWriter(_path + "\\" + Constants.PATH_INT + "\\" + Constants.PATH_TMP + "\\" + Constants.PATH_TMP);
                    fileTMP.Dispose();
                    GerPadr.GP_iStartOutFile(_path + "\\" + Constants.PATH_INT + "\\" + Constants.PATH_TMP + "\\" + Constants.PATH_TMP);
                    // Field id 0 carries the version text, and the timestamp follows in
                    // GPID_TIMESTAMP.
                    GerPadr.GP_iPutField(0, 0, (int)Zenriria.Lib.ValueObjects.Enums.TIPO.TIPO_TEXTO, _versao);
                    GerPadr.GP_iPutField((int)CAMPOS.GPID_TIMESTAMP, 0, (int)Zenriria.Lib.ValueObjects.Enums.TIPO.TIPO_TEXTO, _mensagem);
                    // The file is written only here; the message the library returns is discarded.
                    GerPadr.GP_iFinishOutFile(0, out _);
                }
            }
            catch (Exception e)
            {
                // Any failure anywhere in initialization gives 1; only a run with no exception
                // gives 0.
                _retorno = 1;
                LogQuadaNexClient.LogArquivoErr("ArquivosInit", e);
            }

            return _retorno;
        }

        /// <summary>
        /// legado, validação de arquivo.
        /// </summary>
        /// <param name="Transacao">Objeto com os dados da Transação.</param>
        /// <returns>status da Transacao.</returns>
        public int VerificaArquivo(PGTransacao Transacao)
        {
            // The status stays 0 only if the loop never runs, which cannot happen with two paths.
            int _status = 0;
            var _listPathsCliente = new List<string>();

            _listPathsCliente.Add(ValueObjects.Constants.PGWEB_PATH_ARQUIVO_TEF);
            _listPathsCliente.Add(ValueObjects.Constants.PGWEB_PATH_INTPOS);

            foreach (string _path in _listPathsCliente)
            {
                // A return of 0 from GP_iCheckInpFile means an input file exists under this path.
                // Here PATH_INT is appended with no separator, unlike in ArquivosInit.
                if ((GerPadr.GP_iCheckInpFile(_path + Constants.PATH_INT)) == 0)
                {
                    // Stores the path in the static field before extraction, so GeraArquivoResp
                    // later writes to the same folder.
                    _DefinePathCliente(_path);
                    try
                    {
                        // _ExtraiCampos returns 0 on success, a GPID_ERR_* code for a missing or
                        // invalid field, or a nonzero library status.
                        _status = _ExtraiCampos(Transacao, _PathCliente());
                    }
                    catch (Exception e)
                    {
                        LogQuadaNexClient.LogArquivoErr("ExtraiCampos", e);
                        // Parse errors such as Convert.ToInt32 on non-numeric text end up here and
                        // become GPID_ERR_HANDLER.
                        _status = (int)CAMPOS.GPID_ERR_HANDLER;
                    }

                    // The input is erased after extraction whether it succeeded or failed. Because
                    // of the break, the second path is checked only when the first has no file.
                    GerPadr.GP_iEraseInpFile();
                    break;
                }

                // Set for a path without input and overwritten when a later path has one. If
                // neither path has a file, the method returns GPID_ERR_FILE_NOT_FOUNT.
                _status = (int)CAMPOS.GPID_ERR_FILE_NOT_FOUNT;
            }

            // Polls that find no file are not logged.
            if (_status != (int)CAMPOS.GPID_ERR_FILE_NOT_FOUNT)
            {
                LogQuadaNexClient.LogArquivoIntPos("VerificaArquivo", string.Format("STATUS: {0}", _status));
            }

            return _status;
        }

        /// <summary>
        /// Gera o arquivo de comunicação. (Legado)
        /// </summary>
        /// <param name="TransacaoFinalizada">Objeto com os dados da transação.</param>
        /// <param name="Error">Código de erro relativo a transação.</param>
        /// <returns>Retorna o status da Operação.</returns>
        public int GeraArquivoResp(PGTransacao TransacaoFinalizada, int Error)
        {
            // This overload always returns 0, whatever the library calls report.
            int _status = 0;
            LogQuadaNexClient.LogArquivoIntPos("GeraArquivoResp", string.Format("ERROR {0}", Error));
            // Writes only header, identification and status. The return value of GP_iStartOutFile
            // is not checked here.
            GerPadr.GP_iStartOutFile(_PathCliente() + Constants.PATH_RSP_INT);
            GerPadr.GP_iPutField((int)CAMPOS.GPID_HEADER, 0, (int)TIPO.TIPO_TEXTO, TransacaoFinalizada.comando);
            GerPadr.GP_iPutField((int)CAMPOS.GPID_IDENT, 0, (int)TIPO.TIPO_TEXTO, TransacaoFinalizada.identificacao);
            // The error code is formatted by PaymentCodeMapper.FormatFileIntegerField before it
            // goes into the status field.
            GerPadr.GP_iPutField((int)CAMPOS.GPID_STATUS, 0, (int)TIPO.TIPO_TEXTO, PaymentCodeMapper.FormatFileIntegerField(Error));

            string _auxString;
            // The file is written by this call; the text it returns is not used.
            GerPadr.GP_iFinishOutFile(0, out _auxString);
            return _status;
        }

        /// <summary>
        /// Gera o arquivo de retorno de TEF, padrão .Int
        /// </summary>
        /// <param name="resultado">Lista de valores originadas pelo retorno</param>
        /// <param name="transacaoFinalizada">Objeto com os dados da transação.</param>
        /// <returns>status da Operação.</returns>
        public int GeraArquivoResp(List<Info> resultado, PGTransacao transacaoFinalizada)
        {
            int _status = 0;
            int _listsize = 0;
            int i;

            #region 

            _listsize = 0;
            // The response goes next to the request folder stored by VerificaArquivo.
            _status = GerPadr.GP_iStartOutFile(_PathCliente() + Constants.PATH_RSP_INT);
            if (_status != 0)
            {
                // _TrataErro always returns 0, so the caller gets the same value as on success.
                return _TrataErro(_status);
            }

            // Header and identification echo the request, so the automation can match the response
            // to it.
            GerPadr.GP_iPutField((int)CAMPOS.GPID_HEADER, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.comando);
            GerPadr.GP_iPutField((int)CAMPOS.GPID_IDENT, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.identificacao);

            #region CONDICIONAIS

            // A document number of 0 is treated as absent and left out.
            if (transacaoFinalizada.docFiscal != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_CONTCUPOM, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.docFiscal.ToString());
            }

            // The total and the currency are sent only for CRT and ADM responses.
            if (transacaoFinalizada.comando.Equals(ArquivoIntPos.TransCRT) || transacaoFinalizada.comando.Equals(ArquivoIntPos.TransADM))
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_VALTOTAL, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.valTransac);
            }

            if (transacaoFinalizada.comando.Equals(ArquivoIntPos.TransCRT) || transacaoFinalizada.comando.Equals(ArquivoIntPos.TransADM))
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_MOEDA, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.moeda.ToString());
            }

            //// apenas quando a operação é ATV
            if (transacaoFinalizada.comando.Equals(ArquivoIntPos.TransATV))
            {
                // Person type goes out for ATV only; the document below is added only when the ATV
                // succeeded.
                GerPadr.GP_iPutField((int)CAMPOS.GPID_TIPOPESSOA, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.entidadeCliente.ToString());
            }

            //// apenas quando a operação é ATV
            if (transacaoFinalizada.statusResult == (int)Status.SUCESSO && transacaoFinalizada.comando.Equals(ArquivoIntPos.TransATV))
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_DOC_IDENTIFICACAO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.identificacaoCliente.ToString());
            }

            // The status is always written, formatted as an integer field.
            GerPadr.GP_iPutField((int)CAMPOS.GPID_STATUS, 0, (int)TIPO.TIPO_TEXTO, PaymentCodeMapper.FormatFileIntegerField(transacaoFinalizada.statusResult));

            //// não inserido para caso de ATV
            if (!transacaoFinalizada.comando.Equals(ArquivoIntPos.TransATV))
            {
                // Every command except ATV gets the acquirer network field, even when the value is
                // null.
                GerPadr.GP_iPutField((int)CAMPOS.GPID_REDEADQ, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.redeAdq);
            }

            if (transacaoFinalizada.operacao != 0)
            {
                // tipoTransac is worked out here from operation, financing type and card type, and
                // overwrites any earlier value on the transaction. It is written to
                // GPID_INDICEREDEADQ.
                transacaoFinalizada.tipoTransac = PaymentCodeMapper.ResolveTransactionCode(transacaoFinalizada.operacao, transacaoFinalizada.tipoFinanciamento, transacaoFinalizada.tipoCartao);

                GerPadr.GP_iPutField((int)CAMPOS.GPID_INDICEREDEADQ, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.tipoTransac.ToString());
            }

            if (transacaoFinalizada.nsu != null)
            {
                // If the automation reported the extended-NSU capability bit in field 706, up to
                // 40 characters are allowed; otherwise 12.
                int maxDig = (GALMEZA.Cliente.ValueObjects.PGO_AUTCAP)(transacaoFinalizada.capacidadeAutomacao & (long)GALMEZA.Cliente.ValueObjects.PGO_AUTCAP.PGO_AUTCAP_EXTNSU) == ValueObjects.PGO_AUTCAP.PGO_AUTCAP_EXTNSU ? 40 : 12;
                // A longer NSU keeps only its last maxDig characters. For example, with 12
                // allowed, "123456789012345" becomes "456789012345".
                if (transacaoFinalizada.nsu.Length > maxDig)
                {
                    // corta o valor
                    GerPadr.GP_iPutField((int)CAMPOS.GPID_NSUTR, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.nsu.ToString().Substring(transacaoFinalizada.nsu.Length - maxDig, maxDig));
                }
                else
                {
                    GerPadr.GP_iPutField((int)CAMPOS.GPID_NSUTR, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.nsu.ToString());
                }
            }

            // The literal text "null" is treated the same as a missing authorization code.
            if (transacaoFinalizada.codAut != null && !transacaoFinalizada.codAut.Equals("null"))
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_AUT, 0, (int)TIPO.TIPO_ALFA_NUM, transacaoFinalizada.codAut);
            }
            // Both timestamps are written for every response, with no null check.
            GerPadr.GP_iPutField((int)CAMPOS.GPID_TIMESTAMP_HOST, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.horaDataHost);
            GerPadr.GP_iPutField((int)CAMPOS.GPID_TIMESTAMP, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.horaDataLocal);

            // Only a positive installment type is sent.
            if (transacaoFinalizada.tipoParcelas > 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_TIPOPARC, 0, (int)TIPO.TIPO_ALFA_NUM, transacaoFinalizada.tipoParcelas.ToString());
            }

            if (transacaoFinalizada.quantidadeParcelas != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_QTDEPARC, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.quantidadeParcelas.ToString());
            }

            if (transacaoFinalizada.dataComprovante != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_DATATR, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.dataComprovante);
            }

            if (transacaoFinalizada.horaComprovante != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_HORATR, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.horaComprovante);
            }

            // Numeric fields equal to 0 count as not set and are skipped.
            if (transacaoFinalizada.dataPreDatado != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_DATAPREDATADO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.dataPreDatado.ToString());
            }

            if (transacaoFinalizada.nsuOrigital != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_NSUORIG, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.nsuOrigital.ToString());
            }

            if (transacaoFinalizada.dataHoraOriginal != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_DATAHRORIG, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.dataHoraOriginal.ToString());
            }

            if (transacaoFinalizada.codControle != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_CONTROLE, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.codControle);
            }

            #region COMPROVANTES NAO-FISCAL

            //// COM01 ~ COM40
            _listsize = _GetListSize(PWINFO.PWINFO_COM01, resultado);

            // The count of TEF receipt lines is always written, even when it is 0. The client,
            // store and reduced counts below are written only when they are above 0.
            GerPadr.GP_iPutField((int)CAMPOS.GPID_QTLINHACOMP, 0, (int)TIPO.TIPO_TEXTO, _listsize.ToString());
            if (_listsize > 0)
            {
                // Line indexes given to the library are 1-based: the loop index i goes from 0 to
                // _listsize - 1 and is sent as i + 1.
                for (i = 0; i <= _listsize - 1; i++)
                {
                    GerPadr.GP_iPutField((int)CAMPOS.GPID_COMP_TEF_LINHA, (uint)(i + 1), (int)TIPO.TIPO_TEXTO, _GetInfoValue(PWINFO.PWINFO_COM01, i, resultado));
                }
                // Reset before the next receipt type, although each section assigns it again
                // anyway.
                _listsize = 0;
            }

            #endregion

            #region DONO RESTAURANTE

            string txtToFormat;
            // Mensagem para o lojista

            if (transacaoFinalizada.mensagemOperador != null)
            {
                // The operator message goes through Util.UpdateEFT_Message before it is written.
                txtToFormat = Util.UpdateEFT_Message(transacaoFinalizada.mensagemOperador);
                GerPadr.GP_iPutField((int)CAMPOS.GPID_TXT_OPERADOR, 0, (int)TIPO.TIPO_TEXTO, txtToFormat);
            }

            // Nomes de Cartoes PREDSSN Reais
            if (transacaoFinalizada.nomeDoCartaoPradronizado != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_BANDEIRA_RESTAURANTE, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.nomeDoCartao);
            }

            //Valor originalmente pretendido pelo cliente
            if (transacaoFinalizada.valorOriginal != null && transacaoFinalizada.valorOriginal.Length > 0)
            {
                // The value fields are sent only when they are neither null nor empty.
                GerPadr.GP_iPutField((int)CAMPOS.GPID_VLR_ORIGINAL, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.valorOriginal);
            }

            //Valor de Troco
            if (transacaoFinalizada.valorTroco != null && transacaoFinalizada.valorTroco.Length > 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_VLR_TROCO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.valorTroco);
            }

            //Valor do desconto dado pelo cliente, em razão de um saque junto à transação
            if (transacaoFinalizada.valorDesconto != null && transacaoFinalizada.valorDesconto.Length > 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_VLR_DESC_SAQUE, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.valorDesconto);
            }
            
            #endregion DONO RESTAURANTE
            
            #region COMPROVANTES CLIENTE

            //// CLI01 ~ CLI40
            _listsize = _GetListSize(PWINFO.PWINFO_CLI01, resultado);

            // The client receipt count and lines are written only when the CLI01 info has text.
            if (_listsize > 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_QTLINHACLI, 0, (int)TIPO.TIPO_TEXTO, _listsize.ToString());
                for (i = 0; i <= _listsize - 1; i++)
                {
                    GerPadr.GP_iPutField((int)CAMPOS.GPID_COMP_CLIENTE_LINHA, (uint)(i + 1), (int)TIPO.TIPO_TEXTO, _GetInfoValue(PWINFO.PWINFO_CLI01, i, resultado));
                }
                _listsize = 0;
            }

            #endregion

            #region COMP_LOJA_01-40

            //// LOJ01 ~ LOJ40
            _listsize = _GetListSize(PWINFO.PWINFO_LOJA01, resultado);

            if (_listsize > 0)
            {
                // A store receipt adds 1 to viasComprovantes and a reduced receipt adds 2, so both
                // together on a transaction starting at 0 give 3. The increments change the
                // transaction object itself, so every call to this method adds again.
                transacaoFinalizada.viasComprovantes += 1;
                GerPadr.GP_iPutField((int)CAMPOS.GPID_QTLINHACOMPLOJA, 0, (int)TIPO.TIPO_TEXTO, _listsize.ToString());
                for (i = 0; i <= _listsize - 1; i++)
                {
                    GerPadr.GP_iPutField((int)CAMPOS.GPID_COMPLOJA_LINHA, (uint)(i + 1), (int)TIPO.TIPO_TEXTO, _GetInfoValue(PWINFO.PWINFO_LOJA01, i, resultado));
                }
                _listsize = 0;
            }

            #endregion

            #region COMP_REDUZIDO_01-40

            //// RDZ01 ~ RDZ40
            _listsize = _GetListSize(PWINFO.PWINFO_REDUZIDO01, resultado);

            // The reduced receipt lines follow the same 1-based pattern as the other receipt
            // types.
            if (_listsize > 0)
            {
                transacaoFinalizada.viasComprovantes += 2;
                GerPadr.GP_iPutField((int)CAMPOS.GPID_QTLINHACOMPRED, 0, (int)TIPO.TIPO_TEXTO, _listsize.ToString());
                for (i = 0; i <= _listsize - 1; i++)
                {
                    GerPadr.GP_iPutField((int)CAMPOS.GPID_COMPRED_LINHA, (uint)(i + 1), (int)TIPO.TIPO_TEXTO, _GetInfoValue(PWINFO.PWINFO_REDUZIDO01, i, resultado));
                }
                _listsize = 0;
            }

            #endregion

            #region INFO_OP

            if (transacaoFinalizada.numeroLogicoTerminal != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_NUMLOGICO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.numeroLogicoTerminal);
            }

            if (transacaoFinalizada.codigoEstabelecimento != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_CODEST, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.codigoEstabelecimento);
            }

            // Confirmation status 0 is not sent.
            if (transacaoFinalizada.statusConfirmacao != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_STATUSCONF, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.statusConfirmacao.ToString());
            }

            if (transacaoFinalizada.operacao != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_OPERACAO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.operacao.ToString());
            }

            if (transacaoFinalizada.tipoCartao != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_TIPOCARTANT, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.tipoCartao.ToString());
            }

            // Card type and financing type are echoed back under the "previous" field ids, and
            // only when nonzero.
            if (transacaoFinalizada.tipoFinanciamento != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_TIPOPARCANT, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.tipoFinanciamento.ToString());
            }

            // Written only when a store or reduced receipt set it, or when it already held a
            // value.
            if (transacaoFinalizada.viasComprovantes != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_VIACOMP, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.viasComprovantes.ToString());
            }

            if (transacaoFinalizada.indiceRedeAdq != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_INDICEREDE, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.indiceRedeAdq);
            }

            if (transacaoFinalizada.numeroCartao != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_NUMEROCARTAO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.numeroCartao);
            }

            #endregion

            #region DADOS CLIENTE E PRODUTO

            // Customer and product names are sent only when present.
            if (transacaoFinalizada.nomeCliente != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_NOMECLIENTE, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.nomeCliente);
            }

            if (transacaoFinalizada.nomeProduto != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_NOMEPRODUTO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.nomeProduto);
            }

            #endregion DADOS CLIENTE E PRODUTO

            #region VENCIMENTO

            //Valor devido de acordo com a sua data de vencimento

            if (transacaoFinalizada.valorDevido != null && transacaoFinalizada.valorDevido.Length > 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_VENCIMENTOVLRDEVIDO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.valorDevido);
            }

            //Valor a ser pago(valor reajustado)
            if (transacaoFinalizada.valorReajustado != null && transacaoFinalizada.valorReajustado.Length > 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_VENCIMENTOVALORREAJUST, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.valorReajustado);
            }

            if (transacaoFinalizada.dataVencimento != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_VENCIMENTODATA, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.dataVencimento);
            }

            #endregion

            #region CARTAO PADRONIZADO E PAGAMENTO

            if (transacaoFinalizada.nomeDoCartaoPradronizado != null)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_NOMECARTAOPADRONIZADO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.nomeDoCartaoPradronizado);
            }

            // A payment method or digital wallet id of 0 is skipped.
            if (transacaoFinalizada.formaDePagamento != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_FORMADEPAGAMENTO, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.formaDePagamento.ToString());
            }

            if (transacaoFinalizada.identificacaoPortadorCarteiraDig != 0)
            {
                GerPadr.GP_iPutField((int)CAMPOS.GPID_TIPOCARTEIRADIGITAL, 0, (int)TIPO.TIPO_TEXTO, transacaoFinalizada.identificacaoPortadorCarteiraDig.ToString());
            }

            #endregion

            #endregion

            // The response file is written here. txtToFormat is reused to receive the returned
            // text, which is not used.
            GerPadr.GP_iFinishOutFile(0, out txtToFormat);

            #endregion

            // Still 0 here, since a failed start already returned earlier.
            return _status;
        }

        /// <summary>
        /// Realiza o fechamento de todos os Cliente.Gp que não foram finalizados.
        /// </summary>
        /// <returns>retorno se a mensagem foi enviada ou não.</returns>
        private static bool _Fecha()
        {
            // The library file name constant is used as the process name to look for.
            string _aplicacao = Constants.PGWEB_DLL_NAME;

            try
            {
                #region Pesquisa por todos os processos cliente.Gp que possam estar rodando e o encerra.

                // Only the first matching process is killed. WaitForExit blocks until it has
                // ended, so the library file is no longer in use when ArquivosInit goes on.
                Process[] _pros = Process.GetProcessesByName(_aplicacao);
                if (_pros.Length != 0)
                {
                    _pros[0].Kill();
                    _pros[0].WaitForExit();
                    _pros[0].Dispose();
                }
                #endregion
            }
            catch
            {
                // Any exception while finding, killing or waiting makes ArquivosInit stop with 1.
                return true;
            }

            // Returns false when no process was running or the kill succeeded.
            return false;
        }

        /// <summary>
        /// Retorna a arquitetura do assembly instalado no servidor.
        /// </summary>
        /// <returns>string com o nome do arquivo.</returns>
        private static string _ArquivoPGServerCorrespondente()
        {
            // A 64-bit process gets the x64 resource and a 32-bit one the x86 resource.
            return Environment.Is64BitProcess ? Constants.PGWEB_PATH_MAIN_SERVER_X64 : Constants.PGWEB_PATH_MAIN_SERVER_X86;
        }

        /// <summary>
        /// Realiza a cópia dos do arquivo, através de um stream.
        /// </summary>
        /// <param name="aplDecisor">Referência do arquivo na copia.</param>
        /// <param name="path">caminho da cópia.</param>
        private static void _CopyMainFile(string aplDecisor, string path)
        {
            // An existing destination is never overwritten here. Only the delete in ArquivosInit
            // after BadImageFormatException forces a fresh extraction.
            if (File.Exists(path))
            {
                return;
            }

            // The destination folder is created first, so the FileStream below can create the
            // file.
            string _dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(_dir))
            {
                Directory.CreateDirectory(_dir);
            }

            Assembly _dll = Assembly.GetExecutingAssembly();
            // The lookup only confirms an exact name match. Without one the name becomes null,
            // GetManifestResourceStream throws before the destination is created, and ArquivosInit
            // returns 1.
            aplDecisor = _dll.GetManifestResourceNames().FirstOrDefault(a => a == aplDecisor);

            using (Stream _resFilestream = _dll.GetManifestResourceStream(aplDecisor))
            using (FileStream _file = new FileStream(path, FileMode.Create))
            {
                // Copies the whole embedded resource into the new file; both streams are closed by
                // the using blocks.
                _resFilestream.CopyTo(_file);
            }
        }

        /// <summary>
        /// Lê o arquivo de resposta, e o transfere para a classe PGTransacação.
        /// </summary>
        /// <param name="transacao">Objeto de referência da Transacao.</param>
        /// <param name="path">caminho dos arquivos de comunicação.</param>
        /// <returns>retorna o status da operação.</returns>
        private static int _ExtraiCampos(PGTransacao transacao, string path)
        {
            int _status = 0;
            #region #1 Read Inp

            // A response file left by an earlier request is removed before a new one is started.
            if (File.Exists(path + Constants.PATH_RSP_INT))
            {
                File.Delete(path + Constants.PATH_RSP_INT);
            }

            // Starting fails with a nonzero status. _TrataErro then turns it into 0, so
            // VerificaArquivo logs status 0.
            _status = GerPadr.GP_iStartOutFile(path + Constants.PATH_RSP_INT);
            if (_status != 0)
            {
                return _TrataErro(_status);
            }

            #region GPID_HEADER
            string _txtField;

            // The header is read without GP_OPTIONAL and is required; it is copied into the output
            // file at once.
            _status = GerPadr.GP_iGetField((int)CAMPOS.GPID_HEADER, 0, out _txtField);
            if (_status == 0)
            {
                transacao.comando = _txtField;
                GerPadr.GP_iPutField((int)CAMPOS.GPID_HEADER, 0, (int)TIPO.TIPO_TEXTO, _txtField);
            }
            else
            {
                Common.Log.LogHelper.Trace(string.Format("{0} Não existente", CAMPOS.GPID_HEADER));
                return (int)CAMPOS.GPID_ERR_CAMPO_NAO_ENCONTRADO;
            }
            #endregion

            // decidir pela operacao a respeito de campos nessesários
            if (transacao.comando.Equals(ArquivoIntPos.TransADM) || transacao.comando.Equals(ArquivoIntPos.TransCRT))
            {
                // For ADM and CRT, the request goes on only when _ManageCampos returns true.
                // Otherwise the method returns 0 before identification or any other field is read.
                if (!_ManageCampos(transacao))
                {
                    Common.Log.LogHelper.Trace(string.Format("{0} Não executado", transacao.comando));
                    return 0;
                }
            }

            #region GPID_IDENT
            // The operation types chosen here go to FluxoGetRedesAdquirentes twice below, to get
            // the network lists that GPID_REDEADQ and GPID_INDICEREDE are checked against. CRT
            // uses NOSAVEREQ, ADM uses NOSAVERESP, and every other command uses both.
            List<PWOPTYPE> _ListOperadors = new List<PWOPTYPE>();
            switch (transacao.comando)
            {
                case ArquivoIntPos.TransCRT:
                    _ListOperadors.Add(PWOPTYPE.PWOPER_NOSAVEREQ);
                    break;
                case ArquivoIntPos.TransADM:
                    _ListOperadors.Add(PWOPTYPE.PWOPER_NOSAVERESP);
                    break;
                default:
                    _ListOperadors.Add(PWOPTYPE.PWOPER_NOSAVEREQ);
                    _ListOperadors.Add(PWOPTYPE.PWOPER_NOSAVERESP);
                    break;
            }

            // Identification is required only for CRT. For other commands a missing value leaves
            // identificacao as it was.
            _status = GerPadr.GP_iGetField((int)CAMPOS.GPID_IDENT, 0, out _txtField);
            if (_status == 0)
            {
                transacao.identificacao = (_txtField);
                GerPadr.GP_iPutField((int)CAMPOS.GPID_IDENT, 0, (int)TIPO.TIPO_TEXTO, _txtField);
            }
            else
            {
                if (transacao.comando.Equals(ArquivoIntPos.TransCRT))
                {
                    Common.Log.LogHelper.Trace(string.Format("{0} Não existente", CAMPOS.GPID_IDENT));
                    return (int)CAMPOS.GPID_ERR_CAMPO_NAO_ENCONTRADO;
                }
            }
            #endregion

            string _backMessage;
            List<string> _listRedes, _verifyList;

            // The response file is written at this point with the echoed header and
            // identification. The fields read after this only fill the transaction. _backMessage
            // is not used.
            GerPadr.GP_iFinishOutFile(0, out _backMessage);
            // GP_OPTIONAL is OR'ed into the field id for fields that may be absent. A parse
            // failure here is logged, and docFiscal keeps its earlier value.
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_CONTCUPOM | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                try
                {
                    transacao.docFiscal = Convert.ToDouble(_txtField);
                }
                catch (Exception e)
                {
                    LogQuadaNexClient.LogArquivoErr("Parser_Docuemento", e);
                }
            }

            #region GPID_VALTOTAL
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_VALTOTAL | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                if (Convert.ToDouble(_txtField) > uint.MaxValue)
                {
                    Common.Log.LogHelper.Trace(string.Format("{0} Excedente em 50", CAMPOS.GPID_VALTOTAL));
                    return (int)CAMPOS.GPID_ERR_CAMPO_INVALIDO;
                }

                // The amount is kept as the original text, not as the parsed number.
                transacao.valTransac = _txtField;
            }
            else if (transacao.comando.Equals(ArquivoIntPos.TransCRT) || transacao.comando.Equals(ArquivoIntPos.TransADM))
            {
                // For CRT and ADM a missing total returns the library's own nonzero status, not a
                // GPID_ERR_* code.
                Common.Log.LogHelper.Trace(string.Format("{0} Não configurado {1}", CAMPOS.GPID_VALTOTAL, _status));
                return _status;
            }

            #endregion

            #region GPID_MOEDA 4
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_MOEDA | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.moeda = (Convert.ToInt32(_txtField));
            }
            #endregion

            #region GPID_TIPOPESSOA 6
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_TIPOPESSOA | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                // Convert.ToChar needs exactly one character. Longer text throws and ends as
                // GPID_ERR_HANDLER.
                transacao.entidadeCliente = Convert.ToChar(_txtField);
            }
            else if (transacao.comando.Equals(ArquivoIntPos.TransATV))
            {
                // ATV requires the person type; other commands may omit it.
                Common.Log.LogHelper.Trace(string.Format("{0} Não existente", CAMPOS.GPID_TIPOPESSOA));
                return (int)CAMPOS.GPID_ERR_CAMPO_NAO_ENCONTRADO;
            }
            #endregion

            #region GPID_DOC_IDENTIFICACAO 7
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DOC_IDENTIFICACAO | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && _txtField.Length > 0)
            {
                transacao.identificacaoCliente = (Convert.ToString(_txtField));
            }
            #endregion
            
            #region GPID_REDEADQ 10
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_REDEADQ | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && _txtField.Length > 0)
            {
                // The network name is uppercased, passed through Util.Truncate with 8, and mapped
                // by MapDisplayText. It is stored only if it appears in the list returned for the
                // current operation types; otherwise redeAdq stays unchanged.
                _txtField = PaymentCodeMapper.MapDisplayText(Util.Truncate(_txtField.ToUpper(), 8), false);
                _listRedes = Fluxos.FluxoGetRedesAdquirentes(_ListOperadors);

                if (_listRedes.Count > 0 && _listRedes.Contains(_txtField))
                {
                    transacao.redeAdq = _txtField;
                }
            }
            #endregion

            #region GPID_NSUTR 12
            // The NSU is read without GP_OPTIONAL and is required only for ADM.
            _status = GerPadr.GP_iGetField((int)CAMPOS.GPID_NSUTR, 0, out _txtField);
            if (_status == 0)
            {
                transacao.nsu = (_txtField);
            }
            else if (transacao.comando.Equals(ArquivoIntPos.TransADM))
            {
                Common.Log.LogHelper.Trace(string.Format("{0} Não existente", CAMPOS.GPID_NSUTR));
                return (int)CAMPOS.GPID_ERR_CAMPO_NAO_ENCONTRADO;
            }
            #endregion

            #region GPID_AUT 13
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_AUT | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.codAut = (_txtField);
            }
            #endregion

            #region GPID_QTDEPARC = 18 
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_QTDEPARC | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                // Convert.ToInt16 accepts -32768 to 32767. A larger count throws and ends as
                // GPID_ERR_HANDLER.
                transacao.quantidadeParcelas = (Convert.ToInt16(_txtField));
            }
            #endregion

            #region GPID_DATATR = 22
            // Date and time of the transaction are required only for ADM.
            _status = GerPadr.GP_iGetField((int)CAMPOS.GPID_DATATR, 0, out _txtField);
            if (_status == 0)
            {
                transacao.dataComprovante = (_txtField);
            }
            else if (transacao.comando.Equals(ArquivoIntPos.TransADM))
            {
                Common.Log.LogHelper.Trace(string.Format("{0} Não existente", CAMPOS.GPID_DATATR));
                return (int)CAMPOS.GPID_ERR_CAMPO_NAO_ENCONTRADO;
            }
            #endregion

            #region GPID_HORATR = 23
            _status = GerPadr.GP_iGetField((int)CAMPOS.GPID_HORATR, 0, out _txtField);
            if (_status == 0)
            {
                transacao.horaComprovante = _txtField;
            }
            else if (transacao.comando.Equals(ArquivoIntPos.TransADM))
            {
                Common.Log.LogHelper.Trace(string.Format("{0} Não existente", CAMPOS.GPID_HORATR));
                return (int)CAMPOS.GPID_ERR_CAMPO_NAO_ENCONTRADO;
            }
            #endregion

            #region GPID_DATAPREDATADO = 24
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_DATAPREDATADO | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.dataPreDatado = Convert.ToDouble(_txtField);
            }
            #endregion


            #region GPID_CONTROLE 27 `
            // The control code is required for ATV and ADM. The trace line names another field id.
            _status = GerPadr.GP_iGetField((int)CAMPOS.GPID_CONTROLE, 0, out _txtField);
            if (_status == 0)
            {
                transacao.codControle = _txtField;
            }
            else if (transacao.comando.Equals(ArquivoIntPos.TransATV) || transacao.comando.Equals(ArquivoIntPos.TransADM))
            {
                Common.Log.LogHelper.Trace(string.Format("{0} Não existente", CAMPOS.GPID_FINALIZACAO));
                return (int)CAMPOS.GPID_ERR_CAMPO_NAO_ENCONTRADO;
            }
            #endregion

            #region GPID_OPTION_EST_CAP_AUT 702 [OPCIONAL]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_OPTION_EST_CAP_AUT | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.indiceEstabelecimento = (Convert.ToInt32(_txtField));
            }
            #endregion

            #region GPID_OPTION_CAP_AUT 706 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_OPTION_CAP_AUT | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                // This capability bit mask later decides whether the response may carry a
                // 40-character NSU.
                transacao.capacidadeAutomacao = (Convert.ToInt32(_txtField));
            }
            else if (transacao.comando.Equals(ArquivoIntPos.TransCRT) ||
                     transacao.comando.Equals(ArquivoIntPos.TransCRT) ||
                     transacao.comando.Equals(ArquivoIntPos.TransNCN) ||
                     transacao.comando.Equals(ArquivoIntPos.TransATV))
            {
                // When the capabilities are missing, CRT, NCN and ATV reset them to 0; other
                // commands keep the value already on the transaction.
                transacao.capacidadeAutomacao = 0;
            }
            #endregion

            #region GPID_EMPRESA_AUTO 716 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_EMPRESA_AUTO | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.empresaAutomacao = _txtField;
            }
            else
            {
                // The company field is cleared when absent, so nothing from an earlier request
                // stays on the transaction.
                transacao.empresaAutomacao = null;
            }
            #endregion

            #region GPID_DATAHORA_FISC 717 [Opcional]
            _status = GerPadr.GP_iGetField((int)CAMPOS.GPID_DATAHORA_FISC, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.dataHoraFiscal = Convert.ToDouble(_txtField);
            }
            #endregion

            #region GPID_OPTION_ADD 722 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_OPTION_ADD | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.dadosAdd1 = _txtField;
            }
            #endregion

            #region GPID_OPTION_ADD_2 723 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_OPTION_ADD_2 | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.dadosAdd2 = _txtField;
            }
            #endregion

            #region GPID_OPTION_ADD_3 724 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_OPTION_ADD_3 | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.dadosAdd3 = _txtField;
            }
            #endregion

            #region GPID_OPTION_ADD_4 725 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_OPTION_ADD_4 | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.dadosAdd4 = _txtField;
            }
            #endregion

            #region GPID_IDIOMA_CLIENTE 726 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_IDIOMA_CLIENTE | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.idiomaCliente = _txtField;
            }
            #endregion

            #region GPID_TAXA_SERVICO 727 [Opcional]
            _status = GerPadr.GP_iGetField((int)CAMPOS.GPID_TAXA_SERVICO, 0, out _txtField);
            if (_status == 0)
            {
                transacao.taxaServico = _txtField;
            }
            #endregion

            #region GPID_TAXA_EMBARQUE 728 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_TAXA_EMBARQUE | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.taxaEmbarque = _txtField;
            }
            #endregion

            #region GPID_OPERACAO 730 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_OPERACAO | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.operacao = Convert.ToInt32(_txtField);
            }
            #endregion

            #region GPID_TIPOCARTAO 731 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_TIPOCARTAO | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.tipoCartao = Convert.ToInt32(_txtField);
            }
            #endregion

            #region GPID_TIPOFINANC 732 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_TIPOFINANC | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.tipoFinanciamento = Convert.ToInt32(_txtField);
            }
            #endregion

            #region GPID_VERSAO_INTERFACE 733 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_VERSAO_INTERFACE | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                // Every non-digit is removed before parsing, so "4.0.1" becomes "401", which gives
                // 401. Text with no digits leaves "", and Convert.ToInt32 throws.
                transacao.versaoInterface = Convert.ToInt32(string.Join(string.Empty, System.Text.RegularExpressions.Regex.Split(_txtField, "[^\\d]")));
            }
            else
            {
                // A missing interface version is stored as 0.
                transacao.versaoInterface = 0;
            }
            #endregion

            #region GPID_NOME_AUTOMACAO 735 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_NOME_AUTOMACAO | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.nomeAutomacao = _txtField;
            }
            #endregion

            #region GPID_VERSAO_SW_AUTOM 736 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_VERSAO_SW_AUTOM | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.versaoAutomacao = _txtField;
            }
            #endregion

            #region GPID_STONE_CODE 738 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_STONE_CODE | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                transacao.registroCerticacao = _txtField;
            }
            #endregion

            #region GPID_INDICEREDE 739 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_INDICEREDE | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0)
            {
                // The raw index is translated only for the membership check; the untranslated text
                // is what gets stored.
                var auxKey = PaymentCodeMapper.TranslateTransactionCode(_txtField);


                // The network list is fetched again with the same operation types used for
                // GPID_REDEADQ.
                _verifyList = Fluxos.FluxoGetRedesAdquirentes(_ListOperadors);

                if (_verifyList.Count > 0 && _verifyList.Contains(auxKey))
                {
                    transacao.indiceRedeAdq = _txtField;
                }
            }
            #endregion

            #region GPID_FORMADEPAGAMENTO 749 [Opcional] TEF_CLISITEF_TIPO_TRANSACAO
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_FORMADEPAGAMENTO | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.formaDePagamento = Convert.ToInt32(_txtField);
            }
            #endregion

            #region GPID_TIPOCARTEIRADIGITAL 750 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_TIPOCARTEIRADIGITAL | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.identificacaoPortadorCarteiraDig = Convert.ToInt32(_txtField);
            }
            #endregion

            #region GPID_QTDESPLITPAG 751 [Opcional]
            _status = GerPadr.GP_iGetField((uint)CAMPOS.GPID_QTDESPLITPAG | GerPadr.GP_OPTIONAL, 0, out _txtField);
            if (_status == 0 && !string.IsNullOrEmpty(_txtField))
            {
                transacao.quantidadeSplitPag = Convert.ToInt32(_txtField);
                // The array size follows the declared count, and each slot is filled from the
                // indexed entries below.
                transacao.valoresSplitPag = new string[transacao.quantidadeSplitPag];
            }
            // Entries are read 1-based. A missing entry leaves its slot null. If the count field
            // is absent, the loop uses whatever count the transaction already had.
            for (var i = 0; i < transacao.quantidadeSplitPag; i++)
            {
                _status = GerPadr.GP_iGetField((int)CAMPOS.GPID_VALORSPLITPAG, (uint)(i + 1), out _txtField);
                if (_status == 0)
                {
                    transacao.valoresSplitPag[i] = _txtField;
                }
            }
            #endregion
            #endregion

            // 0 means every required field for the command was present and parsed.
            return 0;
        }

        /// <summary>
        /// Trata a quantidade de linhas de comprovante tem.
        /// </summary>
        /// <param name="ptyinfo">Enumerador das listas empregadas.</param>
        /// <param name="lresult">lista de dados.</param>
        /// <returns>quantidade de segmentos de comprovantes.</returns>
        private static int _GetListSize(PWINFO ptyinfo, List<PWInfos> lresult)
        {
            string _auxValue;
            int size = 0, n;
            // Receipt lines inside one info value are separated by a carriage return.
            const char _valueToRef = '\x0d';

            // Looks up the first line of the receipt, such as COM01, in the result list.
            _auxValue = PGTransacao.ProcuraItemNaListaPWInfo(ptyinfo, lresult);
            if (string.IsNullOrEmpty(_auxValue))
            {
                // A missing or empty value means no lines, so the caller writes no receipt lines.
                return 0;
            }

            // The count is separators plus one. "A\rB\rC" gives 3, and a trailing separator adds
            // an empty line: "A\r" gives 2.
            size++;
            for (n = 0; n != _auxValue.Length; n++)
            {
                if (_auxValue[n] == _valueToRef)
                {
                    size++;
                }
            }

            return size;
        }

        /// <summary>
        /// Aborta a operação, descartando os arquivos de comunicação.
        /// </summary>
        /// <param name="status">retorna o status da transação finalizada.</param>
        /// <returns>sempre 0.</returns>
        public int AbortATV(int status)
        {
            // Logs the status, drops the input and output files, and always returns 0.
            return _TrataErro(status);
        }

        /// <summary>
        /// Trata os status da transação, apresentando uma mensagem de Log no arquivo .Dll.
        /// </summary>
        /// <param name="status">status da transação.</param>
        /// <returns>sempre 0.</returns>
        private static int _TrataErro(int status)
        {
            // Logs the incoming status before the files are dropped.
            LogQuadaNexClient.LogArquivoIntPos("_TrataErro", string.Format("STATUS: {0}", status));
            // Both calls run, so an error leaves neither the request nor a half-written response
            // behind.
            GerPadr.GP_iEraseInpFile();
            GerPadr.GP_iAbortOutFile();
            return 0;
        }

        /// <summary>
        /// Realiza a verificação da validade da solicitação de confirmação da operação
        /// </summary>
        /// <param name="transacao">transação da operação enviada.</param>
        /// <returns>resultado da operação a ser desconsiderada, se verdadeiro, fica a critério da integrada como tratar.</returns>
        private static bool _ManageCampos(PGTransacao transacao)
        {
            // The result list is filled by transacao.GetResult and then read for the authorizing
            // system value.
            List<PWInfos> lresult = new List<PWInfos>();
            string _automacao = null;
            // The session is open only while the parameter DAO is used by RecuperaConfirma and is
            // disposed at the end of the using block.
            using (ISession session = NHibernateHelper.OpenSession())
            {
                ParametroDAO paramdao = new ParametroDAO(session);
                transacao.GetResult(lresult);
                _automacao = PGTransacao.ProcuraItemNaListaPWInfo(PWINFO.PWINFO_AUTHSYST, lresult);
                // RecuperaConfirma may update transacao.statusConfirmacao, which the check below
                // reads.
                transacao.RecuperaConfirma(transacao, paramdao, lresult, false);
                // True, and so processing goes on, when the confirmation status is 2 or the
                // authorizing system text is not "PWOPER_SALE". A null value also counts as
                // different, because string.Compare orders null before any string.
                if (transacao.statusConfirmacao == 2 ||
                    string.Compare(_automacao, PWOPER.PWOPER_SALE.ToString()) != 0)
                {
                    return true;
                }
            }
            // False makes _ExtraiCampos return 0 without reading the rest of the request.
            return false;
        }

        /// <summary>
        /// Comportamento padrão na resposta no TransADM. (Desclassificado legado)
        /// </summary>
        /// <param name="ptyinfo">tipo da lista.</param>
        /// <param name="iListPos">posição na lista .</param>
        /// <param name="lresult">lista de resultados.</param>
        /// <returns>item da lista.</returns>
        private static string _GetInfoValue(PWINFO ptyinfo, int iListPos, List<PWInfos> lresult)
        {
            const string _pwInfoEmpty = "#ND";
            string _itensLojaSplit = PGTransacao.ProcuraItemNaListaPWInfo(ptyinfo, lresult);
            // The whole value is split again on every call, once for each line written.
            string[] itensLoja = _itensLojaSplit.Split('\x0D');

            if (itensLoja[iListPos] == null)
            {
                return _pwInfoEmpty;
            }

            try
            {
                // A line that starts with "_" loses the underscore and is wrapped in asterisks, so
                // "_TOTAL" becomes "*TOTAL*".
                if (itensLoja[iListPos].Substring(0, 1) == "_" && itensLoja[iListPos].Length > 1)
                {
                    return "*" + itensLoja[iListPos].Substring(1, itensLoja[iListPos].Length - 1) + "*";
                }

                if (itensLoja[iListPos].Substring(0, 1) == "_")
                {
                    // A line that is just "_" becomes "*#ND*".
                    return "*" + _pwInfoEmpty + "*";
                }
            }
            catch
            {
                // An empty line makes Substring throw, and the catch returns "**".
                return "*" + itensLoja[iListPos] + "*";
            }

            // Any other line is returned wrapped in asterisks, so "ABC" becomes "*ABC*".
            return "*" + itensLoja[iListPos] + "*";
        }
    }
}
