// Stands in for RestSharp.Portable: the request (method, headers, JSON body) and the response
// that AndroidWebService uses; RestSharp.Portable.HttpClient.RestClient sends it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RestSharp.Portable
{
    /// <summary>
    /// This stub's Method has only GET, POST and DELETE, unlike RestSharp.Portable's, which also
    /// has PUT, PATCH, HEAD and OPTIONS.
    /// </summary>
    public enum Method
    {
        GET,
        POST,
        DELETE
    }

    public interface IRestRequest
    {
        Method Method { get; set; }
        string Resource { get; }
        IList<KeyValuePair<string, string>> Headers { get; }
        object Body { get; }
        IRestRequest AddHeader(string name, object value);
        IRestRequest AddBody(object body);
    }

    public class RestRequest : IRestRequest
    {
        public RestRequest(string resource)
        {
            Resource = resource ?? string.Empty;
        }

        public Method Method { get; set; } = Method.GET;
        public string Resource { get; }
        public IList<KeyValuePair<string, string>> Headers { get; } = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Sent as JSON (Newtonsoft, default settings).
        /// </summary>
        public object Body { get; private set; }

        public IRestRequest AddHeader(string name, object value)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            Headers.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
            return this;
        }

        public IRestRequest AddBody(object body)
        {
            Body = body;
            return this;
        }
    }

    public interface IRestResponse
    {
        bool IsSuccess { get; }
        byte[] RawBytes { get; }
    }

    public interface IRestResponse<T> : IRestResponse
    {
        T Data { get; }
    }
}
