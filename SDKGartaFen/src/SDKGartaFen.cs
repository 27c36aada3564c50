/*
 * Client for a remote service that picks a base address from the chosen environment, sends HTTP
 * requests and file uploads, and turns each JSON reply into a response object implementing
 * IResponse. MakeRequest (synchronous, WebRequest) and SendFile (async, shared HttpClient) follow
 * the same path: resolve the base URL, send, read the body, deserialize into T, then copy the
 * status code, message and raw JSON into it. If no object could be built, a fresh T carries those
 * values instead. The values pass through instance fields, so two calls running at once on one
 * instance would overwrite each other's. Tracing runs only after a delegate is assigned to Debug.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SDKGartaFen.Entities;
using SDKGartaFen.Services;
using SDKGartaFen.ValueObjects.Enums;

namespace SDKGartaFen
{
	public class SDKGartaFen
	{
		/// <summary>
		/// Status, message and raw body of the current call, set while it runs and copied into the
		/// response it returns.
		/// </summary>
		private int _responseStatusCode;

		private string _responseMessage;

		private string _completeJsonResponse;

		/// <summary>
		/// If the constructor receives an explicit null, this keeps the enum's default value.
		/// </summary>
		private readonly GARTAFEN_AMBIENTE _ambiente;

		/// <summary>
		/// Guards the one-time build of the user-agent string.
		/// </summary>
		private static readonly object ThisLock = new object();

		private static readonly string NewLine = Environment.NewLine;

		/// <summary>
		/// One client shared by every instance, used only by SendFile.
		/// </summary>
		private static readonly HttpClient httpClient = new HttpClient();

		/// <summary>
		/// Built once per process and reused for every later request.
		/// </summary>
		private static string _httpUserAgent;

		private readonly Random random = new Random();

		private Stopwatch _stopwatch;

		private Action<string> _trace;

		/// <summary>
		/// Assigning a delegate turns tracing on and creates the stopwatch the first time. Later
		/// assignments, including null, which turns tracing off, keep the existing stopwatch.
		/// </summary>
		public Action<string> Debug
		{
			set
			{
				if (_stopwatch == null)
				{
					_stopwatch = new Stopwatch();
				}
				_trace = value;
			}
		}

		/// <summary>
		/// Defaults to Producao when no argument is given.
		/// </summary>
		public SDKGartaFen(GARTAFEN_AMBIENTE? ambiente = GARTAFEN_AMBIENTE.Producao)
		{
			if (ambiente.HasValue)
			{
				_ambiente = ambiente.Value;
			}
		}

		/// <summary>
		/// Restarts the stopwatch after writing, so the time read later by TraceStopTimer starts
		/// here. Does nothing while no delegate is set.
		/// </summary>
		private void TraceStart(string[] messages)
		{
			if (_trace != null)
			{
				_trace(string.Join(NewLine, messages));
				_stopwatch.Restart();
			}
		}

		/// <summary>
		/// The body is serialized with camel-case keys and combined with the step label into one
		/// trace line.
		/// </summary>
		private void TraceStart(string step, object body)
		{
			var bodySerialize = JsonConvert.SerializeObject(body, new JsonSerializerSettings
				{ ContractResolver = new CamelCasePropertyNamesContractResolver() });
			var message = string.Format(x.ck(-1094233509), step, bodySerialize);
			TraceStart(new[] { message });
		}

		/// <summary>
		/// Stops the timer and returns elapsed milliseconds, or 0 when tracing is off. The request
		/// methods pass null to read the time without writing anything.
		/// </summary>
		private long TraceStopTimer(string[] messages)
		{
			long duration = 0;
			if (_trace != null)
			{
				_stopwatch.Stop();
				duration = _stopwatch.ElapsedMilliseconds;
				if (messages != null)
				{
					_trace(string.Join(NewLine, messages));
				}
			}
			return duration;
		}

		/// <summary>
		/// Writes without touching the stopwatch, so it can log after the duration was already
		/// taken.
		/// </summary>
		private void TraceStop(string[] messages)
		{
			if (_trace != null)
			{
				_trace(string.Join(NewLine, messages));
			}
		}

		private void TraceStop(string step, object body)
		{
			var bodySerialize = JsonConvert.SerializeObject(body, new JsonSerializerSettings
				{ ContractResolver = new CamelCasePropertyNamesContractResolver() });
			var message = string.Format(x.ck(-1094233509), step, bodySerialize);
			TraceStop(new[] { message });
		}

		/// <summary>
		/// Demonstracao gives 2, Certificacao gives 3, and the four debug, development and test
		/// values give 4. Every other value, including Producao, gives 1.
		/// </summary>
		public int GetEnvironmentForCommTeste()
		{
			switch (_ambiente)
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

		/// <summary>
		/// Uploads the file at fileName through SendFile, with key as the last URL segment after a
		/// fixed path.
		/// </summary>
		public async Task<SendLogFilesResponse> SendLogFilesRequest(string key, int requestLogsId, int terminalFisicoId, bool logsFound, string fileName)
		{
			return await SendFile<SendLogFilesResponse>
			(
				x.ck(-1094233178),
				key,
				fileName
			);
		}

		/// <summary>
		/// Values without a case, such as DesenvolvimentoTalrarel and TesteTalrarel, get an empty
		/// string, which makes MakeRequest and SendFile throw InvalidOperationException.
		/// </summary>
		public static string GetUrlAmbiente(GARTAFEN_AMBIENTE ambiente)
		{
			switch (ambiente)
			{
				case GARTAFEN_AMBIENTE.Producao:
					return x.ck(-1094233088);
				case GARTAFEN_AMBIENTE.Demonstracao:
					return x.ck(-1094232980);
				case GARTAFEN_AMBIENTE.Certificacao:
					return x.ck(-1094232995);
				case GARTAFEN_AMBIENTE.Desenvolvimento:
					return x.ck(-1094231158);
				case GARTAFEN_AMBIENTE.Debug:
					return x.ck(-1094231091);
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// The check outside the lock returns the cached value without locking once it exists.
		/// </summary>
		private static string GetHttpUserAgentRequestHeader()
		{
			if (_httpUserAgent != null)
			{
				return _httpUserAgent;
			}
			lock (ThisLock)
			{
				var entryAssembly = Assembly.GetEntryAssembly();
				// The entry assembly must carry an AssemblyProductAttribute, because Product is
				// read from the first match directly.
				var productName =
					((AssemblyProductAttribute)
						entryAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true)
							.Cast<AssemblyProductAttribute>()
							.FirstOrDefault()).Product;
				var version = entryAssembly.GetName().Version.ToString();
				_httpUserAgent = string.Format(x.ck(-1094231264), productName, version);
				return _httpUserAgent;
			}
		}

		/// <summary>
		/// Sends a request to the base URL joined with urlPath and url, and returns the
		/// deserialized T. A non-empty body is sent as UTF-8 with its byte count as Content-Length.
		/// </summary>
		private T MakeRequest<T>(string method, string urlPath, string url, string body) where T : IResponse, new()
		{
			var jsonResult = string.Empty;
			WebRequest request;
			var newResponse = default(T);
			// Cleared first so values from an earlier call cannot reach this response.
			_completeJsonResponse = string.Empty;
			_responseMessage = null;
			try
			{
				var endpointUrl = GetUrlAmbiente(_ambiente);
				if (string.IsNullOrEmpty(endpointUrl))
				{
					throw new InvalidOperationException(x.ck(-1094233416));
				}
				// This is a process-wide setting and must be in place before the request is
				// created.
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				request = WebRequest.Create(string.Format(x.ck(-1094233357), endpointUrl, urlPath, url));
				request.ContentType = x.ck(-1094231239);
				request.Method = method;
				// 300000 ms is five minutes. Setting Proxy to null bypasses any default proxy.
				request.Timeout = 300000;
				request.Proxy = null;
				((HttpWebRequest)request).UserAgent = GetHttpUserAgentRequestHeader();
				if (string.IsNullOrEmpty(body))
				{
					request.ContentLength = 0;
				}
				else
				{
					var bytes = System.Text.Encoding.UTF8.GetBytes(body);
					request.ContentLength = bytes.Length;
					using (var requestStream = request.GetRequestStream())
					{
						requestStream.Write(bytes, 0, bytes.Length);
					}
				}
				// Tracing starts after the body is written and the timer stops right after
				// GetResponse. The reported duration therefore covers waiting for the reply, not
				// the upload or the reading of the body.
				TraceStart(string.Format(x.ck(-1094233406), urlPath),
					new { body = url, payload = body });
				var response = request.GetResponse();
				var httpWebResponse = (HttpWebResponse)response;
				_responseStatusCode = (int)httpWebResponse.StatusCode;
				var duration = TraceStopTimer((string[])null);
				using (var stream = response.GetResponseStream())
				{
					using (var reader = new StreamReader(stream))
					{
						jsonResult = reader.ReadToEnd();
					}
				}
				_completeJsonResponse = jsonResult;
				TraceStop(string.Format(x.ck(-1094233391), urlPath),
					new
					{
						Status = string.Format(x.ck(-1094233564), (int)httpWebResponse.StatusCode, httpWebResponse.StatusCode),
						duration,
						@return = jsonResult
					});
				response.Close();
				// The three call values overwrite whatever the JSON held for those properties.
				newResponse = JsonConvert.DeserializeObject<T>(jsonResult);
				newResponse.StatusCode = _responseStatusCode;
				newResponse.Message = _responseMessage;
				newResponse.CompleteJsonResponse = _completeJsonResponse;
			}
			catch (WebException exception)
			{
				// A non-success HTTP status arrives here as ProtocolError with a response. The
				// WebExceptionStatus number is only a fallback: a 404 reply ends with StatusCode
				// 404, while a timeout keeps (int)WebExceptionStatus.Timeout and has no body.
				var duration = TraceStopTimer((string[])null);
				_responseStatusCode = (int)exception.Status;
				if (exception.Status == WebExceptionStatus.ProtocolError && exception.Response != null)
				{
					var resp = exception.Response;
					try
					{
						var httpResponse = (HttpWebResponse)resp;
						_responseStatusCode = (int)httpResponse.StatusCode;
						using (var data = resp.GetResponseStream())
						{
							using (var reader = new StreamReader(data))
							{
								jsonResult = reader.ReadToEnd();
							}
						}
						_completeJsonResponse = jsonResult;
						TraceStop(string.Format(x.ck(-1094233391), urlPath),
							new
							{
								Status = string.Format(x.ck(-1094233564), (int)httpResponse.StatusCode,
									httpResponse.StatusCode),
								duration,
								@return = jsonResult
							});
						// An error body is parsed into T when possible. A parse failure is
						// swallowed so the fallback below is used, and Message stays null on this
						// path.
						if (!string.IsNullOrEmpty(jsonResult))
						{
							try
							{
								newResponse = JsonConvert.DeserializeObject<T>(jsonResult);
								newResponse.StatusCode = _responseStatusCode;
								newResponse.CompleteJsonResponse = _completeJsonResponse;
							}
							catch (Exception)
							{
							}
						}
					}
					finally
					{
						if (resp != null)
						{
							((IDisposable)resp).Dispose();
						}
					}
				}
				else
				{
					// With no HTTP reply, the message is built from the numeric and named
					// WebExceptionStatus and is the only detail the caller gets.
					_responseMessage = string.Format(x.ck(-1094233564), (int)exception.Status, exception.Status.ToString());
					_completeJsonResponse = jsonResult;
					TraceStop(string.Format(x.ck(-1094233391), urlPath),
						new
						{
							Status = _responseMessage,
							duration
						});
				}
			}
			catch (Exception exception)
			{
				// Errors other than WebException, such as the missing-URL
				// InvalidOperationException, reach the caller.
				throw exception;
			}
			// When nothing was deserialized, whether from a transport failure or an empty or
			// unparsable error body, a new T still carries the status, message and raw JSON.
			if (newResponse == null)
			{
				newResponse = new T();
				newResponse.StatusCode = _responseStatusCode;
				newResponse.Message = _responseMessage;
				newResponse.CompleteJsonResponse = _completeJsonResponse;
			}
			return newResponse;
		}

		/// <summary>
		/// Async counterpart of MakeRequest. It POSTs the file bytes as a single multipart part
		/// through the shared HttpClient to the base URL joined with method and url.
		/// </summary>
		private async Task<T> SendFile<T>(string method, string url, string fileName) where T : IResponse, new()
		{
			var newResponse = default(T);
			var jsonResult = string.Empty;
			var endpointUrl = string.Empty;
			try
			{
				endpointUrl = GetUrlAmbiente(_ambiente);
				if (string.IsNullOrEmpty(endpointUrl))
				{
					throw new InvalidOperationException(x.ck(-1094233416));
				}
				var httpContent = new MultipartFormDataContent();
				// The whole file is read into memory. A missing file throws, and the final catch
				// passes the exception to the caller.
				var fileBytes = System.IO.File.ReadAllBytes(fileName);
				// The part's name and its filename use the same string.
				httpContent.Add(new ByteArrayContent(fileBytes, 0, fileBytes.Length), x.ck(-1094233369), x.ck(-1094233369));
				var endpointAddress = string.Format(x.ck(-1094233357), endpointUrl, method, url);
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
				TraceStart(string.Format(x.ck(-1094233406), method),
					new { url = url });
				// HttpClient returns 4xx and 5xx replies as normal responses, so error bodies are
				// read and deserialized on this path too.
				var response = await httpClient.PostAsync(endpointAddress, httpContent);
				_responseStatusCode = (int)response.StatusCode;
				var duration = TraceStopTimer((string[])null);
				// The body is read after the timer stops, so reading it is not part of the
				// reported duration.
				jsonResult = response.Content.ReadAsStringAsync().Result;
				_completeJsonResponse = jsonResult;
				TraceStop(string.Format(x.ck(-1094233391), method),
					new
					{
						Status = string.Format(x.ck(-1094233564), (int)response.StatusCode, response.StatusCode),
						duration,
						@return = _completeJsonResponse
					});
				newResponse = JsonConvert.DeserializeObject<T>(jsonResult);
				newResponse.StatusCode = _responseStatusCode;
				newResponse.Message = _responseMessage;
				newResponse.CompleteJsonResponse = _completeJsonResponse;
			}
			catch (WebException exception)
			{
				// Same handling as in MakeRequest: the HTTP code replaces the WebExceptionStatus
				// number when a response exists.
				var duration = TraceStopTimer((string[])null);
				_responseStatusCode = (int)exception.Status;
				if (exception.Status == WebExceptionStatus.ProtocolError && exception.Response != null)
				{
					var resp = exception.Response;
					try
					{
						var httpResponse = (HttpWebResponse)resp;
						_responseStatusCode = (int)httpResponse.StatusCode;
						using (var data = resp.GetResponseStream())
						{
							using (var reader = new StreamReader(data))
							{
								jsonResult = reader.ReadToEnd();
							}
						}
						_completeJsonResponse = jsonResult;
						TraceStop(string.Format(x.ck(-1094233391), method),
							new
							{
								Status = string.Format(x.ck(-1094233564), (int)httpResponse.StatusCode,
									httpResponse.StatusCode),
								duration,
								@return = jsonResult
							});
						if (!string.IsNullOrEmpty(jsonResult))
						{
							try
							{
								newResponse = JsonConvert.DeserializeObject<T>(jsonResult);
								newResponse.StatusCode = _responseStatusCode;
								newResponse.CompleteJsonResponse = _completeJsonResponse;
							}
							catch (Exception)
							{
							}
						}
					}
					finally
					{
						if (resp != null)
						{
							((IDisposable)resp).Dispose();
						}
					}
				}
				else
				{
					_responseMessage = string.Format(x.ck(-1094233564), (int)exception.Status, exception.Status.ToString());
					_completeJsonResponse = jsonResult;
					TraceStop(string.Format(x.ck(-1094233391), method),
						new
						{
							Status = _responseMessage,
							duration
						});
				}
			}
			catch (Exception exception)
			{
				throw exception;
			}
			// Same fallback as MakeRequest, so the caller receives an object instead of null.
			if (newResponse == null)
			{
				newResponse = new T();
				newResponse.StatusCode = _responseStatusCode;
				newResponse.Message = _responseMessage;
				newResponse.CompleteJsonResponse = _completeJsonResponse;
			}
			return newResponse;
		}
	}
}
