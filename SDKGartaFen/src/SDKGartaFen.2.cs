using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SDKGartaFen.Entities;
using SDKGartaFen.Services;
using SDKGartaFen.ValueObjects.Enums;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace SDKGartaFen
{
    /// <summary>
    /// Client for one environment. Each call overwrites the status, message and raw reply fields,
    /// so one instance should not run concurrent requests.
    /// </summary>
    public class SDKGartaFen
    {
        private int _httpStatusCode;
        private string _message;
        private string _completeJsonResponse;
        private GARTAFEN_AMBIENTE _ambienteGartaFen;
        private Stopwatch stopWatch;
        private Action<string> logBuilder;
        private Random random = new Random();

        /// <summary>
        /// Construtor padrão da inicialização do SDK da GartaFen.
        /// </summary>
        /// <param name="ambiente">Ambiente da GartaFen. Padrão Producao</param>
        public SDKGartaFen(GARTAFEN_AMBIENTE? ambiente = GARTAFEN_AMBIENTE.Producao)
        {
            // An explicit null leaves the field at the enum's default value instead of the
            // Producao default.
            if (ambiente != null)
            {
                _ambienteGartaFen = (GARTAFEN_AMBIENTE)ambiente;
            }
        }


        /// <summary>
        /// Método realiza o tratamento do caminho dos logs e nome do arquivo, então realiza o envio para o nosso Webservice
        /// </summary>
        public async Task<SendLogFilesResponse> SendLogFilesRequest(string key, int requestLogsId, int terminalFisicoId, bool logsFound, string fileName)
        {
            // Replaced by the awaited result; it is only returned as-is if no assignment happens.
            var gartaFenResponse = new SendLogFilesResponse();
            try
            {
                // The terminal id is appended after "api/file/", and the
                // fileName argument is read from disk as the file path. key, requestLogsId and
                // logsFound do not take part in the upload.
                gartaFenResponse = await this.SendFileWebService<SendLogFilesResponse>("api/file", "/" + terminalFisicoId.ToString(), fileName);
            }
            catch (Exception e)
            {
                throw e;
            }

            return gartaFenResponse;
        }

        #region Chamadas da API

        private static string Param(string valor)
        {
            return Uri.EscapeDataString(valor ?? string.Empty);
        }

        /// <summary>
        /// Instala o terminal físico com instalação e senha
        /// </summary>
        public TerminalFisicoInstalaResponse TerminalFisicoInstala(TerminalFisicoInstalaRequest request, string versao)
        {
            return SendWebRequest<TerminalFisicoInstalaResponse>("POST", "terminalFisico/instala", "?versao=" + Param(versao), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Instala o terminal físico pelo ponto de captura (PGWebLib)
        /// </summary>
        public TerminalFisicoInstalaResponse TerminalFisicoInstalaPGWebLib(TerminalFisicoInstalaPGWebLibRequest request, string versao)
        {
            return SendWebRequest<TerminalFisicoInstalaResponse>("POST", "terminalFisico/instalaPGWebLib", "?versao=" + Param(versao), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Instala o terminal físico pelo id legado
        /// </summary>
        public TerminalFisicoInstalaResponse TerminalFisicoInstalaLegado(TerminalFisicoInstalaLegadoRequest request, string versao)
        {
            return SendWebRequest<TerminalFisicoInstalaResponse>("POST", "terminalFisico/instalaLegado", "?versao=" + Param(versao), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Grava os dados e o status do terminal físico
        /// </summary>
        public TerminalFisicoInsertResponse TerminalFisicoInsert(string key, TerminalFisicoInsertRequest request)
        {
            return SendWebRequest<TerminalFisicoInsertResponse>("POST", "terminalFisico", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Obtém o terminal físico pelo id
        /// </summary>
        public TerminalFisicoGetByIdResponse TerminalFisicoGetById(string key, int terminalFisicoId)
        {
            return SendWebRequest<TerminalFisicoGetByIdResponse>("GET", "terminalFisico", $"/{terminalFisicoId}?key={Param(key)}", null);
        }

        /// <summary>
        /// Recria as filas do terminal físico
        /// </summary>
        public TerminalFisicoRecriarFilasResponse TerminalFisicoRecriarFilas(string key, int terminalFisicoId)
        {
            return SendWebRequest<TerminalFisicoRecriarFilasResponse>("POST", "terminalFisico/recriarFilas", $"/{terminalFisicoId}?key={Param(key)}", null);
        }

        /// <summary>
        /// Lista os terminais pelos filtros
        /// </summary>
        public TerminalResponseFilter TerminalGetByFiltros(string key, TerminalFilterRequest request)
        {
            return SendWebRequest<TerminalResponseFilter>("POST", "terminal/filtros", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Inicia a impressão de uma intenção de impressão
        /// </summary>
        public IntencaoImpressaoResponse IntencaoImpressaoIniciarImpressao(string key, IntencaoImpressaoIniciar request)
        {
            return SendWebRequest<IntencaoImpressaoResponse>("POST", "intencaoImpressao/iniciar", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Finaliza a impressão de uma intenção de impressão
        /// </summary>
        public IntencaoImpressaoResponse IntencaoImpressaoFinalizarImpressao(string key, IntencaoImpressaoFinalizar request)
        {
            return SendWebRequest<IntencaoImpressaoResponse>("POST", "intencaoImpressao/finalizar", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Marca o pagamento externo como em operação
        /// </summary>
        public PagamentoExternoResponse PagamentoExternoSetEmOperacao(string key, PagamentoExternoRequestSetOperacao request)
        {
            return SendWebRequest<PagamentoExternoResponse>("POST", "pagamentoExterno/emOperacao", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Lista os pagamentos externos pelos filtros
        /// </summary>
        public PagamentoExternoFilterResponse PagamentoExternoGetByFiltros(string key, PagamentoExternoRequestFilter request)
        {
            return SendWebRequest<PagamentoExternoFilterResponse>("POST", "pagamentoExterno/filtros", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Finaliza o pagamento externo
        /// </summary>
        public PagamentoExternoResponse PagamentoExternoFinalizar(string key, PagamentoExternoRequestFinalizar request)
        {
            return SendWebRequest<PagamentoExternoResponse>("POST", "pagamentoExterno/finalizar", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Verifica se há nova versão do aplicativo e devolve as configurações do terminal
        /// </summary>
        public AtualizacaoAppResponse VerificarAtualizacaoApp(string key, string versao, string osVersion, AtualizacaoAppRequest request)
        {
            return SendWebRequest<AtualizacaoAppResponse>("POST", "aplicativo/atualizacao", $"?key={Param(key)}&versao={Param(versao)}&osVersion={Param(osVersion)}", JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Obtém as descrições das versões entre a anterior e a atualizada
        /// </summary>
        public CelularAppGetDescricaoResponse GetDescricaoByVersaoApp(string key, string versaoAnterior, string versaoAtualizada)
        {
            return SendWebRequest<CelularAppGetDescricaoResponse>("GET", "aplicativo/descricao", $"?key={Param(key)}&versaoAnterior={Param(versaoAnterior)}&versaoAtualizada={Param(versaoAtualizada)}", null);
        }

        /// <summary>
        /// Obtém o aplicativo de uma versão para atualização manual
        /// </summary>
        public AtualizacaoManualResponse AtualizacaoManual(string key, AtualizacaoManualRequest request)
        {
            return SendWebRequest<AtualizacaoManualResponse>("POST", "aplicativo/atualizacaoManual", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Lista os usuários de um controle de usuários
        /// </summary>
        public UsuariosResponse UsuariosGetByControleUsuariosId(string key, int controleUsuariosId)
        {
            return SendWebRequest<UsuariosResponse>("GET", "usuarios", $"/{controleUsuariosId}?key={Param(key)}", null);
        }

        /// <summary>
        /// Inclui um usuário no controle de usuários do terminal
        /// </summary>
        public ControleUsuariosResponse UsuarioInsert(string key, ControleUsuariosRequest request)
        {
            return SendWebRequest<ControleUsuariosResponse>("POST", "usuarios", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Altera um usuário do controle de usuários do terminal
        /// </summary>
        public ControleUsuariosResponse UsuarioEdit(string key, ControleUsuariosRequest request)
        {
            return SendWebRequest<ControleUsuariosResponse>("PUT", "usuarios", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// Liga ou desliga o controle de usuários do terminal (o servidor alterna)
        /// </summary>
        public ControleUsuariosChangeResponse MudaStatusControleUsuario(string key, int terminalFisicoId)
        {
            return SendWebRequest<ControleUsuariosChangeResponse>("POST", "controleUsuarios/status", $"/{terminalFisicoId}?key={Param(key)}", null);
        }

        /// <summary>
        /// Envia os contadores de estatística do terminal
        /// </summary>
        public EstatisticaResponse SendEstatisticas(string key, EstatisticaRequest request)
        {
            return SendWebRequest<EstatisticaResponse>("POST", "estatisticas", "?key=" + Param(key), JsonConvert.SerializeObject(request));
        }

        #endregion

        #region Enviar Request para o servidor da GartaFen

        /// <summary>
        /// Obtém a Url do ambiente alvo da requisição
        /// </summary>
        /// <param name="ambiente">Código de ambiente da GartaFen</param>
        /// <returns>Retorna string da Url utilizada</returns>
        public static string GetUrlAmbiente(GARTAFEN_AMBIENTE ambiente)
        {
            // Debug and Desenvolvimento share one host. Any other value gives an empty string,
            // which both senders turn into an InvalidOperationException before any network call.
            // GARTAFEN_API_URL points every environment at another server (e.g. the stand-in in stubs/Api).
            var urlConfigurada = Environment.GetEnvironmentVariable("GARTAFEN_API_URL");
            if (!string.IsNullOrEmpty(urlConfigurada))
            {
                return urlConfigurada.TrimEnd('/');
            }

            switch (ambiente)
            {
                case GARTAFEN_AMBIENTE.Producao:
                case GARTAFEN_AMBIENTE.CPAY_AMBIENTE_WHITELABEL:
                case GARTAFEN_AMBIENTE.CPAY_AMBIENTE_GARTAFEN_BRASIL:
                    return "https://api.gartafen.com.br";
                case GARTAFEN_AMBIENTE.Demonstracao:
                    return "https://demo.gartafen.com.br";
                case GARTAFEN_AMBIENTE.Certificacao:
                case GARTAFEN_AMBIENTE.UAT:
                    return "https://homolog.gartafen.com.br";
                case GARTAFEN_AMBIENTE.Debug:
                case GARTAFEN_AMBIENTE.Desenvolvimento:
                case GARTAFEN_AMBIENTE.DEV01:
                case GARTAFEN_AMBIENTE.DEV02:
                    return "https://qg.gartafen.com.br";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Monta a string para o UserAgent padrão para todas a requisições do SDK
        /// </summary>
        /// <returns></returns>
        private static string GetUserAgentString()
        {
            // Computed once and cached for the process. The first check runs outside the lock, so
            // two threads may both build the value; the result is the same.
            if (userAgentString != null)
            {
                return userAgentString;
            }

            lock (threadLock)
            {
                var entryAssembly = Assembly.GetEntryAssembly();
                var product = entryAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true).Cast<AssemblyProductAttribute>().FirstOrDefault().Product;
                var version = entryAssembly.GetName().Version.ToString();
                userAgentString = $"{product}_CSharp_{version}";
                return userAgentString;
            }
        }

        /// <summary>
        /// Envia request ao serviço de Web Service da GartaFen
        /// </summary>
        /// <param name="httpMethod">Método HTTP da requisição (GET, POST, PUT, DELETE)</param>
        /// <param name="httpResource">Recurso HTTP, como o path a ser utilizado (ex: transacao, pdv)</param>
        /// <param name="httpParameters">Parâmetros HTTP da Url, inicialize com "/" (ex: /123, /novo?preencherPdv=sim)</param>        
        /// <param name="postData">JSON formatado conforme modelo utilizado em cada httpMethod</param>
        /// <returns>Retorna instância do resultado da requisição</returns>
        private T SendWebRequest<T>(string httpMethod, string httpResource, string httpParameters, string postData) where T : IResponse, new()
        {
            // Synchronous send. HTTP error replies are turned into a typed response instead of an
            // exception; only non-WebException failures propagate.
            string responseFromServer = string.Empty;
            WebRequest request;
            var gartaFenResponse = default(T);
            _completeJsonResponse = string.Empty;
            _message = null;
            try
            {
                var urlAmbiente = GetUrlAmbiente(_ambienteGartaFen);

                if (string.IsNullOrEmpty(urlAmbiente))
                {
                    throw new InvalidOperationException("Ambiente de execução da GartaFen não configurado.");
                }

                // Create a request using a URL that points to the URL.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // httpParameters is appended with no separator, so it must begin with "/" or "?"
                // when it is not empty.
                request = WebRequest.Create($"{urlAmbiente}/{httpResource}{httpParameters}");
                request.ContentType = "application/json";
                request.Method = httpMethod;
                // 300000 ms is five minutes.
                request.Timeout = 300000; // Tempo em Milisegundo para Completar o envio
                request.Proxy = null;
                ((HttpWebRequest)request).UserAgent = GetUserAgentString();

                // An empty body still needs ContentLength 0, or requests such as POST without data
                // may not be sent correctly.
                if (string.IsNullOrEmpty(postData))
                {
                    request.ContentLength = 0;
                }
                else
                {
                    byte[] byteData = System.Text.Encoding.UTF8.GetBytes(postData);
                    request.ContentLength = byteData.Length;

                    using (Stream postStream = request.GetRequestStream())
                    {
                        postStream.Write(byteData, 0, byteData.Length);
                    }
                }

                // Restarts the stopwatch, so the elapsed time covers waiting for the reply and not
                // writing the body.
                LogExecute($"Requisição da atividade {httpResource}", new { httpParameters, postData });

                // Get the response.
                WebResponse webResponse = request.GetResponse();
                HttpWebResponse httpWebResponse = (HttpWebResponse)webResponse;
                _httpStatusCode = (int)httpWebResponse.StatusCode;

                // Stopped before the body is read, so ElapsedMs does not include download time.
                long ellapsedMilliseconds = LogStop();

                // Get the stream containing content returned by the server.
                using (Stream dataStream = webResponse.GetResponseStream())
                {
                    // Open the stream using a StreamReader for easy access.
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        // Read the content.
                        responseFromServer = reader.ReadToEnd();
                    }
                }

                _completeJsonResponse = responseFromServer;
                LogResult($"Atividade {httpResource} respondida", new { Status = $"{(int)httpWebResponse.StatusCode} - {httpWebResponse.StatusCode}", ElapsedMs = ellapsedMilliseconds, JsonResposta = _completeJsonResponse });

                // Close the response.
                webResponse.Close();

                gartaFenResponse = JsonConvert.DeserializeObject<T>(responseFromServer);
                // These properties are set after parsing so the JSON can't replace them.
                if (gartaFenResponse != null)
                {
                    gartaFenResponse.StatusCode = _httpStatusCode;
                    gartaFenResponse.Message = _message;
                    gartaFenResponse.CompleteJsonResponse = _completeJsonResponse;
                }
            }
            catch (WebException webException)
            {
                long ellapsedMilliseconds = LogStop();
                // A transport status for now. It is replaced by the real HTTP code when there is a
                // protocol error with a reply.
                _httpStatusCode = (int)webException.Status;
                var webExceptionResponse = webException.Response;
                // If status is WebExceptionStatus.ProtocolError, there has been a protocol error and a WebResponse should exist. 

                if (webException.Status == WebExceptionStatus.ProtocolError && webExceptionResponse != null)
                {
                    // Get the response to the exception.

                    using (var webExceptionResponseValido = webExceptionResponse)
                    {
                        var dResp = (HttpWebResponse)webExceptionResponseValido;
                       
                        _httpStatusCode = (int)dResp.StatusCode;
                        using (var dataStreamError = webExceptionResponseValido.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(dataStreamError))
                            {
                                responseFromServer = reader.ReadToEnd();
                            }
                        }

                        _completeJsonResponse = responseFromServer;
                        LogResult($"Atividade {httpResource} respondida", new { Status = $"{(int)dResp.StatusCode} - {dResp.StatusCode}", ElapsedMs = ellapsedMilliseconds, JsonResposta = responseFromServer });

                        // An error reply may be HTML or empty; a parse failure keeps the response
                        // null so the fallback below builds it from status and raw text.
                        if (!string.IsNullOrEmpty(responseFromServer))
                        {
                            try
                            {
                                gartaFenResponse = JsonConvert.DeserializeObject<T>(responseFromServer);
                                gartaFenResponse.StatusCode = _httpStatusCode;
                                gartaFenResponse.CompleteJsonResponse = _completeJsonResponse;
                            }
                            catch (Exception)
                            {
                                // Faz nada pois pode realmente não ser json no response de erro
                            }
                        }
                    }
                }
                else
                {
                    // No HTTP reply, such as a timeout or name lookup failure. The message holds
                    // the WebExceptionStatus code and name, and StatusCode holds that same enum
                    // value, not an HTTP code.
                    _message = $"{(int)webException.Status} - {webException.Status.ToString()}";
                    _completeJsonResponse = responseFromServer;
                    LogResult($"Atividade {httpResource} respondida", new { Status = _message, ElapsedMs = ellapsedMilliseconds });
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Reached when there was no reply, the error body could not be parsed, or "null" was
            // returned. The caller always gets a non-null object.
            if (gartaFenResponse == null)
            {
                gartaFenResponse = new T
                {
                    StatusCode = _httpStatusCode,
                    Message = _message,
                    CompleteJsonResponse = _completeJsonResponse
                };
            }

            return gartaFenResponse;
        }

        /// <summary>
        /// Multipart upload through the shared HttpClient. HttpClient does not throw WebException
        /// for non-success codes, so error replies go down the main path and must parse as JSON
        /// there. A parse failure is rethrown.
        /// </summary>
        private async Task<T> SendFileWebService<T>(string httpResource, string httpParameters, string filePath) where T : IResponse, new()
        {
            string responseFromServer = string.Empty;
            var gartaFenResponse = default(T);
            _completeJsonResponse = string.Empty;
            _message = null;
            try
            {
                var urlAmbiente = GetUrlAmbiente(_ambienteGartaFen);

                if (string.IsNullOrEmpty(urlAmbiente))
                {
                    throw new InvalidOperationException("Ambiente de execução da GartaFen não configurado.");
                }

                var form = new MultipartFormDataContent();

                // The whole file is loaded into memory. A missing path throws and reaches the
                // caller.
                byte[] bytes = File.ReadAllBytes(filePath);

                // The form field name and the file name are both the literal "filename", whatever
                // the real file name is.
                form.Add(new ByteArrayContent(bytes, 0, bytes.Length), "filename", "filename");
                // Create a request using a URL that points to the URL.
                var request = $"{urlAmbiente}/{httpResource}{httpParameters}";

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                LogExecute($"Requisição da atividade {httpResource}", new { httpParameters });
                var responseMessage = await httpClient.PostAsync(request, form);
                _httpStatusCode = (int)responseMessage.StatusCode;
                long ellapsedMilliseconds = LogStop();
                responseFromServer = await responseMessage.Content.ReadAsStringAsync();

                _completeJsonResponse = responseFromServer;
                LogResult($"Atividade {httpResource} respondida", new { Status = $"{(int)responseMessage.StatusCode} - {responseMessage.StatusCode}", ElapsedMs = ellapsedMilliseconds, JsonResposta = _completeJsonResponse });

                gartaFenResponse = JsonConvert.DeserializeObject<T>(responseFromServer);
                if (gartaFenResponse != null)
                {
                    gartaFenResponse.StatusCode = _httpStatusCode;
                    gartaFenResponse.Message = _message;
                    gartaFenResponse.CompleteJsonResponse = _completeJsonResponse;
                }
            }
            catch (WebException webException)
            {
                long ellapsedMilliseconds = LogStop();
                _httpStatusCode = (int)webException.Status;
                // If status is WebExceptionStatus.ProtocolError, there has been a protocol error and a HttpWebResponse should exist. 

                if (webException.Status == WebExceptionStatus.ProtocolError && webException.Response != null)
                {
                    // Get the response to the exception.
                    using (var webExceptionResponseValido = webException.Response)
                    {
                        var dResp = (HttpWebResponse)webExceptionResponseValido;
                        _httpStatusCode = (int)dResp.StatusCode;

                        using (var dataStreamError = webException.Response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(dataStreamError))
                            {
                                responseFromServer = reader.ReadToEnd();
                            }
                        }

                        _completeJsonResponse = responseFromServer;
                        LogResult($"Atividade {httpResource} respondida", new { Status = $"{(int)dResp.StatusCode} - {dResp.StatusCode}", ElapsedMs = ellapsedMilliseconds, JsonResposta = responseFromServer });

                        if (!string.IsNullOrEmpty(responseFromServer))
                        {
                            try
                            {
                                gartaFenResponse = JsonConvert.DeserializeObject<T>(responseFromServer);
                                gartaFenResponse.StatusCode = _httpStatusCode;
                                gartaFenResponse.CompleteJsonResponse = _completeJsonResponse;
                            }
                            catch (Exception)
                            {
                                // Faz nada pois pode realmente não ser json no response de erro
                            }
                        }
                    }
                }
                else
                {
                    _message = $"{(int)webException.Status} - {webException.Status.ToString()}";
                    _completeJsonResponse = responseFromServer;
                    LogResult($"Atividade {httpResource} respondida", new { Status = _message, ElapsedMs = ellapsedMilliseconds });
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            if (gartaFenResponse == null)
            {
                gartaFenResponse = new T
                {
                    StatusCode = _httpStatusCode,
                    Message = _message,
                    CompleteJsonResponse = _completeJsonResponse
                };
            }

            return gartaFenResponse;
        }
        #endregion

        /// <summary>
        /// These statics are shared by all instances. One HttpClient is reused for uploads instead
        /// of creating one per call.
        /// </summary>
        private static readonly object threadLock = new object();
        private static string userAgentString;
        private static string lineBreak = Environment.NewLine;
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Setting a logger turns on logging and timing; while it is null the elapsed times are 0.
        /// The stopwatch is created on first set and kept if the logger is later set to null.
        /// </summary>
        public Action<string> Debug
        {
            set
            {
                if (stopWatch == null)
                {
                    stopWatch = new Stopwatch();
                }

                logBuilder = value;
            }
        }

        private void LogExecute(string[] logInfos)
        {
            if (logBuilder != null)
            {
                logBuilder(string.Join(lineBreak, logInfos));
                // Started after the log text is written, so the time spent in the caller's logger
                // is not counted.
                stopWatch.Restart();
            }
        }

        private void LogExecute(string operationAndRequest, object request)
        {
            // Anonymous objects are logged with camel-case names, for example ElapsedMs becomes
            // elapsedMs.
            var rJson = JsonConvert.SerializeObject(request, new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            });

            // "\r\n" is fixed here, while lines joined from arrays use Environment.NewLine.
            var logRequest = $"{operationAndRequest}: \r\n   {rJson}";
            LogExecute(new string[] { logRequest });
        }

        private long LogStop(string[] logInfos = null)
        {
            var ellapsedMilliseconds = 0L;
            if (logBuilder != null)
            {
                stopWatch.Stop();
                ellapsedMilliseconds = stopWatch.ElapsedMilliseconds;
                if (logInfos != null)
                {
                    logBuilder(string.Join(lineBreak, logInfos));
                }
            }

            return ellapsedMilliseconds;
        }

        private void LogResult(string[] logInfos)
        {
            if (logBuilder != null)
            {
                logBuilder(string.Join(lineBreak, logInfos));
            }
        }

        private void LogResult(string operationAndRequest, object response)
        {
            var rJson = JsonConvert.SerializeObject(response, new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            });

            var logResponse = $"{operationAndRequest}: \r\n   {rJson}";
            LogResult(new string[] { logResponse });
        }

        /// <summary>
        /// Maps the environment to a numeric code: 2 for Demonstracao, 3 for Certificacao, 4 for
        /// the development and test environments, and 1 for Producao and anything else.
        /// </summary>
        public int GetEnvironmentForCommTeste()
        {
            switch (_ambienteGartaFen)
            {
                case GARTAFEN_AMBIENTE.Demonstracao:
                    return 2;
                case GARTAFEN_AMBIENTE.Certificacao:
                    return 3;
                case GARTAFEN_AMBIENTE.Debug:
                case GARTAFEN_AMBIENTE.Desenvolvimento:
                case GARTAFEN_AMBIENTE.DesenvolvimentoTalrarel:
                case GARTAFEN_AMBIENTE.TesteTalrarel:
                    return 4;
                default:
                    return 1;
            }
        }
    }
}
