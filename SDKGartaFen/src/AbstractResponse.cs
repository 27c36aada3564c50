/*
 * Base for API reply objects, holding a status code, the optional "message" JSON field and the raw
 * JSON text. SetError sets all three together.
 */
using System;
using Newtonsoft.Json;

namespace SDKGartaFen
{
    [Serializable]
    public abstract class AbstractResponse<T> where T : class
    {
        private int _statusCode;
        private string _message;
        private string _completeJsonResponse;

        protected AbstractResponse()
        {
        }

        public int StatusCode
        {
            get { return _statusCode; }
            set { _statusCode = value; }
        }

        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public string CompleteJsonResponse
        {
            get { return _completeJsonResponse; }
            set { _completeJsonResponse = value; }
        }

        public void SetError(int status, string message)
        {
            _statusCode = status;
            _message = message;
            // Doubled braces print literal braces, so SetError(404, "x") yields {"message": "x"}.
            _completeJsonResponse = $"{{\"message\": \"{_message}\"}}";
        }
    }
}
