/*
 * Stands in for Unity's WWW (UnityEngine, web request module): an HTTP request that a coroutine
 * can wait on.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private readonly Task<HttpResponseMessage> m_Request;

        // With post data the request is a POST, as in Unity.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
            foreach (var header in headers)
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                {
                    request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            m_Request = s_Client.SendAsync(request);
        }

        public override bool keepWaiting => !m_Request.IsCompleted;
    }
}
