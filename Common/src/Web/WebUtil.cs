/*
 * Reports whether a URL answers an HTTP GET with status 200, blocking until the response headers
 * arrive.
 */
using System.Net;
using System.Net.Http;

namespace Common.Web
{
    public static class WebUtil
    {
        public static bool CheckUri(string uri)
        {
            try
            {
                using (var client = new HttpClient())
                using (var response = client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
                {
                    // Any other status gives false, and so does any exception, including an
                    // invalid URI or a network failure surfaced through Result.
                    return response.Result.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
