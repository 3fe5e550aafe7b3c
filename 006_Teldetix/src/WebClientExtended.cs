using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.Serialization;

namespace Teldetix
{
    /// <summary>
    /// This attribute stops the designer from opening this component class as a design surface.
    /// </summary>
    [DesignerCategory("Code")]
    public class WebClientExtended : WebClient
    {
        public WebClientExtended()
        {
            // Timeout is in seconds, with a default of 20. It is converted to milliseconds per
            // request.
            this.Timeout = 20;
        }

        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(System.Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request != null)
            {
                request.Timeout = this.Timeout * 1000;
            }
            return request;
        }

        public static T1 PostAsXml<T1, T2>(string url, T2 data)
        {
            const int Timeout_In_Seconds = 20;
            MemoryStream stream = new MemoryStream();
            DataContractSerializer requestSerializer = new DataContractSerializer(typeof(T2));
            // The body is DataContract XML for T2, and the response must deserialize as T1. A
            // timeout or HTTP error surfaces as the WebClient exception.
            requestSerializer.WriteObject(stream, data);

            WebClientExtended me = new WebClientExtended(){Headers = { { "Content-Type", "application/xml" } }, Timeout = Timeout_In_Seconds};
            byte[] responseBytes = me.UploadData(url, stream.ToArray());

            using (var mem = new MemoryStream(responseBytes))
            {
                DataContractSerializer responseSerializer = new DataContractSerializer(typeof(T1));
                return (T1)responseSerializer.ReadObject(mem);
            }
        }
    }
}
