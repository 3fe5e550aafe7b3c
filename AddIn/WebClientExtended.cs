/*
 * Extends WebClient with a timeout in seconds that is applied to each request it creates.
 * PostAsXml serializes the request object into memory, uploads those bytes with an XML content
 * type through a new client, and deserializes the whole response body as TResponse.
 */
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.Serialization;

namespace Teldetix
{
    [DesignerCategory("Code")]
    public class WebClientExtended : WebClient
    {
        public WebClientExtended()
        {
            // Timeout counts seconds, and the default is 20.
            this.Timeout = 20;
        }

        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(System.Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request != null)
            {
                // WebRequest.Timeout is in milliseconds, so 20 becomes 20000.
                request.Timeout = this.Timeout * 1000;
            }
            return request;
        }

        public static TResponse PostAsXml<TResponse, TRequest>(string url, TRequest data)
        {
            const int Timeout_In_Seconds = 20;
            MemoryStream stream = new MemoryStream();
            DataContractSerializer requestSerializer = new DataContractSerializer(typeof(TRequest));
            // The body is DataContract XML for TRequest, and the response must deserialize as
            // TResponse. A timeout or HTTP error surfaces as the WebClient exception.
            requestSerializer.WriteObject(stream, data);

            // UploadData with no method argument sends a POST.
            WebClientExtended client = new WebClientExtended(){Headers = { { "Content-Type", "application/xml" } }, Timeout = Timeout_In_Seconds};
            byte[] responseBytes = client.UploadData(url, stream.ToArray());

            using (var mem = new MemoryStream(responseBytes))
            {
                DataContractSerializer responseSerializer = new DataContractSerializer(typeof(TResponse));
                return (TResponse)responseSerializer.ReadObject(mem);
            }
        }
    }
}
