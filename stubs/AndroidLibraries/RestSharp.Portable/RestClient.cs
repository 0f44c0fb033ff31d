// Stands in for RestSharp.Portable.HttpClient: RestClient sends each request over HttpClient and
// reads a JSON answer with Newtonsoft.
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp.Portable;

namespace RestSharp.Portable.HttpClient
{
    public class RestClient
    {
        private const string DefaultAccept = "application/json, text/json, text/x-json, text/javascript, application/xml, text/xml";
        private static readonly string[] JsonContentTypes = { "application/json", "text/json", "text/x-json", "text/javascript" };
        private static readonly System.Net.Http.HttpClient Http = new System.Net.Http.HttpClient();

        public RestClient(string baseUrl)
        {
            BaseUrl = baseUrl ?? throw new ArgumentNullException(nameof(baseUrl));
        }

        public string BaseUrl { get; }

        /// <summary>
        /// When false, an answer that is not 2xx throws HttpRequestException.
        /// </summary>
        public bool IgnoreResponseStatusCode { get; set; }

        public async Task<IRestResponse> Execute(IRestRequest request)
        {
            var answer = await Send(request).ConfigureAwait(false);
            return new RestResponse<object>(answer.IsSuccess, answer.Bytes, null);
        }

        /// <summary>
        /// Data is read from a JSON answer (by its Content-Type); any other answer, or an error
        /// answer that is not of type T, leaves it default.
        /// </summary>
        public async Task<IRestResponse<T>> Execute<T>(IRestRequest request)
        {
            var answer = await Send(request).ConfigureAwait(false);
            var data = default(T);
            var contentType = answer.ContentType;
            if (answer.Bytes.Length > 0 && contentType != null && JsonContentTypes.Contains(contentType.MediaType, StringComparer.OrdinalIgnoreCase))
            {
                var encoding = string.IsNullOrEmpty(contentType.CharSet) ? Encoding.UTF8 : Encoding.GetEncoding(contentType.CharSet.Trim('"'));
                try
                {
                    data = JsonConvert.DeserializeObject<T>(encoding.GetString(answer.Bytes));
                }
                catch (JsonException) when (!answer.IsSuccess)
                {
                }
            }
            return new RestResponse<T>(answer.IsSuccess, answer.Bytes, data);
        }

        private async Task<Answer> Send(IRestRequest request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Resource is appended to BaseUrl as it stands. RestSharp would also fill {name} URL
            // segments and add query parameters, which this stub does not do.
            var url = string.IsNullOrEmpty(request.Resource)
                ? BaseUrl
                : BaseUrl.TrimEnd('/') + "/" + request.Resource.TrimStart('/');

            using (var message = new HttpRequestMessage(new HttpMethod(request.Method.ToString()), url))
            {
                if (request.Body != null)
                    message.Content = new StringContent(JsonConvert.SerializeObject(request.Body), Encoding.UTF8, "application/json");

                foreach (var header in request.Headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                if (!request.Headers.Any(h => string.Equals(h.Key, "Accept", StringComparison.OrdinalIgnoreCase)))
                    message.Headers.TryAddWithoutValidation("Accept", DefaultAccept);

                using (var response = await Http.SendAsync(message).ConfigureAwait(false))
                {
                    if (!IgnoreResponseStatusCode && !response.IsSuccessStatusCode)
                        throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}");

                    return new Answer
                    {
                        IsSuccess = response.IsSuccessStatusCode,
                        Bytes = response.Content == null ? new byte[0] : await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false),
                        ContentType = response.Content?.Headers.ContentType
                    };
                }
            }
        }

        private class Answer
        {
            public bool IsSuccess;
            public byte[] Bytes;
            public MediaTypeHeaderValue ContentType;
        }

        /// <summary>
        /// Carries only the success flag, the raw bytes and the data. A RestSharp response also
        /// exposes the status code, the headers and the content type.
        /// </summary>
        private class RestResponse<T> : IRestResponse<T>
        {
            public RestResponse(bool isSuccess, byte[] rawBytes, T data)
            {
                IsSuccess = isSuccess;
                RawBytes = rawBytes;
                Data = data;
            }

            public bool IsSuccess { get; }
            public byte[] RawBytes { get; }
            public T Data { get; }
        }
    }
}
