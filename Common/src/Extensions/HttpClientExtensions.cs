using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Common.Extensions
{
    public static class HttpClientExtensions
    {
        /// <summary>
        /// Saves the response body to the file; an error status throws and leaves no file.
        /// </summary>
        public static async Task DownloadDataAsync(this HttpClient client, string url, string caminhoArquivo)
        {
            using (HttpResponseMessage resposta = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
            {
                resposta.EnsureSuccessStatusCode();
                using (FileStream arquivo = File.Create(caminhoArquivo))
                    await resposta.Content.CopyToAsync(arquivo);
            }
        }
    }
}
