namespace SDKGartaFen
{
    /// <summary>
    /// Resposta padrão da API
    /// </summary>
    public interface IResponse
    {
        /// <summary>
        /// Status Code
        /// </summary>
        int StatusCode { get; set; }

        /// <summary>
        /// Message
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Complete Json Response
        /// </summary>
        string CompleteJsonResponse { get; set; }

        /// <summary>
        /// Set error
        /// </summary>
        /// <param name="status"></param>
        /// <param name="message"></param>
        void SetError(int status, string message);
    }
}
