/*
 * Fetches the endpoints to test with one GET request to APIEndpoint and turns the JSON body into
 * EnvironmentIP objects. Failures are reported on the console in Portuguese and give a null result
 * rather than an exception. The caller therefore checks only for null or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using CommTestePGWin.Entities;

namespace CommTestePGWin.Helpers
{    
    public static class APIHelper
    {

        // COMMTESTE_API_URL (ending in "/") points the check at another server, e.g. the stand-in in stubs/Api.
        public static string EnvironmentUrl = Environment.GetEnvironmentVariable("COMMTESTE_API_URL") ?? "https://api.ipcheck.example/";

        /// <summary>
        /// Built once at class initialization, after EnvironmentUrl, because static initializers
        /// run in textual order. Reassigning EnvironmentUrl later leaves this unchanged.
        /// </summary>
        public static string APIEndpoint = EnvironmentUrl + "CommTeste/GetIPs";

        public async static Task<IList<EnvironmentIP>> GetIPs()
        {
            try
            {
                Console.WriteLine("Acessando o servidor e recuperando IPs a serem testados...");

                HttpClient client = new HttpClient();
                HttpResponseMessage responseMessage = await client.GetAsync(APIEndpoint);
                // The body is read before the status check because both the error path and the
                // success path deserialize it.
                string resultFromAPI = await responseMessage.Content.ReadAsStringAsync();

                if (!responseMessage.IsSuccessStatusCode)
                {
                    try
                    {
                        // A failed reply is expected to be {"message": ...}. A body that is not
                        // JSON, or that deserializes to null, throws here and goes to the inner
                        // catch.
                        BadRequestResponse errorResponseObj = JsonConvert.DeserializeObject<BadRequestResponse>(resultFromAPI);

                        Console.WriteLine("Houve um erro durante a recuperação de IPs do servidor!" + Environment.NewLine);                        
                        Console.WriteLine("Resposta do servidor: " + errorResponseObj.Message);
                        return null;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Houve um erro durante a recuperação de IPs do servidor! Verifique sua conexão." + Environment.NewLine);
                        Console.WriteLine($"Erro: {ex}");
                        return null;
                    }

                }

                // On success only IpList is used; Data and Message are ignored.
                var getResponseObj = JsonConvert.DeserializeObject<GetIPsResponse>(resultFromAPI);
                
                Console.WriteLine("IPs recuperados com sucesso!");

                return getResponseObj.IpList; ;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Houve um erro ao reber os IPs para teste do servidor! Verifique sua conexão e tente novamente!" + Environment.NewLine);
                Console.WriteLine($"Erro ocorrido: {ex}");
                // Waits for Enter so the error stays visible before Main prints its own message.
                Console.ReadLine();
                return null;
            }
        }
    }
}
