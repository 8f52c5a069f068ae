/*
 * Read-only pair of an HTTP status and a payload, set only through the constructor.
 */
using System.Net;
using Torritix.Asimov.Warranty.Client;

namespace Torritix.Asimov.Warranty.DataTransfer
{
    public class ClientResult<T>
    {
        public ClientResult(HttpStatusCode statusCode, T response)
        {
            Response = response;
            StatusCode = statusCode;
        }

        public T Response { get; }
        public HttpStatusCode StatusCode { get; }
    }
}
